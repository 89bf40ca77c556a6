/*
 * Shows the score, starting at "0", and regroups digits on each GlobalStats change, e.g. 12345 as
 * "12,345".
 */
using UnityEngine;

[RequireComponent(typeof(tk2dTextMesh))]
public class ScoreCounter : MonoBehaviour
{
	tk2dTextMesh mTextMesh;

	void Awake()
	{
		mTextMesh = GetComponent<tk2dTextMesh>();
		mTextMesh.text = "0";

		GlobalStats.instance.mOnScoreChanged += onScoreChanged;
	}

	void onScoreChanged(int score)
	{
		mTextMesh.text = score.ToString("#,0");
	}
}
