/*
 * Any non-negative status code counts as success, and SUCCESS is zero.
 */
using UnityEngine;

public class StatusCode 
{
	public const int SUCCESS = 0; //성공
	
	
	public static bool isSuccess(int x)
	{
		return x >= 0;
	}
}
