/*
 * Plays a timed break effect over a character avatar. SetAvatar shows the avatar and hides both
 * effect sprites. Break then runs two coroutines side by side for the same duration: one pulses
 * the blood sprite, the other hides the avatar and steps the breaking sprite through a fixed frame
 * sequence with a fade in and out. The avatar stays hidden afterwards until SetAvatar is called
 * again.
 */
using UnityEngine;
using System.Collections;

public class AvatarThieuThan : MonoBehaviour {

	public NhanVatAvatar avatar;

    private static readonly string[] spriteNames = {"cd_hBreaking1", "cd_hBreaking2", "cd_hBreaking3", "cd_hBreaking4", "cd_hBreaking5", "cd_hBreaking6"};

    public UISprite breakingSprite;
    public UISprite bloodSprite;

    public void SetAvatar(string nv_codename)
    {
        avatar.gameObject.SetActive(true);
        avatar.Set(nv_codename, false);
        breakingSprite.gameObject.SetActive(false);
        bloodSprite.gameObject.SetActive(false);
       
    }

	public void Break(float duration) {

        StartCoroutine(bleeding(duration));

		StartCoroutine(breakCoroutine(duration));

    }

    /// <summary>
    /// Scales the blood sprite to 1.2 times its current x and y over the first half, plays the same
    /// tween in reverse over the second half, then hides it.
    /// </summary>
    private IEnumerator bleeding(float duration) {

        bloodSprite.gameObject.SetActive(true);
        bloodSprite.alpha = 0.6f;

        TweenScale ts = TweenScale.Begin(bloodSprite.gameObject, duration / 2f, new Vector3(bloodSprite.transform.localScale.x * 1.2f, bloodSprite.transform.localScale.y * 1.2f, bloodSprite.transform.localScale.z));

        yield return new WaitForSeconds(duration / 2f);

        ts.Play(false);

        yield return new WaitForSeconds(duration / 2f);

        bloodSprite.gameObject.SetActive(false);
    }

    private IEnumerator breakCoroutine(float duration) {

        avatar.gameObject.SetActive(false);
        breakingSprite.gameObject.SetActive(true);
        breakingSprite.alpha = 0;
        // Two extra slots hold the fade in and the fade out. With six names and a duration of 1.6,
        // each step lasts 0.2 seconds, and the first name stays on screen for two steps.
        int numFrame = spriteNames.Length + 2;
        float frameDur = duration / numFrame;

        breakingSprite.spriteName = spriteNames[0];
        TweenAlpha.Begin(breakingSprite.gameObject, frameDur, 1);
        yield return new WaitForSeconds(frameDur);
        for (int i = 0; i < spriteNames.Length; i++) {
            breakingSprite.spriteName = spriteNames[i];

            yield return new WaitForSeconds(frameDur);
        }
        TweenAlpha.Begin(breakingSprite.gameObject, frameDur, 0);
        yield return new WaitForSeconds(frameDur);

        breakingSprite.gameObject.SetActive(false);
    }
}
