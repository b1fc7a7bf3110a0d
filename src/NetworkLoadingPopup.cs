/*
 * Shows one waiting popup with the caller's message under the game's popup root and turns its
 * sprite in 30-degree steps each frame until Release destroys it. Create releases any earlier
 * popup first, so the static instance holds at most one.
 */
using UnityEngine;

public class NetworkLoadingPopup : MonoBehaviour
{
    //Tham chieu den ca doi tuong animantion
    public UISprite loadingSprite;
    //THONG DIEP
    public UILabel loadingLabel;
    //THOI DIEM XOAY TAM THOI CUOI CUNG
    private float lastTimeRotate = 0.0f;
    private float rot = 0.0f;

    public static NetworkLoadingPopup instance = null;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        // At -210 degrees a second, a step fires about seven times a second. At 60 fps each frame
        // adds roughly -3.5, so the sprite turns about every ninth frame.
        rot += -210*Time.deltaTime;

        if (rot <= -30)
        {
            loadingSprite.cachedTransform.Rotate(new Vector3(0, 0, -30));
            rot += 30f;
        }
    }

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

    public static void Create(string str)
    {
        // Without a popup root nothing is created, and any open popup stays.
        if (GameManager.Instance != null && GameManager.Instance.popupRoot != null)
        {
            Release();

            instance = ((GameObject) Instantiate(Resources.Load("Prefab/GUI/NetworkLoadingPopup"))).GetComponent<NetworkLoadingPopup>();
            instance.transform.parent = GameManager.Instance.popupRoot.transform;
            instance.transform.localScale = new Vector3(1f, 1f, 1f);
            instance.transform.localPosition = new Vector3(0f, 0f, -200f);
            instance.loadingLabel.text = str; 
        }
    }
}
