/*
 * Extension helpers for transform hierarchies. CopyState mirrors local transforms, active flags,
 * or both from a second hierarchy onto the descendants of this one. GetAllChilds collects
 * components of one type from an object and all of its descendants, in depth-first order.
 */
using UnityEngine;
using System.Collections.Generic;

public static class PrefabHelper {

	public enum CopyMode
	{
		TRANSFORM	= 1,
		ACTIVE		= 2
	}
	
	/// <summary>
	/// mode is a bit set of CopyMode values, so 3 copies both. Children are paired by index, and
	/// the roots themselves are left unchanged. Where child counts differ at some level, that
	/// subtree is skipped, and levels already copied keep their changes.
	/// </summary>
	public static void CopyState( this Transform trans, Transform otherTrans, uint mode=(uint)CopyMode.TRANSFORM )
	{
		int count = trans.childCount;
		int otherCount = otherTrans.childCount;
		if(count != otherCount) return;
		for( int i=0; i<count; ++i )
		{
			Transform child = trans.GetChild(i);
			Transform otherChild = otherTrans.GetChild(i);
			
			if((mode & (uint)CopyMode.TRANSFORM) != 0)
			{
				child.localPosition = otherChild.localPosition;
				child.localRotation = otherChild.localRotation;
				child.localScale	= otherChild.localScale;
			}
			
			if((mode & (uint)CopyMode.ACTIVE) != 0)
			{
				child.gameObject.SetActive( otherChild.gameObject.activeSelf );
			}
			
			CopyState( child, otherChild, mode );
		}
	}
	
	private static void ProcessChild<T>( Transform aObj, ref List<T> aList ) where T : Component
	{
		T component = aObj.GetComponent<T>();
		if( component != null )
			aList.Add( component );
		
		// The object's own component is added first, then its children's depth-first. Inactive
		// children are included.
		foreach( Transform child in aObj )
		{
			ProcessChild<T>( child, ref aList );
		}
	}
	
	public static T[] GetAllChilds<T>( this Transform aObj ) where T : Component
	{
		List<T> result = new List<T>();
		ProcessChild<T>( aObj, ref result );
		return result.ToArray();
	}
	
	public static T[] GetAllChilds<T>( this GameObject aObj ) where T : Component
	{
		List<T> result = new List<T>();
		ProcessChild<T>( aObj.transform, ref result );
		return result.ToArray();
	}
}
