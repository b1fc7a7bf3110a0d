using UnityEngine;

/// <summary>
/// The meridian view of a formation slot: the eight acupoints of the hero named by nhanVat, each
/// with the needle placed on it. A point below 0 is still closed (a click starts the opening
/// fight), 0 is open and empty (a click picks a needle on EquipKimChamForm), above 0 holds that
/// needle (a click opens its KimChamPopup).
/// </summary>
public class KinhMachGroup : MonoBehaviour
{
    public string nhanVat;

    public KimChamAvatar[] huyetDaoAvatar = new KimChamAvatar[8];

    // the hero, and the needles the server placed, can change while the view is shown
    void Update()
    {
        Refresh();
    }

    HTTPGetUserInfoResponse.nhanvat NhanVatData
    {
        get { return HTTP.Instance.UserInfo.Data.NhanVat.Find(e => e.Name == nhanVat); }
    }

    int[] GetKimChamIds(HTTPGetUserInfoResponse.nhanvat nv)
    {
        return new int[] { nv.KimCham1ID, nv.KimCham2ID, nv.KimCham3ID, nv.KimCham4ID,
            nv.KimCham5ID, nv.KimCham6ID, nv.KimCham7ID, nv.KimCham8ID };
    }

    void Refresh()
    {
        HTTPGetUserInfoResponse.nhanvat nv = NhanVatData;
        if (nv == null)
            return;

        int[] ids = GetKimChamIds(nv);
        for (int i = 0; i < ids.Length; ++i)
        {
            int id = ids[i];
            HTTPGetUserInfoResponse.kimcham kc = HTTP.Instance.UserInfo.Data.KimCham.Find(e => e.Id == id);
            if (id > 0 && kc != null)
                huyetDaoAvatar[i].Set(kc.Name, kc.Level, nv.Id, kc.Id, i, false);
            else
                huyetDaoAvatar[i].Set(id < 0 ? "lock" : "empty", 0, nv.Id, -1, i, false);
        }
    }

    public void OnHuyetDaoClick(int huyetDao)
    {
        HTTPGetUserInfoResponse.nhanvat nv = NhanVatData;
        if (nv == null)
            return;

        int id = GetKimChamIds(nv)[huyetDao];
        if (id < 0)
        {
            HTTP.Instance.KhaiThongHuyetDao(HTTP.Instance.WaitForKhaiThongHuyetDao, nv.Id, huyetDao);
        }
        else if (id == 0)
        {
            EquipKimChamForm form = (EquipKimChamForm)GameManager.Instance.FormDictionary[FormName.EquipKimChamForm];
            form.SelectedNhanVatID = nv.Id;
            form.SelectedNhanVatHuyetDao = huyetDao;
            GameManager.Instance.ActiveForm = FormName.EquipKimChamForm;
        }
        else
        {
            HTTPGetUserInfoResponse.kimcham kc = HTTP.Instance.UserInfo.Data.KimCham.Find(e => e.Id == id);
            if (kc != null)
                KimChamPopup.Create(kc.Name, kc.Level, kc.Id, nv.Id, huyetDao);
        }
    }

    public void OnHuyetDao1Click() { OnHuyetDaoClick(0); }
    public void OnHuyetDao2Click() { OnHuyetDaoClick(1); }
    public void OnHuyetDao3Click() { OnHuyetDaoClick(2); }
    public void OnHuyetDao4Click() { OnHuyetDaoClick(3); }
    public void OnHuyetDao5Click() { OnHuyetDaoClick(4); }
    public void OnHuyetDao6Click() { OnHuyetDaoClick(5); }
    public void OnHuyetDao7Click() { OnHuyetDaoClick(6); }
    public void OnHuyetDao8Click() { OnHuyetDaoClick(7); }
}
