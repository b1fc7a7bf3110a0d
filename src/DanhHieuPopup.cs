/*
 * Shows a title (DanhHieu) at a given level, with its large avatar, its name, the condition for
 * the next level, and the bonus for this level and the next. Create instantiates the popup and
 * calls Set. Set picks the texts by title type and decides whether the next-level group is shown,
 * and that visibility then decides whether the next level's bonus is looked up at all.
 */
using UnityEngine;

public class DanhHieuPopup : MonoBehaviour 
{
	#region MonoBehaviour functions
	public static DanhHieuPopup instance = null;
    [SerializeField] public UILabel nameLabel;
    [SerializeField] public UILabel levelLabel;
	[SerializeField] public UILabel khiTheLabel;
	[SerializeField] public UILabel thoiGianLabel;
	[SerializeField] public UILabel dieuKienLabel;
    [SerializeField] public UILabel khiTheNextLevel;
    [SerializeField] public GameObject nextLevelGroup;
    [SerializeField] public UITexture avatarTo;
    [SerializeField] public UILabel popupLabel;
	void Start()
	{
	}
	void Update()
	{
	}
	#endregion
	#region OnClick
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
	#endregion
	
    DanhHieu m_LoaiDanhHieu;
    int m_Level;
	public static void Create(string popupLabel, DanhHieu loai, int level)
	{
		Release();
		instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/DanhHieuPopup"))).GetComponent<DanhHieuPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		instance.transform.localPosition = new Vector3(0.0f, 0.0f, -70.0f);
        instance.Set(loai, level);

        instance.popupLabel.text = popupLabel;
	}

    /// <summary>
    /// The avatar path is built from the enum name, so DanhHieu.KyKiemThienHa loads
    /// Textures/DanhHieuAvatarTo/DH_KyKiemThienHa_ava_to.
    /// </summary>
    public void Set(DanhHieu loai, int level)
    {
        m_LoaiDanhHieu = loai;
        m_Level = level;

        string str = "Textures/DanhHieuAvatarTo/DH_"+loai+"_ava_to";
        avatarTo.mainTexture = Resources.Load(str) as Texture;

        switch (loai)
        {
            case DanhHieu.DucHuyetPhanChien:
                nameLabel.text = "Dục\nhuyết\nphấn\nchiến";
                // The condition steps up by five stages per level, so level 2 asks for stage
                // (2+1)*5 = 15.
                dieuKienLabel.text = string.Format("Tham gia huyết chiến Tương Dương vượt cửa {0}", (level + 1) * 5);
                NGUITools.SetActive(nextLevelGroup, true);
                break;
            case DanhHieu.DungSiXungTran:
                nameLabel.text = "Dũng\nsĩ\nxung\ntrận";
                int dieu_kien = ConfigManager.instance.GetDanhHieuDongNhanDieuKien(m_Level);
                dieuKienLabel.text = string.Format("Tham dự Quần hùng phá trận {0} lần", dieu_kien);
                NGUITools.SetActive(nextLevelGroup, true);
                break;
            case DanhHieu.GiangHoHaoKiet:
                nameLabel.text = "Giang\nhồ\nhào\nkiệt";
                
                // The GiangHo config is offset by three: level n names entry n+3, and the maximum
                // is reached at level Count-3 or above. With 10 entries, levels 0 to 6 show a
                // condition and level 7 shows the maximum text.
                if(level < ConfigManager.instance.giangHoCfgs.Count - 3)
                {
                    GiangHoCfg conf = ConfigManager.instance.giangHoCfgs[level + 3];
                    dieuKienLabel.text = string.Format("Đi Giang hồ vượt qua '{0}'", conf.TenHienThi);
                    NGUITools.SetActive(nextLevelGroup, true);
                }
                else
                {
                    dieuKienLabel.text = "Cấp tối đa";
                    NGUITools.SetActive(nextLevelGroup, false);
                }
                break;
            case DanhHieu.KyKiemThienHa:
                nameLabel.text = "Ký\nkiếm\nthiên\nhạ";

                // KyKiemThienHa has its maximum at level 99.
                if (level < 99)
                {
                    dieuKienLabel.text = string.Format("Đạt thứ hạng cao hơn trong luận kiếm");
                    NGUITools.SetActive(nextLevelGroup, true);
                }
                else
                {
                    dieuKienLabel.text = "Cấp tối đa";
                    NGUITools.SetActive(nextLevelGroup, false);
                }
                break;
            case DanhHieu.QuyTanThanPhan:

                // QuyTanThanPhan has its maximum at 15 and never shows the next-level group. Its
                // next bonus is therefore never fetched, and khiTheNextLevel keeps the text the
                // prefab holds.
                if (level < 15)
                {
                    dieuKienLabel.text = string.Format("Đạt tới VIP Cấp {0}\n\n[FFEEEE]Lưu ý :[-]\nChỉ có hiệu quả gia tăng với danh hiệu 'Giang hồ hào kiệt'", level + 1);
                    NGUITools.SetActive(nextLevelGroup, false); 
                }
                else
                {
                    dieuKienLabel.text = "Cấp tối đa";
                    NGUITools.SetActive(nextLevelGroup, false);
                }
                nameLabel.text = "Quý\ntân\nthân\nphân";
                break;
            case DanhHieu.TamLongThamNguyet:
                // This title uses the entry at the current level index, and its maximum is
                // Count-1.
                if (level < ConfigManager.instance.danhSonTamBaoCfgs.Count-1)
                {
                    dieuKienLabel.text = string.Format("Danh sơn tầm bảo, khai phá được bảo vật ở '{0}'", ConfigManager.instance.danhSonTamBaoCfgs[level].TenHienThi);
                    NGUITools.SetActive(nextLevelGroup, true);
                }
                else
                {
                    dieuKienLabel.text = "Cấp tối đa";
                    NGUITools.SetActive(nextLevelGroup, false);
                }
                
                nameLabel.text = "Tầm\nlong\ntham\nnguyệt";
                break;
            case DanhHieu.TuyTamVoHoc:
                int dknf = ConfigManager.instance.GetDanhHieuTanChuongDieuKien(m_Level);
                dieuKienLabel.text = string.Format("Thu thập tàn chương, ghép thành võ công {0} lần", dknf);
                NGUITools.SetActive(nextLevelGroup, true);
                nameLabel.text = "Túy\ntâm\nvõ\nhọc";
                break;
        }

        levelLabel.text = level.ToString();
        int khithe = ConfigManager.instance.GetDanhHieuKhiThe(loai, level);
        int khithe_next = 0;
        // The next-level bonus is fetched only while the group is visible. Otherwise khithe_next
        // stays 0, and a 0 leaves khiTheNextLevel unchanged.
        if(NGUITools.GetActive(nextLevelGroup))
        {
            khithe_next = ConfigManager.instance.GetDanhHieuKhiThe(loai, level+1);
        }

        // Only QuyTanThanPhan shows its bonus as a percentage, such as "+5%"; the others show
        // "+5".
        if (loai == DanhHieu.QuyTanThanPhan)
        {
            khiTheLabel.text = "+"+khithe.ToString() + "%";
            if (khithe_next > 0)
            {
                khiTheNextLevel.text = "+" + khithe_next.ToString() + "%";
            }
        }
        else
        {
            khiTheLabel.text = "+" + khithe.ToString();
            if (khithe_next > 0)
            {
                khiTheNextLevel.text = "+" + khithe_next.ToString();
            }
        }
    }
}
