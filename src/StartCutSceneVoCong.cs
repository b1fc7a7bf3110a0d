/*
 * Runs the intro panel of the skill cut scene. It sets the avatar from nhanVatCodeName and waits
 * lifetime − 0.5 s. It then starts closing the panel's clip area and returns 0.5 s later, so the
 * whole call lasts lifetime.
 */
using UnityEngine;
using System.Collections;

public class StartCutSceneVoCong : MonoBehaviour {
	public UITexture NhanVatAvatar;
    public float lifetime = 2.5f;
	
	public IEnumerator PlayCutScene(string nhanVatCodeName) {
		if (this.NhanVatAvatar != null) {
			string texPath = string.Format("Textures/NhanVatAvatarTo/{0}_ava_to", nhanVatCodeName);
			this.NhanVatAvatar.mainTexture = Resources.Load(texPath ) as Texture;
		}
		yield return new WaitForSeconds(lifetime - 0.5f);
		StartCoroutine(tweenAlphaClip(0.4f));
		yield return new WaitForSeconds(0.5f);
	}
	
	 /// <summary>
	 /// With duration 0.4 at 30 FPS this takes 12 steps. Width and centre stay fixed while clip
	 /// height shrinks from 275 to 275/12 ≈ 22.9 on the last step.
	 /// </summary>
	 public IEnumerator tweenAlphaClip(float duration) {
        int FPS = 30;
        float frameDuration = 1f / FPS;
        int numFrame = Mathf.CeilToInt(duration * FPS);
        UIPanel panel = GetComponent<UIPanel>();
        for (int i = 0; i < numFrame; i++) {
            panel.clipRange = new Vector4(0, 0, panel.clipRange.z, (1 - (float)i / (float)numFrame) * 275f);
            yield return new WaitForSeconds(frameDuration);
        }

        yield break;
    }

}
