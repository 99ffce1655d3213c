/*
 * Runs a yes/no popup that hides itself and then reports the choice to the callback set through
 * Insert_callback: 1 for OK and 0 for cancel. Without a callback it just closes.
 */
using UnityEngine;

public class Popup_YESNO : Popup_Base
{
	public delegate void Callback(int result);

	protected Callback callback;

	public UILabel label_text;
	[HideInInspector]
	public ulong price;
	[HideInInspector]
	public bool isSellingItem;
	[HideInInspector]
	public bool isGold;



	public void Awake()
	{
		base.Awake();
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}

	public override void OnOK()
	{
		AudioController.Play("se_base_btn");

		Hide();

		if (callback != null)
		{
			callback(1);
		}
	}

	public void Insert_callback(Callback _callback)
	{
		// A later call replaces the earlier callback.
		callback = _callback;
	}

	public override void OnCancel()
	{
		Hide();
		AudioController.Play("se_base_btn");

		if (callback != null)
		{
			callback(0);
		}
	}

	public void OnHideFinished()
	{
		Destroy(gameObject);
	}
}
