/*
 * Shows up to spriteNVs.Length small avatars from an ArrayList of code-name strings. Extra names
 * are ignored, and slots with no name are hidden.
 */
using UnityEngine;
using System.Collections;

public class XepHangNhanVat : MonoBehaviour {
    public UISprite[] spriteNVs = new UISprite[4];
    public float liveTime = 4;
    public float timeXepHang = 1f;
    
    public void SetInfo(System.Collections.ArrayList nhanvatArray) {
        for (int i = 0; i < spriteNVs.Length; i += 1) {
            if (i < nhanvatArray.Count) {
                SetAvatar(spriteNVs[i], nhanvatArray[i] as string);
            }
            else if (spriteNVs[i] != null) {
				spriteNVs[i].gameObject.SetActive(false);
			}
        }
    }

    private void SetAvatar(UISprite avatar, string codeName)
    {
        if (avatar != null)
        {
            // The sprite name is codeName plus _ava_nho, and MakePixelPerfect resizes the widget
            // to that sprite's size.
            avatar.spriteName = codeName + "_ava_nho";
            avatar.MakePixelPerfect();
        }
    }
}
