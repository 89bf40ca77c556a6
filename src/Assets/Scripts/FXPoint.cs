/*
 * Pairs an effect prefab with a 2D offset, serializable for inspector editing.
 */
using UnityEngine;

[System.Serializable]
public class FXPoint
{
	public GameObject mFXPrefab;
	public Vector2 mVisualOffset;
}
