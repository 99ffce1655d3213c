using UnityEngine;

public class Popup_Confirm : Popup_Base {

	public UILabel label_text;
	public UILabel label_yes;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
