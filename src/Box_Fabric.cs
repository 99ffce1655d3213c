/*
 * Shows a box whose close button appears three seconds after Start, when a Scene_Tree scene also
 * gains 3 som; closing runs any stored callback, then the click sound, then deactivates the box.
 */
using UnityEngine;

public class Box_Fabric : MonoBehaviour 
{
    public delegate void Callback();
    protected Callback callback;

	public Animator ani;
	public UISprite sprite_som1;
	public UISprite sprite_som2;
	public UISprite sprite_som3;
	public GameObject obj_button;

	// Use this for initialization
	void Start () 
	{
		CoroutineManager.PerformWithDelay (delegate 
		{
			obj_button.SetActive(true);

			if(Application.loadedLevelName.Equals("Scene_Tree"))
			{
				Scene_Tree.Get().current_som += 3;
			}
		}, 3.0f);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public void CloseBox()
	{
        if (callback != null) callback();
		AudioController.Play ("se_base_btn");
		Utility.SetActive (this, false);
	}

    /// <summary>
    /// Replaces any earlier callback; only one is held at a time.
    /// </summary>
    public virtual void Insert_callback(Callback _callback) {
        callback = _callback;
    }
}
