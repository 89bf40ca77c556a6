/*
 * Shows a medal sprite for a score, using the first MedalScore entry whose minimum the score
 * reaches, and can turn on rotating, pulsing shine children. Setup runs lazily on the first show.
 */
using UnityEngine;
using DG.Tweening;

[System.Serializable]
public class MedalScore
{
	public string mSpriteName;
	public int mMinScore;
	public bool mShowShines;
}

public class Medal : MonoBehaviour
{
	public MedalScore[] mMedalScores;
	tk2dSprite mMedalSprite;
	GameObject[] mShineGOs;
	Tweener[] mShineTweens;

	void Init()
	{
		mMedalSprite = GetComponent<tk2dSprite> ();
		Transform t_shines = transform;
		int shines = t_shines.childCount;
		mShineTweens = new Tweener[shines * 2];
		mShineGOs = new GameObject[shines];
		for (int i = 0; i < shines; ++i) {
			Transform t_shine = t_shines.GetChild (i);

			Tweener scale_tween = t_shine.DOScale (new Vector3 (0.25f, 0.25f, 1), 1).SetLoops (-1, LoopType.Yoyo).Pause();
			Tweener rot_tween = t_shine.DOLocalRotate (new Vector3 (0, 0, 360), 8, RotateMode.Fast).SetRelative ().SetEase (Ease.Linear).SetLoops (-1).Pause();
			// Staggers each shine's phase: with four shines, shine 1 starts 0.5 s into the scale
			// loop and 2 s into the rotation.
			scale_tween.Goto (i * 2f / shines);
			rot_tween.Goto (i * 8f / shines);

			mShineTweens [i * 2] = scale_tween;
			mShineTweens [i * 2 + 1] = rot_tween;

			mShineGOs [i] = t_shine.gameObject;
		}
		
		gameObject.SetActive (false);
	}
	
	public void show(int score)
	{
		if (mShineGOs == null) {
			Init ();
		}
		// The first match wins, so entries must be ordered from highest mMinScore down. With no
		// match nothing changes.
		foreach (MedalScore medal in mMedalScores) {
			if (score >= medal.mMinScore) {
				foreach (GameObject shine_go in mShineGOs) {
					shine_go.SetActive (medal.mShowShines);
				}

				if (medal.mShowShines) {
					foreach (Tweener t in mShineTweens) {
						t.Play ();
					}
				}

				mMedalSprite.SetSprite (medal.mSpriteName);
				gameObject.SetActive (true);
				break;
			}
		}
	}
	
	public void hide()
	{
		foreach (Tweener t in mShineTweens) {
			t.Pause();
		}
		gameObject.SetActive (false);
	}
}
