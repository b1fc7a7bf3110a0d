using System.Collections;
using UnityEngine;

/// <summary>
/// The rock-paper-scissors reveal: shows the player's and the dealer's hands, then after a pause
/// tells the page (AnimFinish) to show the result.
/// </summary>
public class OanTuTiAnim : MonoBehaviour
{
    private const float ANIM_TIME = 2f;

    public UISprite playerSprite;
    public UISprite npcSprite;

    public void PlayAnimXuXi(HTTPGetEventOanTuTiResponse.GiaTriXuXi player, HTTPGetEventOanTuTiResponse.GiaTriXuXi npc)
    {
        playerSprite.spriteName = "OanTuTi_" + player;
        npcSprite.spriteName = "OanTuTi_" + npc;
        StopAllCoroutines();
        StartCoroutine(Finish());
    }

    IEnumerator Finish()
    {
        yield return new WaitForSeconds(ANIM_TIME);
        transform.parent.SendMessage("AnimFinish");
    }
}
