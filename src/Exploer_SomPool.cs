/*
 * Returns a preset explore som by 1-based index into a 32-slot array.
 */
using UnityEngine;

public class Exploer_SomPool : MonoBehaviour
{
	public OneSomExploer[]	somPool			= new OneSomExploer[32];

	public GameObject GetReadySom( int _index )
	{
		return somPool[_index-1].gameObject;
	}
}
