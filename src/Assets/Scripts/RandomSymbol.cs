/*
 * Generates a random stroke pattern over a 3x3 dot grid, draws it with pooled line sprites, and
 * reports when a player's point sequence equals it. Awake builds the nine dots once. generate or
 * generateEasy then clears the previous pattern and builds a new one through addSequence, which
 * records points, flags used dots and lays lines. Grid points use x and y in 0..2 with index
 * y*3+x, and mUsedDot, mDots and the shuffled index lists all share that index. matchPattern
 * compares against the stored sequence and fires mEvtSymbolMatched on success.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomSymbol : MonoBehaviour, System.IComparable<RandomSymbol>
{
	public float mPadding = 45f;
	public float mGridSize = 80f;
	public tk2dSlicedSprite mBox;
	public tk2dSprite mDot;
	public GameObject mLine;
	public Color mStartColor;
	public Color mEndColor;

	Color mDefaultColor;

	public System.Action<RandomSymbol> mEvtSymbolMatched;

	Transform mTransform;
	float mPixelToMeter;

	List<tk2dSprite> mSavedLines = new List<tk2dSprite>();

	/// <summary>
	/// Awake adds dots row by row starting from y = -1, so entry (y+1)*3+(x+1) sits at grid offset
	/// (x, y) and matches Point indices; the centre entry 4 is mDot itself.
	/// </summary>
	List<tk2dSprite> mDots = new List<tk2dSprite>();
	bool[] mUsedDot = new bool[9];
	List<Point> mSequence = new List<Point>();

	public Transform _Transform { get { return mTransform; }}
	public List<Point> _Sequence { get { return mSequence; }}

	/// <summary>
	/// Sorting a list of symbols with this comparison puts the one with the smallest world x first.
	/// </summary>
	public int CompareTo(RandomSymbol other)
	{
		return _Transform.position.x.CompareTo(other._Transform.position.x);
	}

	void Awake()
	{
		// With the defaults this is 80*3 + 45*2 = 330 pixels per side.
		float boxSize = mGridSize * 3f + mPadding * 2f;
		Vector2 boxDimension = new Vector2(boxSize, boxSize);
		mBox.dimensions = boxDimension;
		// Converts sprite-collection pixels to world units; dot offsets and line positions are
		// both worked out in pixels and scaled by this factor.
		mPixelToMeter = 1f / (mBox.Collection.halfTargetHeight * 2f);
		float dotOffset = mGridSize * mPixelToMeter;

		mDefaultColor = mDot.color;

		Transform boxTransform = mBox.transform;
		for (int y = -1; y < 2; y++)
		{
			for (int x = -1; x < 2; x++)
			{
				if (y == 0 && x == 0)
				{
					mDots.Add(mDot);
					continue;
				}

				tk2dSprite dot = (tk2dSprite) Instantiate(mDot);
				dot.transform.parent = boxTransform;
				dot.transform.localPosition = new Vector3(x * dotOffset, y * dotOffset);
				dot.transform.localScale = Vector3.one;
				mDots.Add(dot);
			}
		}

		mTransform = transform;
		mTransform.localPosition = new Vector3(0f, boxSize * 0.5f);
	}

	void flagUsedDot(Point point)
	{
		mUsedDot[point.y * 3 + point.x] = true;
	}
	
	void resetUsedDot()
	{
		for (int i = 0; i < 9; ++i)
		{
			mUsedDot[i] = false;
			mDots[i].color = mDefaultColor;
		}
	}

	void addSequence(Point point)
	{
		if (mSequence.Count > 0)
		{
			Point prev = mSequence[mSequence.Count - 1];
			// A jump of two along one column, one row or a full diagonal passes over the middle
			// dot of that line, so that dot is inserted first. For example, (0,0) to (2,2) inserts
			// (1,1), while a knight-style jump such as (0,0) to (2,1) inserts nothing.
			if (prev.x == point.x && Mathf.Abs(prev.y - point.y) == 2)
			{
				Point mid = new Point(point.x, 1);
				mSequence.Add(mid);
				flagUsedDot(mid);
			}
			else if (prev.y == point.y && Mathf.Abs(prev.x - point.x) == 2)
			{
				Point mid = new Point(1, point.y);
				mSequence.Add(mid);
				flagUsedDot(mid);
			}
			else if (Mathf.Abs(prev.x - point.x) == 2 && Mathf.Abs(prev.y - point.y) == 2)
			{
				Point mid = new Point(1, 1);
				mSequence.Add(mid);
				flagUsedDot(mid);
			}

			// Endpoints are in pixels relative to the grid centre, so point (2,0) gives (80, -80)
			// with the default grid size. A single line spans the whole jump, including any
			// inserted middle dot.
			Vector2 lineSrc = new Vector2((prev.x - 1) * mGridSize, (prev.y - 1) * mGridSize);
			Vector2 lineDst = new Vector2((point.x - 1) * mGridSize, (point.y - 1) * mGridSize);
			GameObject line = ObjectPool.instance.GetObjectForType(mLine, null);
			tk2dSprite lineSprite = line.GetComponent<tk2dSprite>();
			updateLine(lineSprite, lineSrc, lineDst);
			mSavedLines.Add(lineSprite);
		}
		else
		{
			// Mark first dot
			mDots[point.y * 3 + point.x].color = mStartColor;
		}

		mSequence.Add(point);
		flagUsedDot(point);
	}

	void updateLine(tk2dSprite line, Vector2 startPos, Vector2 currPos)
	{
		Transform lineTransform = line.transform;
		lineTransform.parent = mTransform;
		lineTransform.localPosition = startPos * mPixelToMeter;
		lineTransform.localScale = Vector3.one;

		// Calculate direction
		Vector2 delta = currPos - startPos;
		// The x scale becomes the pixel distance between the two dots: 80 for neighbours, about
		// 113 for a diagonal step and 160 for a two-cell jump.
		Vector2 lineScale = line.scale;
		lineScale.x = delta.magnitude;
		line.scale = lineScale;
		// The atan2 angle of the delta turns the line so it points from the start dot to the end
		// dot.
		float rotation = Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg;
		lineTransform.localRotation = Quaternion.AngleAxis(rotation, Vector3.forward);
	}

	/// <summary>
	/// Returns true for knight-move pairs, one step on one axis and two on the other, such as 0
	/// (0,0) to 5 (2,1); the centre dot 4 has no such pairs.
	/// </summary>
	static bool isHardMove(int src, int dst)
	{
		if (src == 0) return dst == 5 || dst == 7;
		if (src == 1) return dst == 6 || dst == 8;
		if (src == 2) return dst == 3 || dst == 7;
		if (src == 3) return dst == 2 || dst == 8;
		if (src == 5) return dst == 0 || dst == 6;
		if (src == 6) return dst == 1 || dst == 5;
		if (src == 7) return dst == 0 || dst == 2;
		if (src == 8) return dst == 1 || dst == 3;
		return false;
	}

	/// <summary>
	/// Builds a path that avoids knight-move hops where it can. numPoints counts moves, not dots:
	/// Random.Range's int overload excludes its upper bound, so the defaults give 1 to 5 moves, and
	/// inserted middle dots can make mSequence longer than numPoints + 1.
	/// </summary>
	public void generateEasy(int minStep = 1, int maxStep = 5)
	{
		// Returns the previous pattern's lines to the pool before building the new one; without
		// this the old lines would stay drawn.
		foreach (tk2dSprite lineSprite in mSavedLines)
		{
			ObjectPool.instance.PoolObject(lineSprite.gameObject);
		}
		mSavedLines.Clear();
		mSequence.Clear();

		resetUsedDot();

		List<int> sequence = new List<int>();
		for (int i = 0; i < 9; ++i)
		{
			sequence.Add(i);
		}
		CollectionHelper.Shuffle(sequence);

		int numPoints = Random.Range(minStep, maxStep + 1);

		int src = sequence[0];
		addSequence(new Point(src % 3, src / 3));

		for (int i = 1; i < 9; ++i)
		{
			int dst = sequence[i];
			// Dots already flagged, such as middle dots inserted by addSequence, are passed over.
			if (mUsedDot[dst])
				continue;

			if (!isHardMove(src, dst))
			{
				addSequence(new Point(dst % 3, dst / 3));
				src = dst;
				if (--numPoints == 0)
					break;
			}
			else
			{
				// Looks ahead for an unused dot reachable without a knight move and swaps it into
				// slot i; if none exists, the hard move is taken anyway.
				for (int j = i + 1; j < 9; ++j)
				{
					int dst2 = sequence[j];
					if (mUsedDot[dst2])
						continue;
					if (!isHardMove(src, dst2))
					{
						// Swap dst2 & dst
						sequence[i] = dst2;
						sequence[j] = dst;
						dst = dst2;
						break;
					}
				}

				addSequence(new Point(dst % 3, dst / 3));
				src = dst;
				if (--numPoints == 0)
					break;
			}
		}

		// src is the last dot added, and its index matches the order of mDots.
		mDots[src].color = mEndColor;
	}

	/// <summary>
	/// Picks dots in shuffled order and allows knight moves. numPoints runs from minStep+1 to
	/// maxStep, and the loop reads numPoints+1 shuffled entries, so maxStep must stay at most 8.
	/// Entries already used as inserted middle dots are skipped, so fewer dots may be chosen.
	/// </summary>
	public void generate(int minStep = 1, int maxStep = 5)
	{
		foreach (tk2dSprite lineSprite in mSavedLines)
		{
			ObjectPool.instance.PoolObject(lineSprite.gameObject);
		}
		mSavedLines.Clear();
		mSequence.Clear();

		resetUsedDot();

		List<int> sequence = new List<int>();
		for (int i = 0; i < 9; ++i)
		{
			sequence.Add(i);
		}
		CollectionHelper.Shuffle(sequence);

		int numPoints = Random.Range(minStep + 1, maxStep + 1);
		for (int i = 0; i <= numPoints; ++i)
		{
			int index = sequence[i];
			if (mUsedDot[index])
				continue;
			addSequence(new Point(index % 3, index / 3));
		}

		int last = mSequence.Count - 1;
		Point lastPoint = mSequence[last];
		mDots[lastPoint.y * 3 + lastPoint.x].color = mEndColor;
	}

	/// <summary>
	/// Matches only when the lengths are equal and every Point agrees in order, so direction
	/// matters and the reversed stroke does not match. On success the event fires before true is
	/// returned.
	/// </summary>
	public bool matchPattern(List<Point> sequence)
	{
		int n = sequence.Count;
		if (n != mSequence.Count)
			return false;
	
		for (int i = 0; i < n; ++i)
		{
			if (sequence[i] != mSequence[i])
				return false;
		}

		if (mEvtSymbolMatched != null)
		{
			mEvtSymbolMatched.Invoke(this);
		}
		return true;
	}

	/// <summary>
	/// Fires the matched event without comparing any sequence.
	/// </summary>
	public void forceMatchPattern()
	{
		if (mEvtSymbolMatched != null)
		{
			mEvtSymbolMatched.Invoke(this);
		}
	}
}
