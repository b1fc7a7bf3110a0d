/*
 * Opens a single popup showing a consumable item's display name, description and large picture,
 * all looked up by code name in the item config. It is filled during creation, so no further call
 * is needed. An unknown code name leaves the prefab's text and picture in place.
 */
using System;
using UnityEngine;

public class VatPhamTieuThuPopup : MonoBehaviour 
{
    public static VatPhamTieuThuPopup instance = null;
	
	public UILabel popupLabel;
	public UILabel vatPhamName;
	public UILabel vatPhamDesc;
	public UITexture avatar;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

	public static void Release()
	{
		if(instance != null)
		{
			Destroy(instance.gameObject);
			instance = null;
		}
	}
	
	private void OnCloseClick()
	{
		Release();
	}

	public static void CreateByName(string popupName, string codeName)
	{
		Release();
		// Release on the line above has already destroyed any open copy, so this one replaces it.
		instance = ((GameObject)GameObject.Instantiate(Resources.Load("Prefab/GUI/VatPhamTieuThuPopup"))).GetComponent<VatPhamTieuThuPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1, 1, 1);
		instance.transform.localPosition = new Vector3(0, 0, -100);
		
		instance.popupLabel.text = popupName;

		if(ConfigManager.instance.vatPhamTieuThuCfgs.ContainsKey(codeName))
		{
			VatPhamTieuThuCfg vatPhamCfg = ConfigManager.instance.vatPhamTieuThuCfgs[codeName];
		
			string vatPhamNameDisplay = vatPhamCfg.TenHienThi;
			// Every space becomes a line break, so each word of the name sits on its own line.
			vatPhamNameDisplay = vatPhamNameDisplay.Replace(" ", "\n");
			instance.vatPhamName.text = vatPhamNameDisplay;
			instance.vatPhamDesc.text = vatPhamCfg.MoTa;

            NGUITools.SetActive(instance.avatar.gameObject, true);
            // The picture path is "Textures/VatPhamTieuThuAvatarTo/" followed by the code name and
            // "_to". When Resources.Load finds nothing, the picture is hidden rather than left
            // blank.
            string avatarCodeName = "Textures/VatPhamTieuThuAvatarTo/" + vatPhamCfg.CodeName + "_to";
            Texture _tmpTexture = Resources.Load(avatarCodeName) as Texture;
            if (_tmpTexture != null)
            {
                instance.avatar.mainTexture = _tmpTexture;
                instance.avatar.MakePixelPerfect();
            }
            else
            {
                NGUITools.SetActive(instance.avatar.gameObject, false);
            }
		}		
	}
}
