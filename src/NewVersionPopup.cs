/*
 * Builds a single update-prompt popup under the popup root, shows the given message and keeps four
 * download links on the instance. Create must run first, because OnOkClick reads the stored
 * Android link, opens it and then destroys the popup through Release. Release also clears the
 * static instance, so the next Create starts fresh.
 */
using UnityEngine;

/*
 *  POPUP KHUYEN CAO NEN UPDATE VERSION, ONLY CREATE NOT UPADTE ANYTHING IN GAME
 */

public class NewVersionPopup : MonoBehaviour
{
    //THONG DIEP
    public UILabel desc;
    private string m_urlAndroid = string.Empty;
    private string m_urlIphoneAppstore = string.Empty;
    private string m_urlIphoneJb = string.Empty;
    private string m_urlWPJb = string.Empty;

    public static NewVersionPopup instance = null;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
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

    /* STRING CAU THONG DIEP KHUYEN BAO, STRING URL DUONG DAN UPDATE */
    public static void Create(string str, string urlAndroid, string urlIphoneAppstore, string urlIphoneJb, string urlWPJb)
    {
        // Destroys any earlier prompt so that only one is shown at a time.
        Release();

        instance = ((GameObject) Instantiate(Resources.Load("Prefab/GUI/NewVersionPopup"))).GetComponent<NewVersionPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1f, 1f, 1f);
        instance.transform.localPosition = new Vector3(0f, 0f, -200f);
        instance.desc.text = str;
        //LUU LAI URL
        instance.m_urlAndroid = urlAndroid;
        instance.m_urlIphoneAppstore = urlIphoneAppstore;
        instance.m_urlIphoneJb = urlIphoneJb;
        instance.m_urlWPJb = urlWPJb;
    }

    public void OnOkClick()
    {
        // Only the Android link is opened here, and the popup closes right after handing it to the
        // system.
        Application.OpenURL(m_urlAndroid);
        Release();
    }
}
