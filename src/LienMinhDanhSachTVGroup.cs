/*
 * Declares a MonoBehaviour whose Start, Update and SetThanhVienData bodies are empty.
 */
using UnityEngine;

public class LienMinhDanhSachTVGroup : MonoBehaviour
{
    private void Start()
    {
    }

    public void SetThanhVienData()
    {
    }

    private void Update()
    {
    }
}
