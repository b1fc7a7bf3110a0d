/*
 * Shows one server row: Set stores the server info, writes "id - name" and picks a status badge.
 * OnSelectServer hands the stored info to the SelectServerForm registered in GameManager, so Set
 * must run first.
 */
using UnityEngine;

public class SelectServerItem : MonoBehaviour
{
    public UILabel nameLabel;
    public UISprite newIcon;

    HTTPLoginResponse.ServerInfo m_serverInfo;
    void Start()
    {
        
    }


	void Update () 
	{

	}

    /// <summary>
    /// The cast throws unless the registered SelectServerForm entry is of that type.
    /// </summary>
    public void OnSelectServer()
    {
        SelectServerForm form = (SelectServerForm)GameManager.Instance.FormDictionary[FormName.SelectServerForm];
        form.SelectServer(m_serverInfo);
    }

    public void Set(HTTPLoginResponse.ServerInfo info)
    {
        m_serverInfo = info;
        // For example, ID 3 named "Alpha" shows "3 - Alpha".
        string nameServer = string.Format("{0} - {1}", info.ServerID, info.Name);
        nameLabel.text = nameServer;
        // Only the statuses "new", "dong" and "tot" show a badge, and "new" uses the sprite "moi".
        // Any other status hides the badge.
        if (info.Status == "new")
        {
            NGUITools.SetActive(newIcon.gameObject, true);
            newIcon.spriteName = "moi";
            newIcon.MakePixelPerfect();
        }
        else if (info.Status == "dong")
        {
            NGUITools.SetActive(newIcon.gameObject, true);
            newIcon.spriteName = "dong";
            newIcon.MakePixelPerfect();
        }
        else if (info.Status == "tot")
        {
            NGUITools.SetActive(newIcon.gameObject, true);
            newIcon.spriteName = "tot";
            newIcon.MakePixelPerfect();
        }
        else
        {
            NGUITools.SetActive(newIcon.gameObject, false);
        }
    }
}
