/*
 * Toggle handler that acts only when turned on and then switches BangChienForm to round
 * m_iVongDauIdx.
 */
using UnityEngine;

public class BangChienVongDauSliderItem : MonoBehaviour {

	public int m_iVongDauIdx;

	public void OnBtnClick(bool isActive)
	{
		if(!isActive) return;
		BangChienForm form = (BangChienForm)GameManager.Instance.FormDictionary[FormName.BangChienForm];
		form.ChangeToVongDau(m_iVongDauIdx);
	}


	void Start () {
	
	}
	
	void Update () {
	
	}
}
