/*
 * GameManager.LocalController: the texts the battle and event handlers look up by key. A key with
 * no text comes back as itself.
 */
using System.Collections.Generic;

public class LocalController
{
    private Dictionary<string, string> texts = new Dictionary<string, string>();

    public LocalController()
    {
        // title of the popup that shows an item won in Giang Ho
        texts.Add("RewardLabel", "Phần thưởng");
        // {0}: the stamina points the chicken gave back
        texts.Add("AnGaMessage", "Chưởng môn đã ăn gà, hồi phục {0} điểm thể lực.");
        // title of the popup that shows the skill joined from its pages
        texts.Add("NhanDuocVoCongPopUpLabel", "Nhận được võ công");
    }

    public string Get(string key)
    {
        string text;
        if (texts.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }
}
