/*
 * Forwards a round button's index to the cross-server form, which switches to that round, but only
 * when the toggle becomes active.
 */
using UnityEngine;

public class VongDauSliderItem : MonoBehaviour {
    public int m_iVongDauIdx;

    public VongDauSliderItem() {
    }

    public void OnBtnClick(bool isActive) {
        // Toggle callbacks also fire on deselect, and those are ignored.
        if ( !isActive ) 
            return;
        
        LienServerForm theLienServerForm = (LienServerForm)GameManager.Instance.FormDictionary[FormName.LienServerForm];
        theLienServerForm.ChangeToVongDau(m_iVongDauIdx);
    }
	
	void Start () {
	}
    
	void Update () {
	}
    
}
