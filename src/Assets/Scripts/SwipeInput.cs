/*
 * Turns a drag across a 3x3 dot grid into a sequence of grid Points, drawing a line from each
 * reached dot plus a live line to the finger. ButtonDown subscribes OnDragging to tk2dUIManager's
 * input update and calls BeginDragging, and each update OnDragging snaps the touch to dots.
 * ButtonRelease unsubscribes and calls EndDragging, which asks SymbolManager to match the
 * sequence, tints the finished lines and plays a sound. Lines come from ObjectPool and are
 * returned through their parent GameObject, because the stored sprite is a child of the line
 * prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwipeInput : tk2dUIBaseItemControl
{
	public enum Orient { Landscape, Portrait }

	public Orient mOrientation;
	public float mPadding = 45f;
	public float mGridSize = 80f;
	public float mDotRadius = 20f;
	public tk2dSprite mBox;
	public tk2dSprite mDot;
	public GameObject mLine;
	public AudioClip mSuccessSoundFX;
	public AudioClip mFailSoundFX;
	public Color mSuccessColor;
	public Color mFailColor;
	public float mTargetDPI = 96f;
	public int mTargetNativeResolution = 1080;
	public float mMinScale = 0.5f;
	public float mMaxScale = 2f;

	public event System.Action EvtOnSwipeStart;
	public event System.Action EvtOnSwipeEnd;

	bool mIsBtnActive = false;

	Vector2 mStartPosition;
	Vector2 mLastPosition;
	Transform mTransform;
	Camera mCamera;

	tk2dSlicedSprite mActiveLine;
	Transform mActiveLineTransform;

	List<tk2dSlicedSprite> mSavedLines = new List<tk2dSlicedSprite>();

	bool[] mUsedDot = new bool[9];
	List<Point> mSequence = new List<Point>();
	AudioSource mAudioSource;
	float mLineScale;
	float mLineDiameter;
	Color mLineColor;

	void Awake()
	{
		// Density factor from ScreenUtils, taken on the height in landscape and the width in
		// portrait and clamped to mMinScale..mMaxScale; padding, grid size and dot radius are all
		// multiplied by it.
		float scaleFactor = mOrientation == Orient.Landscape ? 
			ScreenUtils.getDPIHeightScaling(mTargetDPI, mTargetNativeResolution) : 
			ScreenUtils.getDPIWidthScaling(mTargetDPI, mTargetNativeResolution);
		scaleFactor = Mathf.Clamp(scaleFactor, mMinScale, mMaxScale);
		mPadding *= scaleFactor;
		mGridSize *= scaleFactor;
		mDotRadius *= scaleFactor;

		float boxSize = mGridSize * 3f;
		Vector2 boxDimension = new Vector2(boxSize, boxSize);
		float boxImageSize = mBox.GetBounds().size.x - mPadding;
		// Stretches the box art so that its inner area, the bounds width less the padding, spans
		// three grid cells.
		Vector2 boxScale = boxDimension / boxImageSize;
		mBox.scale = boxScale;
		mDot.scale = boxScale;
		// The touch collider is twice the grid box, which gives a margin around the outer dots.
		GetComponent<BoxCollider2D>().size = boxDimension * 2f;

		// Converts grid distances into the sliced line's dimensions, which are measured before
		// boxScale is applied.
		mLineScale = 1f / boxScale.x;
		tk2dSlicedSprite lineContent = mLine.GetComponentInChildren<tk2dSlicedSprite>();
		mLineColor = lineContent.color;
		lineContent.scale = boxScale;
		Transform lineTransform = lineContent.transform;
		// Read before the offset is rescaled below; this becomes the shortest length a line is
		// ever given.
		mLineDiameter = -lineTransform.localPosition.x * 2f;
		lineTransform.localPosition = lineTransform.localPosition * boxScale.x;
		// The prefab template stays inactive, and only pooled copies are shown.
		mLine.SetActive(false);

		Transform boxTransform = mBox.transform;
		for (int y = -1; y < 2; y++)
		{
			for (int x = -1; x < 2; x++)
			{
				// The centre dot is mDot itself, so only eight copies are made; unlike in
				// RandomSymbol, they are not kept in a list.
				if (y == 0 && x == 0)
					continue;

				tk2dSprite dot = (tk2dSprite) Instantiate(mDot);
				dot.transform.parent = boxTransform;
				dot.transform.localPosition = new Vector3(x * mGridSize, y * mGridSize);
				dot.transform.localScale = Vector3.one;
			}
		}

		mTransform = transform;
		mTransform.localPosition = new Vector3(0f, (boxSize + mPadding) * 0.5f);

		mAudioSource = gameObject.AddComponent<AudioSource>();
		mAudioSource.playOnAwake = false;

		GameManager.instance.EvtOnRestart += reset;
	}

	/// <summary>
	/// On restart, returns the live and finished lines to the pool and stops drag tracking;
	/// mSequence is left as is until the next drag begins.
	/// </summary>
	void reset()
	{
		if (mActiveLine)
		{
			ObjectPool.instance.PoolObject(mActiveLine.transform.parent.gameObject);
			mActiveLine = null;
		}

		foreach (tk2dSlicedSprite lineSprite in mSavedLines)
		{
			ObjectPool.instance.PoolObject(lineSprite.transform.parent.gameObject);
		}
		mSavedLines.Clear();

		if (mIsBtnActive)
		{
			tk2dUIManager.Instance.OnInputUpdate -= OnDragging;
			mIsBtnActive = false;
		}
	}

	void OnEnable()
	{
		if (uiItem)
		{
			uiItem.OnDown += ButtonDown;
			uiItem.OnRelease += ButtonRelease;
			mCamera = tk2dUIManager.Instance.GetUICameraForControl(gameObject);
		}
	}
	
	void OnDisable()
	{
		if (uiItem)
		{
			uiItem.OnDown -= ButtonDown;
			uiItem.OnRelease -= ButtonRelease;
		}
		if (mIsBtnActive)
		{
			// Unsubscribes only when a UI manager already exists, which is checked through
			// Instance__NoCreate.
			if (tk2dUIManager.Instance__NoCreate != null)
			{
				tk2dUIManager.Instance.OnInputUpdate -= OnDragging;
			}
			mIsBtnActive = false;
		}
	}

	public void ButtonDown()
	{
		// Touches before the game starts are ignored entirely, so no swipe events fire.
		if (!GameManager.instance.GameStarted)
			return;

		// Stops a second down without a release from subscribing OnDragging twice.
		if (!mIsBtnActive)
		{
			if (EvtOnSwipeStart != null)
			{
				EvtOnSwipeStart.Invoke();
			}

			tk2dUIManager.Instance.OnInputUpdate += OnDragging;
			BeginDragging();
		}

		mIsBtnActive = true;
	}

	public void ButtonRelease()
	{
		if (mIsBtnActive) 
		{
			if (EvtOnSwipeEnd != null)
			{
				EvtOnSwipeEnd.Invoke();
			}

			tk2dUIManager.Instance.OnInputUpdate -= OnDragging;
			EndDragging();
		}

		mIsBtnActive = false;
	}

	Vector2 getTouchPos()
	{
		Vector2 pos = uiItem.Touch.position;
		// Converts the screen touch into this object's local space, where the grid centre is the
		// origin and dots sit at -mGridSize, 0 and +mGridSize.
		Vector3 worldPos = mCamera.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0f));
		return mTransform.InverseTransformPoint(worldPos);
	}

	/// <summary>
	/// Snaps each axis on its own to a dot within mDotRadius; with grid 80 and radius 20, (75, -90)
	/// gives Point (2,0) and dotPos (80, -80). Returns false off a dot or on an already used dot,
	/// which is how revisits are ignored. The out values are zeroed on the off-dot paths but keep
	/// their snapped values for a used dot.
	/// </summary>
	bool getGridDot(Vector2 pos, out Point point, out Vector2 dotPos)
	{
		if (Mathf.Abs(pos.x) < mDotRadius)
		{
			point.x = 1;
			dotPos.x = 0f;
		}
		else if (Mathf.Abs(pos.x - mGridSize) < mDotRadius)
		{
			point.x = 2;
			dotPos.x = mGridSize;
		} 
		else if (Mathf.Abs(pos.x + mGridSize) < mDotRadius)
		{
			point.x = 0;
			dotPos.x = -mGridSize;
		}
		else
		{
			point = new Point(0, 0);
			dotPos = new Vector2(0f, 0f);
			return false;
		}

		if (Mathf.Abs(pos.y) < mDotRadius)
		{
			point.y = 1;
			dotPos.y = 0f;
		}
		else if (Mathf.Abs(pos.y - mGridSize) < mDotRadius)
		{
			point.y = 2;
			dotPos.y = mGridSize;
		} 
		else if (Mathf.Abs(pos.y + mGridSize) < mDotRadius)
		{
			point.y = 0;
			dotPos.y = -mGridSize;
		}
		else
		{
			point = new Point(0, 0);
			dotPos = new Vector2(0f, 0f);
			return false;
		}

		if (isDotUsed(point))
			return false;

		return true;
	}

	/// <summary>
	/// Maps a Point back to local coordinates, e.g. (0,2) to (-mGridSize, mGridSize); the
	/// decrements change only the local copy of the struct.
	/// </summary>
	public Vector2 getGridDot(Point point)
	{
		point.x--;
		point.y--;
		return new Vector2(point.x * mGridSize, point.y * mGridSize);
	}

	void flagUsedDot(Point point)
	{
		mUsedDot[point.y * 3 + point.x] = true;
	}

	bool isDotUsed(Point point)
	{
		return mUsedDot[point.y * 3 + point.x];
	}

	void resetUsedDot()
	{
		for (int i = 0; i < 9; ++i)
		{
			mUsedDot[i] = false;
		}
	}

	/// <summary>
	/// Mirrors the middle-dot insertion in RandomSymbol.addSequence; the two must stay identical,
	/// or a correct stroke over a middle dot would not match the generated sequence.
	/// </summary>
	void addSequence(Point point)
	{
		if (mSequence.Count > 0)
		{
			Point prev = mSequence[mSequence.Count - 1];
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
		}

		mSequence.Add(point);
		flagUsedDot(point);
	}

	void updateActiveLine(Vector2 currPos)
	{
		// Calculate direction
		Vector2 delta = currPos - mStartPosition;
		Vector2 lineDimension = mActiveLine.dimensions;
		// =30px extra for joint overlap
		lineDimension.x = Mathf.Max((delta.magnitude * mLineScale) + 30f, mLineDiameter);
		mActiveLine.dimensions = lineDimension;
		float rotation = Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg;
		mActiveLineTransform.localRotation = Quaternion.AngleAxis(rotation, Vector3.forward);
	}

	void BeginDragging()
	{
		// The previous attempt's lines are cleared here, so tinted lines stay visible until the
		// next drag starts.
		foreach (tk2dSlicedSprite lineSprite in mSavedLines)
		{
			ObjectPool.instance.PoolObject(lineSprite.transform.parent.gameObject);
		}
		mSavedLines.Clear();
		mSequence.Clear();

		resetUsedDot();

		mStartPosition = mLastPosition = getTouchPos();
		Point startPoint;
		// The out argument overwrites mStartPosition with the snapped dot centre. If the touch
		// begins off a dot, no line is created yet, and OnDragging starts one once the finger
		// reaches a dot.
		if (!getGridDot(mStartPosition, out startPoint, out mStartPosition))
		{
			return;
		}

		addSequence(startPoint);

		GameObject lineParent = ObjectPool.instance.GetObjectForType(mLine, null);
		mActiveLine = lineParent.GetComponentInChildren<tk2dSlicedSprite>();
		mActiveLine.color = mLineColor;
		mActiveLineTransform = lineParent.transform;
		mActiveLineTransform.parent = mTransform;
		mActiveLineTransform.localPosition = mStartPosition;
		mActiveLineTransform.localScale = Vector3.one;

		updateActiveLine(mLastPosition);
	}

	void OnDragging()
	{
		Vector2 currPos = getTouchPos();
		// Skips updates in which the touch has not moved.
		if (currPos == mLastPosition)
			return;

		mLastPosition = currPos;

		Point point;
		Vector2 dotPos;
		if (getGridDot(currPos, out point, out dotPos))
		{
			// The line that was following the finger is kept and stretched to end exactly on the
			// new dot; a fresh live line then starts from that dot.
			if (mActiveLine)
			{
				mSavedLines.Add(mActiveLine);

				updateActiveLine(dotPos);
			}

			mStartPosition = dotPos;
			addSequence(point);

			GameObject lineParent = ObjectPool.instance.GetObjectForType(mLine, null);
			mActiveLine = lineParent.GetComponentInChildren<tk2dSlicedSprite>();
			mActiveLine.color = mLineColor;
			mActiveLineTransform = lineParent.transform;
			mActiveLineTransform.parent = mTransform;
			mActiveLineTransform.localPosition = dotPos;
			mActiveLineTransform.localScale = Vector3.one;
		}
		
		// Once any dot has been reached, the live line follows the finger on every update.
		if (mActiveLine)
		{
			updateActiveLine(currPos);
		}
	}

	void EndDragging()
	{
		// No dot was ever reached, so there is nothing to match and no sound plays.
		if (mActiveLine == null)
		{
			return;
		}

		// The live line to the finger is dropped, so only the dot-to-dot segments remain to be
		// tinted.
		ObjectPool.instance.PoolObject(mActiveLine.transform.parent.gameObject);
		mActiveLine = null;

		if (SymbolManager.instance.matchSymbol(mSequence))
		{
			mAudioSource.clip = mSuccessSoundFX;
			foreach (tk2dSlicedSprite lineSprite in mSavedLines)
			{
				lineSprite.color = mSuccessColor;
			}
		}
		else
		{
			mAudioSource.clip = mFailSoundFX;
			foreach (tk2dSlicedSprite lineSprite in mSavedLines)
			{
				lineSprite.color = mFailColor;
			}
		}

		if (GlobalStats.instance.soundFXEnabled)
		{
			mAudioSource.Play();
		}
	}
}
