// Stand-in for 2D Toolkit: touch UI items, their controls and the UI manager
using System;
using UnityEngine;

public struct tk2dUITouch
{
	public Vector2 position;
}

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown;
	public event Action OnRelease;
	public event Action OnClick;

	tk2dUITouch mTouch;
	bool mIsPressed;

	public tk2dUITouch Touch
	{
		get { return mTouch; }
	}

	/// <summary>
	/// Input reaches items only through these Simulate calls; real 2D Toolkit feeds items from the
	/// UI manager's camera raycasts.
	/// </summary>
	public void SimulateDown(Vector2 screenPos)
	{
		if (mIsPressed || !enabled || !gameObject.activeInHierarchy)
			return;
		mTouch.position = screenPos;
		mIsPressed = true;
		if (OnDown != null)
			OnDown();
	}

	public void SimulateMove(Vector2 screenPos)
	{
		if (mIsPressed)
			mTouch.position = screenPos;
	}

	public void SimulateUp()
	{
		if (!mIsPressed)
			return;
		mIsPressed = false;
		bool stillHere = enabled && gameObject.activeInHierarchy;
		if (OnRelease != null)
			OnRelease();
		if (stillHere && OnClick != null)
			OnClick();
	}
}

public class tk2dUIBaseItemControl : MonoBehaviour
{
	public tk2dUIItem uiItem;
}

public class tk2dUIManager : MonoBehaviour
{
	public Camera UICamera;

	public event Action OnInputUpdate;

	static tk2dUIManager sInstance;
	bool mMadeOnDemand;

	public static tk2dUIManager Instance
	{
		get
		{
			if (sInstance == null)
			{
				tk2dUIManager[] found = FindObjectsOfType<tk2dUIManager>();
				if (found.Length > 0)
				{
					sInstance = found[0];
				}
				else
				{
					sInstance = new GameObject("tk2dUIManager").AddComponent<tk2dUIManager>();
					sInstance.mMadeOnDemand = true;
				}
			}
			return sInstance;
		}
	}

	public static tk2dUIManager Instance__NoCreate
	{
		get { return sInstance == null ? null : sInstance; }
	}

	void Awake()
	{
		if (sInstance == null || sInstance.mMadeOnDemand)
			sInstance = this;
	}

	void Update()
	{
		if (OnInputUpdate != null)
			OnInputUpdate();
	}

	public Camera GetUICameraForControl(GameObject control)
	{
		if (UICamera != null)
			return UICamera;
		return GetComponent<Camera>();
	}
}
