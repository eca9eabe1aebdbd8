// Stand-in for UnityEngine.iPhone and iPhoneGeneration: the player is not an iOS device, so the generation is Unknown.
namespace UnityEngine
{
	public enum iPhoneGeneration
	{
		Unknown,
		iPhone3G,
		iPhone3GS,
		iPodTouch1Gen,
		iPodTouch2Gen,
		iPodTouch3Gen,
		iPad1Gen,
		iPhone4,
		iPodTouch4Gen
	}

	public static class iPhone
	{
		public static iPhoneGeneration generation { get { return iPhoneGeneration.Unknown; } }
	}
}
