/*
 * Shows a rules text in a popup in front of the others, at z -200. Create replaces any open copy
 * and sets the label, and both the close and OK handlers destroy it.
 */
using UnityEngine;

public class WorldCupQuyTacPopup : MonoBehaviour {

    public static WorldCupQuyTacPopup instance = null;

    public UILabel desc;

    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public static void Release()
    {
        if(instance != null)
        {
            Destroy(instance.gameObject);
            instance = null;
        }
    }

    void OnCloseClick()
    {
        Release();
    }

    /// <summary>
    /// The string is shown as given in the desc label.
    /// </summary>
    public static void Create(string str)
    {
        Release();
        instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/WorldCup/WorldCupQuyTacPopup"))).GetComponent<WorldCupQuyTacPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1, 1, 1);
        instance.transform.localPosition = new Vector3(0, 0, -200);
        instance.desc.text = str;
    }

    public void OnOkClick()
    {
        Release();
    }
}
