/*
 * Lowers the rendering resolution to a target height or width while keeping the screen's aspect
 * ratio, and records the native and game sizes for later scaling. Until a setup method runs, the
 * sizes fall back to the current Screen values and DownScaleRatio falls back to 1. DPI is computed
 * on first read and cached, scaled from the device DPI to the game resolution.
 */
using UnityEngine;

public class ScreenUtils
{
	static float sNativeWidth;
	static float sNativeHeight = 0;
	static float sGameHeight;
	static float sGameWidth;
	static float sDownScaleRatio;
	static float sDPI;

	public static float NativeHeight { get { return sNativeHeight == 0 ? Screen.height : sNativeHeight; } }
	public static float NativeWidth 
	{ 
		get 
		{ 
			return sNativeWidth	== 0 ? Screen.width : sNativeWidth; 
		} 
	}
	
	public static float GameHeight	{ get	{   return sGameHeight  == 0 ? Screen.height : sGameHeight; } }
	public static float GameWidth	{ get	{   return sGameWidth   == 0 ? Screen.width  : sGameWidth;  } }
	
	// return 1 if no downscale
	public static float DownScaleRatio	{ get	{   return sDownScaleRatio == 0 ? 1f  : sDownScaleRatio;  } }

	public static float DPI	{ get 
		{
			if(sDPI == 0)
			{
				float dpi = Screen.dpi;
				if(dpi <= 0) dpi = 96;
				// An unknown device DPI falls back to 96. For example, a 320 dpi screen that is
				// 1080 high, run at a game height of 720, gives 320*720/1080 ≈ 213.3. Because the
				// first result is cached, read it only after a setup method has run.
				sDPI = dpi * GameHeight / NativeHeight;
			}
			return sDPI;
		}
	}

	public static void setupBestHeightResolution(int targetHeight, int fps = 60)
	{
		Application.targetFrameRate = fps;
		int lNativeHeight			= Screen.height;
		sNativeHeight				= lNativeHeight;
		sNativeWidth				= Screen.width;
		
		// For example, 1920x1080 native with a targetHeight of 720 gives 1920*720/1080 = 1280. The
		// product is computed in float before the int cast truncates it.
		int lNativeWidth 			= (int)(sNativeWidth * targetHeight / sNativeHeight);
		sGameHeight					= targetHeight;
		sGameWidth					= lNativeWidth;
		
		// The resolution is only ever lowered. On a screen at or below the target, the game size
		// still records the target values while DownScaleRatio stays at 1.
		if(lNativeHeight > targetHeight)
		{
			Screen.SetResolution(lNativeWidth, targetHeight, Screen.fullScreen, fps);
			sDownScaleRatio = sGameHeight/sNativeHeight; 
		}		
	}
	
	public static void setupBestWidthResolution(int targetWidth, int fps = 60)
	{
		Application.targetFrameRate = fps;
		int lNativeHeight			= Screen.height;
		int lNativeWidth			= Screen.width;
		
		sNativeHeight				= lNativeHeight;
		sNativeWidth				= lNativeWidth;
		
		int lNewHeight 				= (int)(sNativeHeight * targetWidth / sNativeWidth);
		sGameHeight					= lNewHeight;
		sGameWidth					= targetWidth;
		
		if(lNativeWidth > targetWidth)
		{
			Screen.SetResolution(targetWidth, lNewHeight, Screen.fullScreen, fps);
			// For example, a native width of 2560 with a target of 1280 gives a ratio of 0.5.
			sDownScaleRatio = sGameWidth/sNativeWidth; 
		}		
	}
	
	// get scaling for the constant dpi supported by this game
	// example/ getDPIWidthScaling(160,1280)
	public static float getDPIWidthScaling(float targetDPI, int targetNativeScreenWidth )
	{
	    // With GameWidth 1280, DPI 240 and the example arguments, the target is 160*1280/1280 =
	    // 160, so the scaling is 240/160 = 1.5.
	    float lTargetWidth	= targetDPI * GameWidth / targetNativeScreenWidth;
		return DPI/lTargetWidth;
	}
	
	public static float getDPIHeightScaling(float targetDPI, int targetNativeScreenHeight)
	{
	    // This works like the width version, with GameHeight in place of GameWidth and a reference
	    // screen height in place of the width.
	    float lTargetHeight	= targetDPI * GameHeight / targetNativeScreenHeight;
		return DPI/lTargetHeight;
	}
}
