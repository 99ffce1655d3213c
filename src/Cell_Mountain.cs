/*
 * Scrolls a background mountain while the explore scene runs unpaused. SMALL mountains loop by
 * jumping back to x = -109 after passing -1850, while every other type returns to MountainMrg's
 * pool after passing -1200.
 */
using UnityEngine;

public class Cell_Mountain : MonoBehaviour
{
	public	bool					isMove;
	public	MountainMrg.TYPE		type;

	[HideInInspector]
	public double					moveSpeed;

	float							min_Xpos	= -1200;
	float							min_Xsmallpos = -1850;

	// Use this for initialization
	void Start ()
	{
		if( type != MountainMrg.TYPE.SMALL )
			transform.localPosition	= new Vector3( 0f, transform.localPosition.y, 0f );
	}
	
	void FixedUpdate ()
	{
		if ( Scene_Explore.Get().isPauseGame == true )
			return;

		if ( isMove == true && Scene_Explore.Get ().enabled == true )
		{
			// A zero y component of the local rotation moves the mountain left and any other value
			// moves it right; Abs makes the direction independent of the sign of moveSpeed.
			if( transform.localRotation.y == 0 )
				transform.Translate ( Vector3.left * Mathf.Abs( (float)moveSpeed ) * Time.deltaTime );
			else
				transform.Translate ( Vector3.right * Mathf.Abs( (float)moveSpeed ) * Time.deltaTime );

			if( type == MountainMrg.TYPE.SMALL )
			{
				if( transform.localPosition.x <= min_Xsmallpos )
				{
					transform.localPosition = new Vector3( -109f, transform.localPosition.y, 0f );
				}
			}
			else
			if ( transform.localPosition.x <= min_Xpos )
			{
				Scene_Explore.Get().mountainMrg.PushObject ( this.gameObject, type );
			}
		}
	}
}
