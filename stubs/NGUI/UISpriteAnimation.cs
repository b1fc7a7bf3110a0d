// Stand-in for NGUI 2.x: UISpriteAnimation. Its frames are sprites of an atlas the stand-in does not have.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	// Rewinds to the first frame: there are no frames to show here.
	public void Reset()
	{
	}
}
