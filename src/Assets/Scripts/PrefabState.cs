/// <summary>
/// Exposes PrefabHelper's TRANSFORM copy mode as a uint constant named POSE.
/// </summary>
public static class PrefabState
{
	public const uint POSE = (uint)PrefabHelper.CopyMode.TRANSFORM;
}
