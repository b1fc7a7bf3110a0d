/*
 * Plays an NPC conversation from a GiangHoCfg. SetGiangHoId loads the player's avatar from the
 * character in line-up slot 0, picks the config by id and shows the first line. Each press on the
 * pop-up advances one line, and pressing past the last line closes it. ShowTalk switches between
 * the player's avatar, with the label on the right, and the speaker's avatar, with the label on
 * the left.
 */
using UnityEngine;

public class GiangHoTalkPopup : MonoBehaviour 
{
    public static bool needShow = false;

	public UITexture avatar1;
	public UITexture avatar2;
	public UILabel label;

	private int textIndex;
	private int gianghoId;
	private GiangHoCfg config;
	private Vector3 leftPos;
	private Vector3 rightPos;
	/// <summary>
	/// Caches the code of the texture in avatar2, so consecutive lines by the same speaker skip
	/// reloading it.
	/// </summary>
	private string avatar2Name = string.Empty;

	public static GiangHoTalkPopup instance;
	
	void Start () 
	{
	}
	
	
	void Update () 
	{
	}
	
	public static void Release()
	{
		if( instance != null )
		{
			GameObject.Destroy(instance.gameObject);
			instance = null;
		}
	}
	
	private void OnPress(bool press)
	{
		if (press)
		{
			textIndex++;
			if (textIndex <= config.HoiThoaiList.Count - 1)
			{
				ShowTalk();
			}
			else
			{
				Release();
			}
		}
	}

	private void ShowTalk()
	{
		string code = config.HoiThoaiList[textIndex].NhanVatCode;

		bool isTruong = false;
		// A null or empty NhanVatCode marks a line shown with avatar1, the player's character.
		if (string.IsNullOrEmpty(code))
		{
			isTruong = true;
		}

		avatar1.gameObject.SetActive(isTruong);
		avatar2.gameObject.SetActive(!isTruong);

		if (!isTruong && avatar2Name != code)
		{
			string path = "Textures/NhanVatAvatarTo/" + code + "_ava_to";
			avatar2.mainTexture = Resources.Load(path) as Texture;
			avatar2Name = code;
			avatar2.MakePixelPerfect();
		}

		label.transform.localPosition = isTruong ? rightPos : leftPos;
		label.text = config.HoiThoaiList[textIndex].NoiDung;
	}

	private void SetGiangHoId( int id)
	{
        HTTPGetUserInfoResponse.nhanvat monDetail = HTTP.Instance.UserInfo.GetNhanVatByDoiHinhIdx( 0 );
        string path = "Textures/NhanVatAvatarTo/" + monDetail.Name + "_ava_to";
		avatar1.mainTexture = Resources.Load(path) as Texture;
		avatar1.MakePixelPerfect();

		gianghoId = id;
		config = ConfigManager.instance.giangHoCfgs[id];
		textIndex = 0;
		ShowTalk();
	}


	private void OnCloseClick()
	{
		GiangHoTalkPopup.Release();
	}
	
	public static void Create(int id)
	{
		Release();
		
		instance = (Instantiate(Resources.Load("Prefab/GUI/GiangHoTalkPopup")) as GameObject).GetComponent<GiangHoTalkPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, 30);

		instance.leftPos = instance.label.transform.localPosition;
		// leftPos must be read from the prefab before SetGiangHoId runs, because ShowTalk
		// positions the label with it; rightPos is 180 units to the right of it.
		instance.rightPos = instance.leftPos + Vector3.right * 180;
		instance.SetGiangHoId( id);
		instance.textIndex = 0;
	}
}
