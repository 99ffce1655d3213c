/*
 * Scrolls a brick left while the explore scene runs unpaused. Once it passes x = -100, it asks the
 * scene to generate the next step of bricks and then returns itself to the BRICK pool.
 */
using UnityEngine;

public class Cell_Brick : MonoBehaviour
{
	public bool					isMove;

	[HideInInspector]
	public double				moveSpeed;
	[HideInInspector]
	public int					damage			= 0;

	float						min_Xpos		= -100;

	// Use this for initialization
	void Start ()
	{
	}
	
	void FixedUpdate ()
	{
		if ( Scene_Explore.Get().isPauseGame == true )
			return;

		if ( isMove == true && Scene_Explore.Get ().enabled == true )
		{
			transform.Translate ( Vector3.left * (float)moveSpeed * Time.deltaTime );

			if ( transform.localPosition.x <= min_Xpos )
			{
				Scene_Explore.Get().GenerateStepBricks();
				Scene_Explore.Get().poolMrg.PushObject ( this.gameObject, ObjectPoolMrg.TYPE.BRICK );
			}
		}
	}
}
