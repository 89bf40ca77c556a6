/*
 * Keeps the live RandomSymbol instances, sorted lazily so the leftmost comes first, and routes
 * player sequences to them. Adding a symbol marks the list for sorting in LateUpdate. Removal
 * drops the symbol from the list at once, but its object goes back to the pool only in LateUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

public class SymbolManager : MonoBehaviour
{
	public int mLayer;
	public GameObject mRandomSymbolPrefab;

	List<RandomSymbol> mRandomSymbols = new List<RandomSymbol>();
	List<RandomSymbol> mPendingRemoval = new List<RandomSymbol>();
	bool mNeedSorting;

	public static SymbolManager instance { get; private set; }

	void Awake()
	{
		// A second manager destroys its own GameObject and leaves the first one as instance.
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}

		instance = this;
	}

	void LateUpdate()
	{
		if (mNeedSorting)
		{
			// The list is sorted only after an add, so getNextSymbol can see unsorted order during
			// the frame of that add.
			mRandomSymbols.Sort();
			mNeedSorting = false;
		}

		foreach (RandomSymbol symbol in mPendingRemoval)
		{
			ObjectPool.instance.PoolObject(symbol.gameObject);
		}
		mPendingRemoval.Clear();
	}

	public RandomSymbol addSymbol(Transform parent)
	{
		GameObject obj = ObjectPool.instance.GetObjectForType(mRandomSymbolPrefab, parent);
		RandomSymbol symbol = obj.GetComponent<RandomSymbol>();
		mRandomSymbols.Add(symbol);
		mNeedSorting = true;
		return symbol;
	}

	public void removeSymbol(RandomSymbol symbol)
	{
		int n = mRandomSymbols.Count;
		for (int i = 0; i < n; ++i)
		{
			if (mRandomSymbols[i] == symbol)
			{
				mRandomSymbols.RemoveAt(i);
				mPendingRemoval.Add(symbol);
				break;
			}
		}
	}

	public RandomSymbol getNextSymbol()
	{
		if (mRandomSymbols.Count == 0)
			return null;
		return mRandomSymbols[0];
	}

	public bool matchSymbol(List<Point> sequence)
	{
		int n = mRandomSymbols.Count;
		// Stops at the first match, so one sequence completes at most one symbol.
		for (int i = 0; i < n; ++i)
		{
			RandomSymbol rs = mRandomSymbols[i];
			if (rs.matchPattern(sequence))
				return true;
		}
		return false;
	}

	public bool forceMatchNextSymbol()
	{
		int n = mRandomSymbols.Count;
		if (n == 0)
			return false;

		mRandomSymbols[0].forceMatchPattern();
		return true;
	}
}
