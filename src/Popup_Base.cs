/*
 * Base behaviour for popups. On creation the popup slides down from y=900 to the origin and
 * registers with GameManager as an event listener. Hide slides it back up and destroys it when the
 * tween ends, and OnDestroy unregisters it and removes it from GameManager's popup list. OnOK and
 * OnCancel hide the popup, then pass 1 or 0 to the close callback.
 */
using UnityEngine;

public class Popup_Base : MonoBehaviour, EventListener
{
	public delegate void Callback(int result);
	protected Callback CallbackClose;

	public virtual void Awake()
	{
        TweenPosition temp = TweenPosition.Begin(gameObject, 0.5f, Vector3.zero);
        temp.from = new Vector3(0, 900, 0);
        temp.to = Vector3.zero;

        GameManager.Get().AddListener(this);
	}

	public virtual void OnDestroy()
	{
		GameManager.Get().RemoveListener(this);
		GameManager.Get().HandlePopupHided(this);
	}

	public virtual void Hide()
    {
        TweenPosition temp = TweenPosition.Begin(gameObject, 0.5f, new Vector3(0, 900, 0));
        temp.from = Vector3.zero;
        temp.to = new Vector3(0, 900, 0);
        // NGUI resolves "OnHideFinished" by name, so that method must keep its name and stay
        // public.
        temp.onFinished.Add(new EventDelegate(this, "OnHideFinished"));
    }

	public virtual void OnOK()
	{
        AudioController.Play("se_base_btn");
        this.Hide();

        // The callback runs right after the hide tween starts, while the popup still exists.
        if (CallbackClose != null) {
            CallbackClose(1);
        }
	}

	public virtual void Insert_callback(Callback _callback)
	{
		CallbackClose = _callback;
	}

	public virtual void OnCancel()
	{
		this.Hide();
        AudioController.Play("se_base_btn");
        if (CallbackClose != null)
		{
			CallbackClose(0);
		}
	}

	public void OnHideFinished()
	{
		Destroy(gameObject);
	}

	public virtual void HandleEvent(GameEvent e)
	{
		
	}
}
