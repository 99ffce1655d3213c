/*
 * Moves an obstacle tagged "madbird" or "paperair" to the left while the explore scene runs
 * unpaused. It returns to the object pool as BIRD or PLANE once it passes x = -200, or as soon as
 * a "Som"-tagged collider touches it. Because OnEnable clears the sound flag each time the pooled
 * object is reactivated, the appearance sound plays once per use.
 */
using UnityEngine;

public class Enemy_Object : MonoBehaviour
{
	public	bool				isMove;
	public CircleCollider2D		coll;

	[HideInInspector]
	public double				moveSpeed;
	[HideInInspector]
	public int					damage			= 0;

	bool						didPlaySound	= false;

	float						min_Xpos		= -200;

	// Use this for initialization
	void Start ()
	{
	}

	void OnEnable ()
	{
		didPlaySound	= false;
	}
	
	void FixedUpdate ()
	{
		if ( Scene_Explore.Get().isPauseGame == true )
			return;

		if ( isMove == true && Scene_Explore.Get ().enabled == true )
		{
			// The sound plays on the first step where the object is left of x = 560; only the
			// "madbird" tag has a sound.
			if ( transform.localPosition.x < 560f && didPlaySound == false )
			{
				didPlaySound	= true;
				if( this.gameObject.tag == "madbird" )
					AudioController.Play( "se_crow_appear" );
			}

			transform.Translate ( Vector3.left * (float)moveSpeed * Time.deltaTime );

			if ( transform.localPosition.x <= min_Xpos )
			{
				ObjectPoolMrg.TYPE type		= ObjectPoolMrg.TYPE.NONE;
				if( this.gameObject.tag == "madbird" )
					type					= ObjectPoolMrg.TYPE.BIRD;
				else
				if( this.gameObject.tag == "paperair" )
					type					= ObjectPoolMrg.TYPE.PLANE;
					
				Scene_Explore.Get().poolMrg.PushObject ( this.gameObject, type );
			}
		}
		else
		{
			// A stopped object that is already left of -200 is still returned to the pool.
			if( transform.localPosition.x <= min_Xpos )
			{
				ObjectPoolMrg.TYPE type		= ObjectPoolMrg.TYPE.NONE;
				if( this.gameObject.tag == "madbird" )
					type					= ObjectPoolMrg.TYPE.BIRD;
				else
				if( this.gameObject.tag == "paperair" )
					type					= ObjectPoolMrg.TYPE.PLANE;
					
				Scene_Explore.Get().poolMrg.PushObject ( this.gameObject, type );
			}
		}
	}

	void OnTriggerEnter2D ( Collider2D _coll )
	{
		if ( isMove && _coll.gameObject.tag == "Som" )
		{
			isMove	= false;

			ObjectPoolMrg.TYPE type		= ObjectPoolMrg.TYPE.NONE;
			if( this.gameObject.tag == "madbird" )
				type					= ObjectPoolMrg.TYPE.BIRD;
			else
			if( this.gameObject.tag == "paperair" )
				type					= ObjectPoolMrg.TYPE.PLANE;
				
			Scene_Explore.Get().poolMrg.PushObject ( this.gameObject, type );
		}
	}
}
