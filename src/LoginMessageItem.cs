/*
 * Component for one login message row; Start and Update do nothing.
 */
using UnityEngine;

public class LoginMessageItem : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
