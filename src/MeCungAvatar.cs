/*
 * Shows one maze tile and its opening animation. Set reads a bit-flag style through
 * KyNgoForm.CheckFlag to show the four walls and at most one item, start or end marker, and flips
 * the tile face open with a rotation tween. StartAnim and Update form a small timer: after a delay
 * both panels fade in and the back light shows for a set time, then EndAnim hides it. A click
 * reports the stored tile coordinate through OnClickAvatar, and the getters return that coordinate
 * and the last style passed to Set.
 */
using UnityEngine;
using System;

public class MeCungAvatar : MonoBehaviour {
    public GameObject       m_tuongTrai;
    public GameObject       m_tuongPhai;
    public GameObject       m_tuongTren;
    public GameObject       m_tuongDuoi;
    public GameObject       m_lightSprite;
    public GameObject       m_backLightSprite;
    public UILabel          m_styleLabel;
    public TweenRotation    m_rotateAnim;
    public GameObject       m_anotherPanel;
    public GameObject       m_itemPanel;
    public UISprite         m_itemSprite;
    public UILabel          m_itemLabel;
    /// <summary>
    /// Receives m_currentTile on click; it is called without a null check, so it must be assigned
    /// before the tile can be clicked.
    /// </summary>
    public Action<Vector2>  OnClickAvatar;


    /// <summary>
    /// Coordinate handed in by Set and given back to the click listener and GetCurrentTile.
    /// </summary>
    private Vector2 m_currentTile;
    private int     m_tileStyle;
    /// <summary>
    /// Seconds left before PlayAnim runs; m_animTime is how long the back light then stays on.
    /// </summary>
    private float   m_delayStartAnim;
    private float   m_animTime;
    /// <summary>
    /// True between PlayAnim and EndAnim; only then does m_animTime count down.
    /// </summary>
    private bool    m_startAnim = false;
    /// <summary>
    /// Last value given to SetLight; Set does not change it.
    /// </summary>
    private bool    m_isInSet = false;

    /// <summary>
    /// Closed pose, -90 degrees about Y, turns the face edge-on; ROPEN is the flat, facing pose.
    /// </summary>
    private Vector3 RCLOSE = new Vector3(0.0f,-90,0);
    private Vector3 ROPEN  = Vector3.zero;	
	void Start () {
        // Both panels start fully transparent, so the tile stays hidden until PlayAnim fades it
        // in.
        UIPanel panel = m_rotateAnim.gameObject.GetComponent<UIPanel>();
        if(panel!=null)
        {
            panel.alpha = 0.0f;
        }
        panel = m_anotherPanel.GetComponent<UIPanel>();
        if(panel!=null)
        {
            panel.alpha = 0.0f;
        }
        
        
	}
	
	// Update is called once per frame
	void Update () {
        // The delay countdown fires PlayAnim once, when it crosses zero.
        if(m_delayStartAnim > 0.0f)
        {
            m_delayStartAnim-=Time.deltaTime;
            if(m_delayStartAnim <=0.0f)
            {
                PlayAnim();
            }
        }

        // Example: StartAnim(0.5, 1.0) starts the fade after 0.5 s and turns the back light off
        // about 1.5 s after the call.
        if(m_startAnim)
        {
            m_animTime -= Time.deltaTime;
            if(m_animTime <=0.0f)
            {
                EndAnim();
            }
        }
	}
    private void EndAnim()
    {
        m_backLightSprite.SetActive(false);
       m_startAnim       = false;
       
    }
    /// <summary>
    /// Each TweenAlpha is reset to start at 0 before Begin, so both panels fade from hidden to
    /// opaque over 0.7 s while the back light is on.
    /// </summary>
    private void PlayAnim()
    {
        
        m_startAnim       = true;
        m_backLightSprite.SetActive(true);
        TweenAlpha tween = m_rotateAnim.gameObject.GetComponent<TweenAlpha>();
        tween.from = 0.0f;
        tween.alpha = 0.0f;
        tween.to   = 1.0f;
        TweenAlpha.Begin(m_rotateAnim.gameObject,0.7f,1.0f);

        tween       = m_anotherPanel.GetComponent<TweenAlpha>();
        tween.from  = 0.0f;
        tween.alpha = 0.0f;
        tween.to    = 1.0f;
        TweenAlpha.Begin(m_anotherPanel,0.7f,1.0f);
    }
    /// <summary>
    /// Schedules the fade-in: resets both panels to transparent and cancels a running back-light
    /// timer; PlayAnim follows from Update after the delay. A delay of zero or less never starts
    /// it.
    /// </summary>
    public void StartAnim(float delayStartAnim,float animTime)
    {
        m_delayStartAnim = delayStartAnim;
        m_animTime       = animTime;
        m_startAnim = false;
        UIPanel panel = m_rotateAnim.gameObject.GetComponent<UIPanel>();
        if(panel!=null)
        {
            panel.alpha = 0.0f;
        }
        panel = m_anotherPanel.GetComponent<UIPanel>();
        if(panel!=null)
        {
            panel.alpha = 0.0f;
        }

    }

