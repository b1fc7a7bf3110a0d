/*
 * One row of the bond chooser. Set stores the bond name and shows it in yellow ahead of its
 * description, and a click passes that name to the registered EpDuyenForm's ChonDuyenEp.
 */
using UnityEngine;

public class EpDuyenItem : MonoBehaviour 
{
    public UILabel m_duyenLabel;

    private string m_duyenName = string.Empty;

    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Set(string duyenName, string duyenDesc)
    {
        m_duyenName = duyenName;
        m_duyenLabel.text = "[ffff00]- "+duyenName + ":[-] " + duyenDesc;
    }

    void EpDuyenBtClick()
    {
        var form = GameManager.Instance.FormDictionary[FormName.EpDuyenForm] as EpDuyenForm;
        if (form)
        {
            form.ChonDuyenEp(m_duyenName);
        }
    }
}
