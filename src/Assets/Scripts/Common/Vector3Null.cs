/*
 * Wraps a Vector3 with a HasValue flag; Value reads as Vector3.zero while unset, and assigning
 * Value stores the vector without setting HasValue.
 */
using UnityEngine;

public class Vector3Null
{	
	private Vector3 vector;
	
	public Vector3Null()
	{
		HasValue = false;
	}
	
	public Vector3Null( Vector3 v )
	{
		HasValue = true;
		vector = v;
	}
	
	public bool HasValue
	{
		get;
		protected set;
	}
	
	public Vector3 Value
	{
		get
		{
			if( !HasValue )
			{
				return Vector3.zero;
			}
			return vector;
		}
		set
		{
			vector = value;
		}
	}
	
	public void ClearValue()
	{
		HasValue = false;
	}
}
