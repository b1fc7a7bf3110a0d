/*
 * Mirrors the text of an input field into a preview label every frame while the popup is open.
 * Create replaces any open copy, parents it at local z -420 under the popup root and stores the
 * input to mirror.
 */
using UnityEngine;

public class KeyboardPreviewPopup : MonoBehaviour
{
    public static KeyboardPreviewPopup instance = null;

    public UILabel previewLabel;
	public UIInput targetInputText;

    void Start()
    {
	}

    void Update()
    {
        // With no target input, the label keeps its last text.
        if (targetInputText != null)
        {
            previewLabel.text = targetInputText.text;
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

    void OnCloseClick()
    {
        Release();
    }

    public static void Create(UIInput inputText)
    {
        Release();

        instance = ((GameObject)(GameObject.Instantiate(Resources.Load ("Prefab/GUI/KeyboardPreviewPopup")))).GetComponent<KeyboardPreviewPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        instance.transform.localPosition = new Vector3(0.0f, 0.0f, -420.0f);
        instance.targetInputText = inputText;

        instance.CreateUI();
    }

    public void CreateUI()
    {

    }
}
