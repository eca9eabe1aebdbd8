// Stand-in for the Kamcord video-recording SDK (Kamcord component and its static calls):
// nothing is recorded or shared; the recording flag follows Start/StopRecording and each call is logged.
using UnityEngine;

/// <summary>
/// Records and shares nothing: calls only log a line, and IsRecording just mirrors the last
/// StartRecording or StopRecording, whereas the real Kamcord SDK captures gameplay video.
/// </summary>
public class Kamcord : MonoBehaviour
{
	public enum YouTubeVideoCategory
	{
		Games
	}

	private static bool s_bRecording = false;

	public static void SetFacebookAppID(string appId)
	{
		Debug.Log("Kamcord: SetFacebookAppID " + appId);
	}

	public static void SetYouTubeVideoCategory(YouTubeVideoCategory category)
	{
		Debug.Log("Kamcord: SetYouTubeVideoCategory " + category);
	}

	public static void StartRecording()
	{
		s_bRecording = true;
		Debug.Log("Kamcord: StartRecording");
	}

	public static void StopRecording()
	{
		s_bRecording = false;
		Debug.Log("Kamcord: StopRecording");
	}

	public static bool IsRecording()
	{
		return s_bRecording;
	}

	public static void SetLevelAndScore(string level, double score)
	{
		Debug.Log("Kamcord: SetLevelAndScore " + level + " " + score);
	}

	public static void SetDefaultTitle(string title)
	{
		Debug.Log("Kamcord: SetDefaultTitle " + title);
	}

	public static void SetDefaultEmailSubjectAndBody(string subject, string body)
	{
		Debug.Log("Kamcord: SetDefaultEmailSubjectAndBody " + subject + " | " + body);
	}

	public static void SetTwitterDescription(string description)
	{
		Debug.Log("Kamcord: SetTwitterDescription " + description);
	}

	public static void SetYouTubeSettings(string description, string tags)
	{
		Debug.Log("Kamcord: SetYouTubeSettings " + description + " | " + tags);
	}

	public static void SetFacebookSettings(string title, string caption, string description)
	{
		Debug.Log("Kamcord: SetFacebookSettings " + title + " | " + caption + " | " + description);
	}

	public static void ShowView()
	{
		Debug.Log("Kamcord: ShowView");
	}
}
