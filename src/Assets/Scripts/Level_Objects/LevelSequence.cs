using UnityEngine;
using System.Collections.Generic;

public class LevelSequence : MonoBehaviour
{
    /// <summary>
    /// Container class to store spawn parameters and object.
    /// </summary>
    [System.Serializable]
    public class PrefabSpawn
    {
        public Vector3 mPosition;
        public Vector3 mScale;
        public Quaternion mRotation;
        public Object mPrefab;
    }

    /// <summary>
    /// The user-defined level that will match the value in level manager
    /// </summary>
    public int mLevel;

    /// <summary>
    /// List containing the prefab spawn info
    /// </summary>
    public List< PrefabSpawn > mPrefabList = new List< PrefabSpawn > ();

    //! Number of units from the beginning where the next sequence will be attached
    public Vector2 mStartAnchor = new Vector2(-1, 0);

    //! Number of units from the end where the next sequence will be attached
    public Vector2 mEndAnchor = new Vector2(1, 0);
    
    /// <summary>
    /// Spawns the sequence given an anchor point.
    /// </summary>
    /// <returns>Next anchor point.</returns>
    /// <param name="parent">Parent root transform to attach spawned sequence.</param>
    /// <param name="startAnchor">Start anchor.</param>
	public Vector2 spawnSequence(Vector2 startAnchor, Transform parent)
    {
        for (int i = 0, numPrefab = mPrefabList.Count; i < numPrefab; ++i)
        {
            PrefabSpawn prefabInfo = mPrefabList[i];
    
            // adjust position given anchor
            Vector3 position = (Vector3)startAnchor + (prefabInfo.mPosition - (Vector3)mStartAnchor);

            // spawn object and set transform
            GameObject obj = ObjectPool.instance.GetObjectForType((GameObject)prefabInfo.mPrefab, parent, false, false);
    		Transform objT = obj.transform;
            objT.localPosition = position;
            objT.localRotation = prefabInfo.mRotation;
            objT.localScale = prefabInfo.mScale;
            // Activated only after position, rotation and scale are set.
            obj.SetActive(true);
        }

        // return next anchor point
        return startAnchor + (mEndAnchor - mStartAnchor);
    }
}