    /// <summary>
    /// Reports this tile's coordinate to the OnClickAvatar listener.
    /// </summary>
    private void OnClick()
    {
        OnClickAvatar(m_currentTile);
    }
    public void SetLight(bool isVisible)
    {
        // Shows or hides the highlight sprite and records the state in m_isInSet.
        m_isInSet = isVisible;
        m_lightSprite.SetActive(isVisible);
    }
    /// <summary>
    /// Toggles the back light; the fade from 0.2 to full alpha over 2 s starts only when the object
    /// ends up active in the hierarchy.
    /// </summary>
    public void TurnLight()
    {
        m_backLightSprite.SetActive(!m_backLightSprite.activeInHierarchy);
        if(m_backLightSprite.activeInHierarchy)
        {
            TweenAlpha tween = m_backLightSprite.GetComponent<TweenAlpha>();
            tween.from = 0.2f;
            tween.alpha = 0.2f;
            tween.to    = 1.0f;
            TweenAlpha.Begin(m_backLightSprite, 2.0f, 1.0f);
        }
    }
    /// <summary>
    /// Applies a tile style. Without the ACTIVE flag the tile is blanked: walls and highlight off,
    /// label empty, face turned closed without animation. With it, each wall follows its own flag,
    /// and the first matching TRAP, HP, STEP, AMBUSH or GIFT flag in that order picks the sprite
    /// and label; only when none match do isStart and isEnd apply.
    /// </summary>
    public void Set(int newTileStyle,Vector2 tile,bool isStart = false,bool isEnd = false)
    {
        m_currentTile = tile;
        if(KyNgoForm.CheckFlag(newTileStyle,(int)KyNgoForm.TILE_STYLE.ACTIVE)==true)
        {
            if(KyNgoForm.CheckFlag(newTileStyle,(int)KyNgoForm.TILE_STYLE.WALL_DOWN)==true)
            {          
                m_tuongDuoi.SetActive(true);
            }
            else
            {
                m_tuongDuoi.SetActive(false);
            }
            if(KyNgoForm.CheckFlag(newTileStyle,(int)KyNgoForm.TILE_STYLE.WALL_TOP)==true)
            {              
                m_tuongTren.SetActive(true);
            }
            else
            {
                m_tuongTren.SetActive(false);
            }
            if(KyNgoForm.CheckFlag(newTileStyle,(int)KyNgoForm.TILE_STYLE.WALL_RIGHT)==true)
            {              
                m_tuongPhai.SetActive(true);
            }
            else
            {
                m_tuongPhai.SetActive(false);
            }
            if(KyNgoForm.CheckFlag(newTileStyle,(int)KyNgoForm.TILE_STYLE.WALL_LEFT)==true)
            {               
                m_tuongTrai.SetActive(true);
            }
            else
            {
                m_tuongTrai.SetActive(false);
            }

            // s stays empty unless an item flag matched; it becomes the label text and decides
            // whether the item panel is shown.
            string s = string.Empty;
            // kiểm tra item
            if(KyNgoForm.CheckFlag(newTileStyle,(int)KyNgoForm.TILE_STYLE.S_TRAP))
            {
                s="Bẫy 1";
                m_itemSprite.spriteName = "bay";
                m_itemLabel.gameObject.SetActive(false);
            }
            else if(KyNgoForm.CheckFlag(newTileStyle,(int)KyNgoForm.TILE_STYLE.M_TRAP))
            {
                s="Bẫy 2";
                m_itemSprite.spriteName = "bay2";
                m_itemLabel.gameObject.SetActive(false);
            }
            else if (KyNgoForm.CheckFlag(newTileStyle,(int)KyNgoForm.TILE_STYLE.H_TRAP))
            {
                s="Bẫy 3";
                m_itemSprite.spriteName = "bay3";
                m_itemLabel.gameObject.SetActive(false);
            }
            else if(KyNgoForm.CheckFlag(newTileStyle,(int)KyNgoForm.TILE_STYLE.HP_S_CUP))
            {
                // The HP items share one sprite and differ only in the percentage label.
                s="Hồi phục 1";
                m_itemSprite.spriteName = "hoi phuc";
                m_itemLabel.text     = "+10%";
                m_itemLabel.gameObject.SetActive(true);
            }
            else if(KyNgoForm.CheckFlag(newTileStyle,(int)KyNgoForm.TILE_STYLE.HP_M_CUP))
            {
                s="Hồi phục 2";
                m_itemLabel.text     = "+20%";
                m_itemSprite.spriteName = "hoi phuc";
                m_itemLabel.gameObject.SetActive(true);
            }
            else if (KyNgoForm.CheckFlag(newTileStyle,(int)KyNgoForm.TILE_STYLE.HP_H_CUP))
            {
                s="Hồi phục 3";
                m_itemLabel.text     = "+30%";
                m_itemSprite.spriteName = "hoi phuc";
                m_itemLabel.gameObject.SetActive(true);
            }


            else if(KyNgoForm.CheckFlag(newTileStyle,(int)KyNgoForm.TILE_STYLE.STEP_S_CUP))
            {
                s="Lượt đi 1";
                m_itemSprite.spriteName = "1 lan di";
                m_itemLabel.gameObject.SetActive(false);
            }
            else if(KyNgoForm.CheckFlag(newTileStyle,(int)KyNgoForm.TILE_STYLE.STEP_M_CUP))
            {
                s="Lượt đi 2";
                m_itemSprite.spriteName = "2 lan di";
                m_itemLabel.gameObject.SetActive(false);
            }

            else if(KyNgoForm.CheckFlag(newTileStyle,(int)KyNgoForm.TILE_STYLE.AMBUSH_S))
            {
                s="Mai phục 1";
                m_itemSprite.spriteName = "matquy1";
                m_itemLabel.gameObject.SetActive(false);
            }
            else if(KyNgoForm.CheckFlag(newTileStyle,(int)KyNgoForm.TILE_STYLE.AMBUSH_M))
            {
                s="Mai phục 2";
                m_itemSprite.spriteName = "matquy2";
                m_itemLabel.gameObject.SetActive(false);
            }
            else if(KyNgoForm.CheckFlag(newTileStyle,(int)KyNgoForm.TILE_STYLE.AMBUSH_H))
            {
                s="Mai phục 3";
                m_itemSprite.spriteName = "matquy3";
                m_itemLabel.gameObject.SetActive(false);
            }


            else if(KyNgoForm.CheckFlag(newTileStyle,(int)KyNgoForm.TILE_STYLE.S_GIFT))
            {
                s="Rương đồng";
                m_itemSprite.spriteName = "ruong dong";
                m_itemLabel.gameObject.SetActive(false);
            }
            else if(KyNgoForm.CheckFlag(newTileStyle,(int)KyNgoForm.TILE_STYLE.M_GIFT))
            {
                s="Rương bạc";
                m_itemSprite.spriteName = "ruong bac";
                m_itemLabel.gameObject.SetActive(false);
            }
            else if(KyNgoForm.CheckFlag(newTileStyle,(int)KyNgoForm.TILE_STYLE.H_GIFT))
            {
                s="Rương vàng";
                m_itemSprite.spriteName = "ruong vang";
                m_itemLabel.gameObject.SetActive(false);
            }
            else if(isStart)
            {
                m_styleLabel.text   = "Start";
                m_itemSprite.spriteName = "mecung_congvao";
                m_itemLabel.gameObject.SetActive(false);
                m_rotateAnim.gameObject.transform.localRotation     = Quaternion.Euler(ROPEN);
                m_rotateAnim.enabled=false;
            }
            else if (isEnd)
            {
                m_styleLabel.text   = "End";   
                m_itemSprite.spriteName = "mecung_congra";
                m_itemLabel.gameObject.SetActive(false);     
                m_rotateAnim.gameObject.transform.localRotation     = Quaternion.Euler(ROPEN);
                m_rotateAnim.enabled=false;     
            }
            else
            {
                // No item and no gate: the item panel is hidden.
                m_itemPanel.SetActive(false);
            }

            // For ordinary tiles the label takes s, the item panel is switched on when s is
            // non-empty, and the face flips from RCLOSE to ROPEN over 0.5 s.
            if(!isStart && !isEnd)
            {
                if(s!=string.Empty)
                {
                    m_itemPanel.SetActive(true);
                }
                m_styleLabel.text   = s;
                m_rotateAnim.from   = RCLOSE;
                m_rotateAnim.to     = ROPEN;
                m_rotateAnim.enabled=true;
                TweenRotation.Begin(m_rotateAnim.gameObject,0.5f, Quaternion.Euler(m_rotateAnim.to));  

            }
            // Set always turns the highlight sprite off, though m_isInSet keeps the value from the
            // last SetLight.
            m_lightSprite.SetActive(false);
        }
        else
        {            
            m_tuongTrai.SetActive(false);
            m_tuongPhai.SetActive(false);
            m_tuongTren.SetActive(false);
            m_tuongDuoi.SetActive(false);            
            m_lightSprite.SetActive(false);
            m_styleLabel.text = string.Empty;
            m_rotateAnim.gameObject.transform.localRotation     = Quaternion.Euler(RCLOSE);
            m_rotateAnim.enabled=false;     
        }
        
        // The style is stored whether or not the tile is active; GetTileStyle returns it, or 0
        // before the first Set.
        m_tileStyle = newTileStyle;

    }
    public int GetTileStyle()
    {
        return m_tileStyle;
    }
    public Vector2 GetCurrentTile()
    {
        return m_currentTile;
    }
}
