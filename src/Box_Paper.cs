using UnityEngine;

public class Box_Paper : MonoBehaviour 
{	
	public Animator ani;
	public UISprite sprite_som;
	public GameObject obj_button;
	public UILabel label_gold;
	
	// Use this for initialization
	void Start () 
	{
		// The close button appears 3.5 seconds after Start. This box adds nothing to current_som.
		CoroutineManager.PerformWithDelay (delegate 
		{
			obj_button.SetActive(true);
		}, 3.5f);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void CloseBox()
	{
		AudioController.Play ("se_base_btn");
		Utility.SetActive (this, false);
	}
}
