/*
 * Keeps the wanted time scale apart from the pause flag, so a scale set while paused is stored and
 * applied only when unpausing.
 */
using UnityEngine;

public static class TimeManipulator
{
	private static bool sPaused = false;
	private static float sTimeScale = 1.0f;
	
	public static float timeScale
	{
		set
		{ 
			sTimeScale = value;
			if (!sPaused)
				Time.timeScale = sTimeScale;
		}
		get
		{
			return sTimeScale;
		}
	}
	
	public static bool paused
	{
		set
		{
			sPaused = value;
			
			if (sPaused)
			{
				Time.timeScale = 0;
			}
			else
			{
				Time.timeScale = sTimeScale;
			}
		}
		get
		{
			return sPaused;
		}
	}
}
