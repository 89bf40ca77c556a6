/*
 * Shows its renderer only while sound effects are off, and flips that GlobalStats setting when the
 * parent tk2dUIItem is clicked.
 */
using UnityEngine;

public class SoundFXStateToggler : MonoBehaviour
{
	void Start()
	{
		renderer.enabled = !GlobalStats.instance.soundFXEnabled;
		GlobalStats.instance.mOnSoundFXEnableChanged += (bool value) => renderer.enabled = !value;

		GetComponentInParent<tk2dUIItem>().OnClick += () => GlobalStats.instance.soundFXEnabled = !GlobalStats.instance.soundFXEnabled;
	}
}
