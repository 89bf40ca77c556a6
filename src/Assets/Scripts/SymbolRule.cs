/*
 * Serializable per-symbol settings; mInstance is excluded from serialization and holds a
 * RandomSymbol reference at runtime.
 */
using UnityEngine;

[System.Serializable]
public class SymbolRule
{
	public Vector2 mVisualOffset;
	public int mMinStep = 1;
	public int mMaxStep = 3;
	public bool mEasy = true;

	[System.NonSerialized]
	public RandomSymbol mInstance;
}
