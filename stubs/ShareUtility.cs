// Stand-in for the phone's native share sheet (outside code): prints what would be shared.
namespace Common
{
	public static class ShareUtility
	{
		public static void share(string shareText, string text, string imagePath)
		{
			UnityEngine.Debug.Log("Share: " + shareText + " " + text + (imagePath != null ? " " + imagePath : ""));
		}
	}
}
