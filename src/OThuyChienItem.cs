using UnityEngine;

/// <summary>
/// One tile of a 5x5 naval-battle board, numbered 1..25. Its colour marks the shots (white: not
/// shot, green: miss, red: hit) and, on the line-up board, whether a dragged ship fits. A click on
/// a tile of the enemy board fires at it.
/// </summary>
public class OThuyChienItem : MonoBehaviour
{
    public UISprite m_oSprite;

    private int m_index;
    private bool m_isDich;
    private Color m_color = Color.white;

    public void Set(int index, bool isDich)
    {
        m_index = index;
        m_isDich = isDich;
        SetColor(Color.white);
    }

    public void SetColor(Color color)
    {
        m_color = color;
        m_oSprite.color = color;
    }

    public void ClearColor()
    {
        m_oSprite.color = m_color;
    }

    public void CanPlace(bool canPlace)
    {
        m_oSprite.color = canPlace ? Color.green : Color.red;
    }

    void OnClick()
    {
        if (!m_isDich)
            return;
        KyNgoForm kyNgoForm = (KyNgoForm)GameManager.Instance.FormDictionary[FormName.KyNgoForm];
        GameObject page = kyNgoForm.GetObjPage(KyNgoButton.EKyNgoBtnType.EKN_THUY_CHIEN);
        if (page)
            page.GetComponent<ThuyChienPage>().RequestBanTau(m_index);
    }
}
