/*
 * Moves a collectible pickup to the left on each physics step while the explore scene is enabled
 * and not paused. The pickup goes back to the scene's object pool once it passes x = -100 or once
 * it has been collected. Collection starts when a collider tagged "Som" enters its trigger: the
 * pickup stops, tweens to the player's som, and when the tween completes its tag picks the reward
 * (gold, leaf, healing or a new basket som) and the pool type it is returned under. A "bonus_som"
 * pickup needs SetSomLevel called first, because that stored level is the one the new basket som
 * is made with.
 */
using UnityEngine;
using DG.Tweening;

public class Cell_Bonus : MonoBehaviour
{
	public bool					isMove;
	public CircleCollider2D		coll;

	public UISprite				sprite_bonus;

	[HideInInspector]
	public double				moveSpeed;

	/// <summary>
	/// Level passed to MakeBasketSom when a "bonus_som" pickup is collected; only SetSomLevel
	/// writes it, so it stays 0 if that is never called.
	/// </summary>
	int							som_level;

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

			// Past the left edge, the tag is mapped to a pool type; any other tag is pushed as
			// NONE.
			if ( transform.localPosition.x <= min_Xpos )
			{
				ObjectPoolMrg.TYPE type		= ObjectPoolMrg.TYPE.NONE;
				if( this.gameObject.tag == "Coin" )
					type					= ObjectPoolMrg.TYPE.COIN;
				else
				if( this.gameObject.tag == "Leaf" )
					type					= ObjectPoolMrg.TYPE.LEAF;
				else
				if( this.gameObject.tag == "Heart" )
					type					= ObjectPoolMrg.TYPE.HEART;
				else
				if( this.gameObject.tag == "bonus_som" )
					type					= ObjectPoolMrg.TYPE.SOM;

				Scene_Explore.Get().poolMrg.PushObject ( this.gameObject, type );
			}
		}
	}

	public void SetSomLevel( int _level )
	{
		som_level		= _level;

		// The sprite name is the level as text, so level 3 shows sprite "3"; MakePixelPerfect
		// sizes to that sprite before the scale is forced to 0.6.
		sprite_bonus.spriteName	= _level.ToString();
		sprite_bonus.MakePixelPerfect();
		this.transform.localScale = Vector3.one * 0.6f;

	}

	void OnTriggerEnter2D ( Collider2D _coll )
	{
		if ( isMove && _coll.gameObject.tag == "Som" )
		{
			// Cleared before the tween starts, so further trigger hits and FixedUpdate movement
			// both skip this pickup while it flies to the som.
			isMove	= false;

			Tweener twn	= transform.DOLocalMove( Scene_Explore.Get().mySom.transform.localPosition, 0.15f );
			twn.OnComplete( () =>
			{
				ObjectPoolMrg.TYPE type		= ObjectPoolMrg.TYPE.NONE;
				if( this.gameObject.tag == "Coin" )
				{
					type					= ObjectPoolMrg.TYPE.COIN;
					GameManager.Get().tplayer.AddGold( 1 );
					Scene_Explore.Get().goldCount++;

					AudioController.Play( "se_gold_farming" );
				}
				else
				if( this.gameObject.tag == "Leaf" )
				{
					type					= ObjectPoolMrg.TYPE.LEAF;
					GameManager.Get().tplayer.AddLeaf( 1 );
					Scene_Explore.Get().leafCount++;

					AudioController.Play( "se_leaf" );
				}
				else
				if( this.gameObject.tag == "Heart" )
				{
					AudioController.Play( "se_heart" );

					// The heal is a fraction of GetSomHP: if that returns 100, the som gains 14,
					// or 28 while double HP is on.
					float hp			= Scene_Explore.Get().isDoubleHP ? Scene_Explore.Get().mySom.GetSomHP() * 0.28f : 
						Scene_Explore.Get().mySom.GetSomHP() * 0.14f;
					Scene_Explore.Get().mySom.AddHP( hp );

					type					= ObjectPoolMrg.TYPE.HEART;
				}
				else
				if( this.gameObject.tag == "bonus_som" )
				{
					AudioController.Play( "se_som_farming" );
					type					= ObjectPoolMrg.TYPE.SOM;

					OneBasketSom one	= new OneBasketSom();
					one.MakeBasketSom( som_level, OneBasketSom.STATE.WORKING, true );
					GameManager.Get().tplayer.BasketSom.Add( one );
				}
				
				Scene_Explore.Get().poolMrg.PushObject ( this.gameObject, type );
			} );
		}
	}
}
