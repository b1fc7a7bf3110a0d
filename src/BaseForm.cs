/*
 * Base for game screens: it holds a GameManager reference and a FormName tag, and gives virtual
 * show, hide and logout hooks that subclasses extend.
 */
using UnityEngine;

public class BaseForm : MonoBehaviour {
	
	private GameManager gm ;
	private FormName formEnum;

	public GameManager Gm
	{
		get
		{
			return this.gm;
		}
			set
		{
			this.gm = value;
		}
	}

	public FormName FormEnum
	{
		get
		{
			return this.formEnum;
		}
			set
		{
			this.formEnum = value;
		}
	}

	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public virtual void OnActive () {
		Debug.Log ("Form " + this.name.ToString() + " is active ");
		// Every screen shown resets global time to normal speed, so it runs normally even if the
		// time scale was changed earlier.
		Time.timeScale = 1;
		NGUITools.SetActive(this.gameObject, true);
	}
	
	public virtual void OnDeactive () {
		Debug.Log ("Form " + this.name.ToString() + " is deactive ");
		NGUITools.SetActive(this.gameObject, false);
	}

	public virtual void OnLogout()
	{
		Debug.Log ("Form " + this.name.ToString() + " on logout ");
		
	}
}
