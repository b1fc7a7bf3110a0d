/*
 * Plays the reward-draw animation for a server result. For each result entry, the arrow is shot at
 * a few random reward avatars on the KyNgoForm page, then at the won slot, and a one-item reward
 * list is shown. After all entries, any milestone rewards appear in a final list, labelled by
 * comparing the account's count with the three config thresholds, and the popup then destroys
 * itself. Set stores the response and starts the Visual coroutine, and ShootTo returns the flight
 * time so Visual waits exactly that long.
 */
using UnityEngine;
using System.Collections;

public class DaiLyHoangCungPopup : MonoBehaviour
{
    #region MonoBehaviour functions
    public static DaiLyHoangCungPopup instance = null;
    public GameObject arrow;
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
    /// <summary>
    /// Server response kept for the coroutine. Each KetQua entry indexes the avatar array, and its
    /// position k also indexes DanhSachPhanThuong.PhanThuongList.
    /// </summary>
    HTTPPhieuLuuCungDoanDuResponse m_Data;
    public static void Create(HTTPPhieuLuuCungDoanDuResponse data, HTTPDanhSachPhanThuongDoanDuDatMoc config)
    {
        Release();
        instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/DaiLyHoangCungPopup"))).GetComponent<DaiLyHoangCungPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        instance.transform.localPosition = new Vector3(0.0f, 0.0f, 50.0f);
        instance.Set(data, config);
    }

    public void Set(HTTPPhieuLuuCungDoanDuResponse data, HTTPDanhSachPhanThuongDoanDuDatMoc config)
    {
        m_Data = data;
        StartCoroutine(Visual(config));
    }

    /// <summary>
    /// Retargets the arrow's position tween from its configured start to the chosen avatar, moving
    /// at 800 units per second. For example, a target 400 units away gives 0.5 seconds, which the
    /// scale and alpha tweens share so all three finish together. The sprite is one of
    /// HoangCungArrow1 to HoangCungArrow6, because the int Random.Range excludes its upper bound.
    /// </summary>
    public float ShootTo(int target)
    {
        UISprite aSprite = arrow.GetComponent<UISprite>();
        aSprite.spriteName = "HoangCungArrow" + UnityEngine.Random.Range(1, 7);

        TweenPosition tween = arrow.GetComponent<TweenPosition>();

        KyNgoForm form = (KyNgoForm)GameManager.Instance.FormDictionary[FormName.KyNgoForm];
        GameObject target_obj = form.DaiLyHoangCungPage.phanThuongAvatar[target];
        Vector3 target_v3 = target_obj.transform.localPosition;

        tween.to = target_v3;

        // Vector3.Angle returns an unsigned angle from 0 to 180 degrees measured against the x
        // axis. Adding 180 turns the sprite around.
        float a = Vector3.Angle(new Vector3(1.0f, 0.0f, 0.0f), tween.to - tween.from);
        float distance = (tween.to - tween.from).magnitude;
        float time = distance / 800;
        arrow.transform.localEulerAngles = new Vector3(0.0f, 0.0f, a + 180);


        tween.enabled = true;
        tween.duration = time;
        // Reset restarts each tween from its beginning, so every shot plays in full even right
        // after the previous one.
        tween.Reset();

        TweenScale tweenScale = arrow.GetComponent<TweenScale>();
        tweenScale.enabled = true;
        tweenScale.duration = time;
        tweenScale.Reset();

        TweenAlpha tweenAlpha = arrow.GetComponent<TweenAlpha>();
        tweenAlpha.enabled = true;
        tweenAlpha.duration = time;
        tweenAlpha.Reset();
        return time;
    }
    public IEnumerator Visual(HTTPDanhSachPhanThuongDoanDuDatMoc config)
    {
        int ket_qua_count = m_Data.KetQua.Count;
        for (int k = 0; k < ket_qua_count; k++)
        {
            // Two to five decoy shots per result, since the upper bound is excluded.
            int max_vong = UnityEngine.Random.Range(2, 6);
            yield return new WaitForSeconds(0.5f);
            KyNgoForm form = (KyNgoForm)GameManager.Instance.FormDictionary[FormName.KyNgoForm];

            // RUNG RUNG
            for (int i = 0; i < max_vong; i++)
            {
                // Random avatar index from 0 to 7, so the page needs at least eight avatars.
                int target = UnityEngine.Random.Range(0, 8);

                float time = ShootTo(target);
                yield return new WaitForSeconds(time);

                GameObject target_obj = form.DaiLyHoangCungPage.phanThuongAvatar[target];
                Animation ani = target_obj.GetComponent<Animation>();
                ani.Play("HoangCungItemRung");
            }


            // CONG PHAN THUONG 
            DanhSachPhanThuongPopup.Release();

            // The won slot comes from the server, not from the random decoys.
            int kq = (int)m_Data.KetQua[k];

            float time2 = ShootTo(kq);
            yield return new WaitForSeconds(time2);


            GameObject target_obj2 = form.DaiLyHoangCungPage.phanThuongAvatar[kq];
            Animation ani2 = target_obj2.GetComponent<Animation>();
            ani2.Play("HoangCungItemGet");
            yield return new WaitForSeconds(0.7f);

            // A fresh response wrapper holds just this entry's reward, so each result shows one
            // item.
            HTTPDanhSachPhanThuongResponse ds_pt = new HTTPDanhSachPhanThuongResponse();
            ds_pt.PhanThuongList.Add(m_Data.DanhSachPhanThuong.PhanThuongList[k]);
            DanhSachPhanThuongPopup.Create("Tầm bảo thành công", "Chưởng môn đã tìm được :", ds_pt);

            yield return new WaitForSeconds(0.7f);
        }

        // CONG PHAN THUONG DAT MOC
        if (m_Data.PhanThuongDatMoc != null && m_Data.PhanThuongDatMoc.Count > 0)
        {
            // This branch runs only when the server sent milestone rewards. The highest threshold
            // is checked first, and a count below all three leaves the label empty.
            yield return new WaitForSeconds(1.3f);

            string label = string.Empty;
            string desc = "Chưởng môn đã được tặng bảo vật :";
            int current_count = HTTP.Instance.UserInfo.Data.Account.DoanDuCount;
            if (current_count >= config.DatMoc3)
            {
                label = "Chúc mừng chưởng môn đã đi đến Kim điện";
            }
            else if (current_count >= config.DatMoc2)
            {
                label = "Chúc mừng chưởng môn đã đi đến Đại nội";
            }
            else if (current_count >= config.DatMoc1)
            {
                label = "Chúc mừng chưởng môn đã đi đến Hoàng cung";
            }

            HTTPDanhSachPhanThuongResponse ds_pt = new HTTPDanhSachPhanThuongResponse();
            ds_pt.PhanThuongList = m_Data.PhanThuongDatMoc;
            DanhSachPhanThuongPopup.Create(label, desc, ds_pt);
            // The popup closes itself in both branches. Destroying the component also ends this
            // coroutine.
            Release();
        }
        else
        {
            Release();
        }
    }
}
