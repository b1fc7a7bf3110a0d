using UnityEngine;

/// <summary>
/// The flag dropped in front of a hero by the advance (tiến thủ) skill; duration is how long the
/// battle shows it before fading it out.
/// </summary>
public class TienThuDropEffect : MonoBehaviour
{
    public float duration = 1f;
}
