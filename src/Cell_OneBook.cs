/*
 * Cell that opens its parent's detail view for char_value when positive; zero or below plays the
 * error sound instead.
 */
using UnityEngine;

public class Cell_OneBook : MonoBehaviour 
{
	public Popup_Book parent;
	public UISprite sprite_som;
	public GameObject obj_locked;

	[HideInInspector]
	public int char_value;

	public void ShowDetail()
	{
		if (char_value > 0) 
		{
			AudioController.Play ("se_base_btn");
			parent.ShowDetailSom(char_value);
		}
		else
		{
			AudioController.Play ("se_btn_error");
		}
	}
}
