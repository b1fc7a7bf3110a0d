/*
 * Shows the result of a master's training for one character: the avatar with the given stats, the
 * experience gained, and the level before and after. CreateByName opens the single popup, passes
 * the stats to the avatar, and fills in the labels.
 */
using UnityEngine;

public class CaoNhanChiDiemSinglePopup : MonoBehaviour
{
	public static CaoNhanChiDiemSinglePopup instance = null;

    public BigNhanVatAvatar nhanVatAvatar;

    public UILabel expLabel;
    public UILabel levelLabel;
    public UILabel nextLevelLabel;

    public GameObject lenLevelGroup;
    private int selectDoiHinhIdx = -1;

	void Start()
	{
    }

	// Update is called once per frame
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
		CaoNhanChiDiemSinglePopup.Release();
	}

	/// <summary>
	/// Everything except new_exp and old_level goes to the avatar. Those two drive only the
	/// experience and level labels.
	/// </summary>
	public static void CreateByName(string code_name, int level, int voCongLevel, int kyNgoCocLevel, int mau_botro, int cong_botro, 
	int thu_botro, int noiluc_botro, int exp, int expMax, int new_exp, int old_level, int danDuocTiemLuc, int capHoangKimVoCong, int capHoangKimNhanVat)
	{
		CaoNhanChiDiemSinglePopup.Release();

		instance = ((GameObject)GameObject.Instantiate(Resources.Load("Prefab/GUI/CaoNhanChiDiemSinglePopup"))).GetComponent<CaoNhanChiDiemSinglePopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, -10f);
		instance.nhanVatAvatar.SetByName(code_name, level, voCongLevel, kyNgoCocLevel, mau_botro, cong_botro, 
			thu_botro, noiluc_botro, exp, expMax, danDuocTiemLuc, capHoangKimVoCong, capHoangKimNhanVat);

        // The gain is shown with a plus sign. For example, 250 gives "+250".
        instance.expLabel.text = "+" + new_exp;

        // The level-up group is shown only when the level rose. For example, 12 to 13 shows "12"
        // and "13". Otherwise only the current level is shown, and nextLevelLabel is left as it
        // was.
        if (old_level < level)
        {
            NGUITools.SetActive(instance.lenLevelGroup, true);
            instance.levelLabel.text = old_level.ToString();
            instance.nextLevelLabel.text = level.ToString();
        }
        else
        { 
            NGUITools.SetActive(instance.lenLevelGroup, false);
            instance.levelLabel.text = level.ToString();
        }
    }
}
