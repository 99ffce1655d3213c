/*
 * Shows a box whose close button appears 3.5 seconds after Start; closing plays the click sound,
 * runs any stored callback and deactivates the box.
 */
using UnityEngine;

public class Box_Wooden : MonoBehaviour 
{
    public delegate void Callback();
    protected Callback callback;

	public Animator ani;
	public UISprite sprite_som1;
	public UISprite sprite_som2;
	public UISprite sprite_som3;
	public UISprite sprite_som4;
	public UISprite sprite_som5;
	public GameObject obj_button;
	
	// Use this for initialization
	void Start () 
	{
		CoroutineManager.PerformWithDelay (delegate 
		{
			obj_button.SetActive(true);
		}, 3.5f);

		// Unlike the button, the 5 som are added at once in Start, not after the delay.
		if(Application.loadedLevelName.Equals("Scene_Tree"))
		{
			Scene_Tree.Get().current_som += 5;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void CloseBox()
	{
		AudioController.Play ("se_base_btn");
        if (callback != null) callback();
		Utility.SetActive (this, false);
	}

    public virtual void Insert_callback(Callback _callback) {
        callback = _callback;
    }
}
