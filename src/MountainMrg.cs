/*
 * Keeps one pool of mountain objects per size and lends them out to the scrolling background.
 * PopObject takes the first object in the requested pool, marks it moving and stamps its type, or
 * returns null if that pool is empty; any type other than BIG or MIDDLE draws from the SMALL pool.
 * PushObject parents the object under this manager, resets its position and appends it to the
 * matching list, so objects are reused first in, first out.
 */
using UnityEngine;
using System.Collections.Generic;

public class MountainMrg : MonoBehaviour
{
	public enum TYPE
	{
		NONE,

		BIG,
		MIDDLE,
		SMALL
	}

	public GameObject					bottom_setA_0;
	public GameObject					bottom_setA_1;
	public GameObject					bottom_setB_0;
	public GameObject					bottom_setB_1;

	public List<GameObject>				pool_big		= new List<GameObject>();
	public List<GameObject>				pool_middle		= new List<GameObject>();
	public List<GameObject>				pool_small		= new List<GameObject>();

	// Use this for initialization
	void Start ()
	{
		this.transform.localPosition	= new Vector3( 654f, 0f, 0f );
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public GameObject PopObject( TYPE _type )
	{
		GameObject obj	= null;
		
		if( _type == TYPE.BIG )
		{
			if( pool_big.Count == 0 )
				return null;
			
			obj	= pool_big[0];
		
			obj.GetComponent<Cell_Mountain>().isMove	= true;
			obj.GetComponent<Cell_Mountain>().type		= TYPE.BIG;

			pool_big.RemoveAt( 0 );
		}
		else
		if( _type == TYPE.MIDDLE )
		{
			if( pool_middle.Count == 0 )
				return null;
			
			obj	= pool_middle[0];
		
			obj.GetComponent<Cell_Mountain>().isMove	= true;
			obj.GetComponent<Cell_Mountain>().type		= TYPE.MIDDLE;

			pool_middle.RemoveAt( 0 );
		}
		else
		{
			if( pool_small.Count == 0 )
				return null;
			
			obj	= pool_small[0];
		
			obj.GetComponent<Cell_Mountain>().isMove	= true;
			obj.GetComponent<Cell_Mountain>().type		= TYPE.SMALL;

			pool_small.RemoveAt( 0 );
		}

		return obj;
	}

	public void PushObject( GameObject _obj, TYPE _type )
	{
		_obj.transform.parent		= this.transform;
		
		// The object's local y is set to the manager's own local y. A NONE type is reparented and
		// repositioned, but it is neither stopped nor added to any list.
		_obj.transform.localPosition = new Vector3( 0f, this.transform.localPosition.y, 0f );

		if( _type == TYPE.BIG )
		{
			_obj.GetComponent<Cell_Mountain>().isMove = false;
		}
		else if( _type == TYPE.MIDDLE )
		{
			_obj.GetComponent<Cell_Mountain>().isMove = false;
		}
		else if( _type == TYPE.SMALL )
		{
			_obj.GetComponent<Cell_Mountain>().isMove = false;
		}
		
		if( _type == TYPE.BIG )
		{
			pool_big.Add( _obj );
		}
		else
		if( _type == TYPE.MIDDLE )
		{
			pool_middle.Add( _obj );
		}
		else
		if( _type == TYPE.SMALL )
		{
			pool_small.Add( _obj );
		}
	}
}
