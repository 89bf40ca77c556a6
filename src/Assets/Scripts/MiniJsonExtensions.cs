using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Wrappers over MiniJSON so collections and JSON strings can be converted with extension-method
/// syntax.
/// </summary>
public static class MiniJsonExtensions
{
	// > dictionary to json
	public static string toJson( this Hashtable obj )
	{
		return MiniJSON.jsonEncode( obj );
	}

	// > list to json
	public static string toJson( this ArrayList obj )
	{
		return MiniJSON.jsonEncode( obj );
	}
		
	// > dictionary to json
	public static string toJson( this Dictionary<string, string> obj )
	{
		return MiniJSON.jsonEncode( obj );
	}
		
	// > json to list
	public static ArrayList arrayListFromJson( this string json )
	{
		// Returns null when the top-level JSON value is not an array; the as cast never throws.
		return MiniJSON.jsonDecode( json ) as ArrayList;
	}
		
	// > json to dictionary
	public static Hashtable hashtableFromJson( this string json )
	{
		// Likewise returns null when the top level is not an object.
		return MiniJSON.jsonDecode( json ) as Hashtable;
	}

}
