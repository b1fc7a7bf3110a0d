// Stand-in for NGUI 2.x: UIAtlas. Sprites are known only by name, so the atlas holds nothing.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
