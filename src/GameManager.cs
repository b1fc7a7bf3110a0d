/*
 * The scene's hub: builds the popup root, the menu bar and one form per FormName, switches the
 * active form, loads the account and the game's config after login, and ends the session.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Awake assigns this, so if a scene held several managers, the last one to wake would be the
    /// one every caller reaches.
    /// </summary>
    public static GameManager Instance;

    // major * 10000 + minor * 100 + patch
    public int VERSION = 10000;

    public UIAtlas IconAtlas;
    public UIAtlas OtherAtlas;

    public LocalController LocalController = new LocalController();

    /// <summary>
    /// Awake fills it with one form for every FormName value, and ForceActiveForm indexes it
    /// directly by the requested name.
    /// </summary>
    public Dictionary<FormName, BaseForm> FormDictionary = new Dictionary<FormName, BaseForm>();

    /// <summary>
    /// ForceActiveForm sets this only on a switch to a different form; BackToLastForm returns to
    /// it.
    /// </summary>
    public FormName LastForm { get; set; }

    /// <summary>
    /// Set at the very start of ForceActiveForm, before the old form's OnDeactive runs, so that
    /// callback can already read which form comes next.
    /// </summary>
    public FormName nextForm;

    public GameObject popupRoot { get; private set; }

    public GameObject menuGroup { get; private set; }

    // Names of the config texts, in the order ConfigManager.ReadAllCfg takes them.
    private static readonly string[] configNames = { "TrangBi", "VoCong", "NhanVat", "GiangHo", "Other", "ChanKhi", "VatPhamTieuThu", "HuyetChien", "GoiVatPham", "DanhSonTamBao", "KimCham", "LongChau", "TextFilter" };

    // Every part of the account that GetUserInfo can return.
    private static readonly string[] allUserInfoProperties = { "luankiem", "serverinfo", "nhanvat", "honnhanvat", "trangbi", "vocong", "orb", "vatphamtieuthu", "giangho", "danhson", "doihinh", "account", "giatrithoigian", "tanchuong", "mails", "banbe", "kimcham", "longchau", "amkhi", "moiruou", "lienminh", "danhhieu" };

    /// <summary>
    /// Texts stay here once downloaded, so a repeated DownloadConfigAndCache, for example after a
    /// failed attempt, fetches only the names that are still missing.
    /// </summary>
    private Dictionary<string, string> configCache = new Dictionary<string, string>();

    private Dictionary<string, AudioClip> audioClips = new Dictionary<string, AudioClip>();

    /// <summary>
    /// activeForm and currentForm always change together in ForceActiveForm; currentForm stays null
    /// until Start makes the first switch.
    /// </summary>
    private FormName activeForm;
    private BaseForm currentForm;

    void Awake()
    {
        Instance = this;

        popupRoot = new GameObject("PopupRoot");
        popupRoot.transform.parent = transform;

        menuGroup = new GameObject("MenuGroup");
        menuGroup.transform.parent = transform;
        GameObject systemMessage = new GameObject("SystemMessage");
        systemMessage.transform.parent = menuGroup.transform;
        systemMessage.AddComponent<SystemMessage>();
        menuGroup.AddComponent<MenuGroup>();
        // The menu bar belongs to the game's screens: it shows from the main screen on.
        menuGroup.SetActive(false);

        foreach (FormName name in Enum.GetValues(typeof(FormName)))
        {
            // Each FormName needs a prefab of the same name under Prefab/GUI/Form for this load to
            // find.
            GameObject obj = (GameObject)Instantiate(Resources.Load("Prefab/GUI/Form/" + name));
            obj.name = name.ToString();
            obj.SetActive(false);
            obj.transform.parent = transform;
            // The component type is looked up by the enum name, so each FormName also needs a
            // BaseForm class with exactly that name.
            BaseForm form = (BaseForm)obj.AddComponent(Type.GetType(name.ToString()));
            // Every form gets its manager and enum before any OnActive call can run on it.
            form.Gm = this;
            form.FormEnum = name;
            FormDictionary[name] = form;
        }
    }

    void Start()
    {
        // currentForm is still null at this point, so the setter does not skip, and StartForm goes
        // through ForceActiveForm.
        ActiveForm = FormName.StartForm;
    }

    void OnApplicationPause(bool pause)
    {
        if (!pause && HTTP.Instance.UserInfo.Data != null)
        {
            HTTP.Instance.GetUserInfo(HTTP.Instance.WaitForGetUserInfoOnPause, allUserInfoProperties);
        }
    }

    public FormName ActiveForm
    {
        get
        {
            return activeForm;
        }
        set
        {
            // A request for the form already shown is ignored, except before the first form
            // exists, when currentForm is still null.
            if (currentForm != null && activeForm == value)
            {
                return;
            }
            ForceActiveForm(value);
        }
    }

    /// <summary>
    /// Unlike the ActiveForm setter, this also runs OnDeactive and then OnActive when form is
    /// already the active form, so that form is refreshed.
    /// </summary>
    public void ForceActiveForm(FormName form)
    {
        nextForm = form;
        if (currentForm != null)
        {
            currentForm.OnDeactive();
            // Reactivating the same form leaves LastForm as it was.
            if (activeForm != form)
            {
                LastForm = activeForm;
            }
        }
        activeForm = form;
        currentForm = FormDictionary[form];
        currentForm.OnActive();
        // The menu bar stays hidden from Awake until HomeForm first opens; later switches leave it
        // showing until Logout hides it again.
        if (form == FormName.HomeForm)
        {
            NGUITools.SetActive(menuGroup, true);
        }
        menuGroup.GetComponent<MenuGroup>().SetActiveForm(form);
    }

    public void BackToLastForm()
    {
        ActiveForm = LastForm;
    }

    public void LoadAllUserInfo(HTTP.OnRequest waitFunc)
    {
        HTTP.Instance.GetUserInfo(waitFunc, allUserInfoProperties);
    }

    /// <summary>
    /// Coroutine: fetches the missing texts one at a time in configNames order. For example, a
    /// login URL ending in User.asmx gives …/Config/TrangBi.txt. It then parses all the texts in a
    /// single ReadAllCfg call.
    /// </summary>
    public IEnumerator DownloadConfigAndCache()
    {
        string configURL = HTTP.Instance.LoginURL.Replace("User.asmx", "Config/");
        foreach (string name in configNames)
        {
            if (configCache.ContainsKey(name))
            {
                continue;
            }
            WWW www = new WWW(configURL + name + ".txt");
            yield return www;
            if (www.error != null)
            {
                // Without the config the game can't go on: the login counts as failed.
                HTTP.Instance.UserInfo.AccessToken = string.Empty;
                NetworkLoadingPopup.Release();
                MessagePopup.Create("Không tải được dữ liệu trò chơi: " + www.error);
                // ReadAllCfg is skipped; any texts fetched before the error stay cached for the
                // next attempt.
                yield break;
            }
            configCache[name] = www.text;
        }

        ConfigManager.instance.ReadAllCfg(configCache["TrangBi"], configCache["VoCong"], configCache["NhanVat"], configCache["GiangHo"],
            configCache["Other"], configCache["ChanKhi"], configCache["VatPhamTieuThu"], configCache["HuyetChien"], configCache["GoiVatPham"],
            configCache["DanhSonTamBao"], configCache["KimCham"], configCache["LongChau"], configCache["TextFilter"]);
    }

    /// <summary>
    /// Clears the HTTP state and keeps the login URL, lets every form clean itself up, destroys
    /// every open popup, hides the menu bar and shows LoginForm.
    /// </summary>
    public void Logout()
    {
        // The new session talks to the same login server.
        string loginURL = HTTP.Instance.LoginURL;
        HTTP.Logout();
        HTTP.Instance.LoginURL = loginURL;
        foreach (BaseForm form in FormDictionary.Values)
        {
            if (form != null)
            {
                form.OnLogout();
            }
        }
        foreach (Transform popup in popupRoot.transform)
        {
            Destroy(popup.gameObject);
        }
        menuGroup.SetActive(false);
        ActiveForm = FormName.LoginForm;
    }

    public AudioClip GetAudioClip(string name)
    {
        AudioClip clip;
        // A name seen for the first time gets a new clip that carries that name; the clip is
        // cached, so later calls with the same name return the same object.
        if (!audioClips.TryGetValue(name, out clip))
        {
            clip = new AudioClip();
            clip.name = name;
            audioClips[name] = clip;
        }
        return clip;
    }
}
