/*
 * Shows a level-up screen in two steps: first the rewards for the new level, then an optional news
 * panel for that level. Create replaces any open copy and calls Set, which fills the reward labels
 * from the config and remembers the level for OnClosePhanThuong.
 */
using UnityEngine;

public class LenLevelPopup : MonoBehaviour
{
    public static LenLevelPopup instance = null;
    public GameObject thuongGroup;
    public GameObject newsGroup;
    /// <summary>
    /// Indexed by level, and a null slot means that level has no news panel.
    /// </summary>
    public GameObject[] newsObject;

    public UILabel levelLabel;
    public UILabel soDeTuLabel;
    public UILabel vangLabel;
    public UILabel bacLabel;

    private int m_iLevel;

    void Start()
    {
    }

    void Update()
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

    void OnCloseClick()
    {
        Release();
    }

    public void OnCloseNews()
    {
        Release();
    }

    public static void Create(int level)
    {
        Release();

        instance = ((GameObject)(GameObject.Instantiate(Resources.Load("Prefab/GUI/LenLevelPopup")))).GetComponent<LenLevelPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        instance.transform.localPosition = new Vector3(0.0f, 0.0f, -210.0f);

        instance.Set(level);
    }

    private void Set(int level)
    {
        // Set always starts on the reward group, with the news group hidden.
        NGUITools.SetActive(thuongGroup, true);
        NGUITools.SetActive(newsGroup, false);

        levelLabel.text = string.Format("Chúc mừng chưởng môn thăng lên cấp {0}", level);
        soDeTuLabel.text = string.Format("Số đệ tử tối đa ra trận : {0}", ConfigManager.GetMaxSlotDoiHinh(level));
        vangLabel.text = ConfigManager.instance.GetVangThuongLenLevel(level).ToString();
        bacLabel.text = ConfigManager.instance.GetBacThuongLenLevel(level).ToString();

        m_iLevel = level;
    }

    void OnClosePhanThuong()
    {
        // Levels outside the array, or with no news object, close the popup instead of switching
        // to news.
        if (m_iLevel >= newsObject.Length || m_iLevel < 0)
        {
            Release();
            return;
        }

        if (newsObject[m_iLevel] == null)
        {
            Release();
            return;
        }

        NGUITools.SetActive(thuongGroup, false);
        NGUITools.SetActive(newsGroup, true);
        // Only the entry for this level is turned on, so a panel left active in the prefab never
        // shows alongside it.
        for (int i = 0; i < newsObject.Length; ++i)
        {
            if (newsObject[i] != null)
            {
                if (i == m_iLevel)
                {
                    NGUITools.SetActive(newsObject[i], true);
                }
                else
                {
                    NGUITools.SetActive(newsObject[i], false);
                }
            }
        }
    }
}
