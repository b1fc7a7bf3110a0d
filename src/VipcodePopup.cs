/*
 * Takes a gift code typed by the player and rejects anything that is not a positive whole number.
 * It then closes itself and sends the code to the server.
 */
using UnityEngine;
using System;

public class VipcodePopup : MonoBehaviour 
{
    public UIInput inputText;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public static VipcodePopup instance;

    public static void Release()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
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
        instance = ((GameObject)GameObject.Instantiate(Resources.Load("Prefab/GUI/VipcodePopup"))).GetComponent<VipcodePopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1, 1, 1);
        instance.transform.localPosition = new Vector3(0, 0, -50);
    }

    public void OnSendButtonClick()
    {
        string text = inputText.text;
        long uid = 0;
        // Int64.TryParse fails on letters, on empty text and on values beyond the long range; zero
        // and negative values are rejected on the next line.
        bool t = Int64.TryParse(text, out uid);
        if (!t || uid <= 0)
        {
            MessagePopup.Create("Giftcode không hợp lệ");
            return;
        }
        // Unity's Destroy takes effect at the end of the frame, so inputText is still readable
        // below. The text is sent exactly as typed, not the parsed number.
        Release();
        HTTP.Instance.KichHoatGiftCode(HTTP.Instance.WaitForKichHoatGiftCode, inputText.text);
    }
}
