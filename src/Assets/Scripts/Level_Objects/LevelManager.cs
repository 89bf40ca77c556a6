using UnityEngine;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour {
	//! The intro sequence where hero crash lands
	public GameObject mStartSequence;
	
	//! Bonus sequence for giant eagle
	public GameObject mBonusSequence;

	//! Used to map the int level to the prefab
	private Dictionary< int, List< LevelSequence > > mLevelSequenceDict = new Dictionary< int, List< LevelSequence > >();

	//! List of available sequence prefabs. These must contain a LevelSequence
	// component.
	public GameObject[] mLevelSequenceList;

	/// <summary>
	/// Gets the level manager instance.
	/// </summary>
	/// <value>The instance.</value>
	static public LevelManager instance { get; private set;}

	//! The last sequence used to prevent two same sequences to be place in a row.
	private int mLastSequenceLevel = -1;
	private int mLastSequenceIndex = -1;

	void Awake()
	{	
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;

		// Prefabs without a LevelSequence are skipped; several sequences may share one level.
		foreach (GameObject prefab in mLevelSequenceList)
		{
			LevelSequence scriptSeq = prefab.GetComponent< LevelSequence >();
			if (scriptSeq == null)
			{
				continue;
			}
			
			List< LevelSequence > set;
			if (!mLevelSequenceDict.TryGetValue(scriptSeq.mLevel, out set))
			{
				set = new List<LevelSequence>();
				mLevelSequenceDict.Add(scriptSeq.mLevel, set);
			}
			
			set.Add(scriptSeq);
		}
	}

	public LevelSequence getRandomSequence(int level)
	{
		List< LevelSequence > set;
		if (!mLevelSequenceDict.TryGetValue(level, out set) )
		{
			// Returns null when no sequence was registered for this level.
			Debug.LogError("Sequence for level " + level + " empty!");
			return null;
		}

		int index = 0;
		// Repeats are avoided only for a second request of the same level with at least two
		// choices; with one choice the loop below could never end.
		if (mLastSequenceLevel != level ||
			set.Count < 2)
		{
			index = Random.Range(0, set.Count);

		} else {

			do{
				index = Random.Range(0, set.Count);
			} while (index == mLastSequenceIndex);

		}

		mLastSequenceLevel = level;
		mLastSequenceIndex = index;

		return set[index];
	}

}
