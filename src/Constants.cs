/*
 * Groups compile-time constants into nested classes, so they are read as
 * Constants.GameInfo.MAX_SOM_TREE and so on. PrefKey holds stored-data key strings, GameInfo holds
 * numeric gameplay values, and ShopKey holds shop item keys. Options is empty. Every value is
 * const, so it is fixed when the code is compiled.
 */
using UnityEngine;

public class Constants {

	public class Options {
	}
	
	public class PrefKey
	{
		/// <summary>
		/// Each PrefKey value is spelled the same as its constant name; ShopKey values drop the
		/// underscores instead.
		/// </summary>
		public const string   USER_DATA 			= "USER_DATA";
		public const string   SOM_DATA 				= "SOM_DATA";
		// global player
		public const string   PAUSE_TIME			= "PAUSE_TIME";

	}

	public class GameInfo
	{
		public const float 	NORMAL_CREAT_SOM_TIME 	= 2.0f;
		public const int 	MAX_BASKET_CAPACITY 	= 10;
		public const int 	MAX_SOM_TREE 			= 13;
		public const int 	BRICK_ATTACK 			= 20;
		public const int 	BOTTOM_ATTACK 			= 100;
		public const float 	WAIT_TIME_FOR_START		= 5.5f;
	}

	public class ShopKey
	{
		public const string MAKE_SOM			= "MAKESOM";
		public const string AUTO_MERGE			= "AUTOMERGE";
		public const string TREE_LEVEL			= "TREELEVEL";
		public const string BASKET_CAP			= "BASKETCAP";
		public const string POOP_SPEED			= "POOPSPEED";
		public const string POOP_OFF_TIME		= "POOPOFFTIME";
		public const string HEART_PROBABILITY	= "HEARTPROBABILITY";
		public const string LEAF_PROBABILITY	= "LEAFPROBABILITY";
		public const string REDUCE_BLOCK_DAMAGE	= "REDUCEBLOCKDAMAGE";
		public const string REDUCE_PLANE_DAMAGE	= "REDUCEPLANEDAMAGE";
		public const string REDUCE_BIRD_DAMAGE	= "REDUCEBIRDDAMAGE";
		public const string PLUS_HEART			= "PLUSHEART";
	}
}
