/*
 * Keeps at most one distribution-history popup alive through the static instance. Create always
 * releases any existing popup first, and Release destroys it and clears the reference.
 */
using System;
using UnityEngine;

public class LichSuPhanPhoiPopup : MonoBehaviour
{
    public static LichSuPhanPhoiPopup instance;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public static void Release()
    {
        if (instance != null)
        {
            UnityEngine.Object.Destroy(instance.gameObject);
            instance = null;
        }
    }

    private void OnCloseClick()
    {
        Release();
    }

    public static void Create()
    {
        Release();
        // Loads the prefab from Resources, parents it under the game's popup root at unit scale,
        // and sets z to -50.
        instance = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/GUI/LienMinh/LichSuPhanPhoiPopup"))).GetComponent<LichSuPhanPhoiPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1f, 1f, 1f);
        instance.transform.localPosition = new Vector3(0f, 0f, -50f);
    }

    public void OnSendButtonClick()
    {
        Release();
    }
}
