// Stand-in for the UniRate rating-prompt plug-in: a component on a kept GameObject "UniRate" that counts
// launches in PlayerPrefs and asks for a rating once enough launches have passed, unless the user rated or
// declined; "remind me later" starts the count again. No store page is opened: rating is only logged.
using UnityEngine;

public class UniRate : MonoBehaviour
{
	public const int LaunchesUntilPrompt = 3;

	private const string KeyLaunches = "UniRate_LaunchCount";
	private const string KeyRated = "UniRate_Rated";
	private const string KeyDeclined = "UniRate_Declined";

	private static UniRate s_rInstance;

	public static UniRate Instance
	{
		get
		{
			if (!s_rInstance)
			{
				GameObject rObject = new GameObject("UniRate");
				DontDestroyOnLoad(rObject);
				s_rInstance = rObject.AddComponent<UniRate>();
			}
			return s_rInstance;
		}
	}

	// One launch per instance: the instance lives for the whole run.
	private void Awake()
	{
		s_rInstance = this;
		PlayerPrefs.SetInt(KeyLaunches, PlayerPrefs.GetInt(KeyLaunches) + 1);
		PlayerPrefs.Save();
	}

	public bool ShouldPromptForRating()
	{
		return PlayerPrefs.GetInt(KeyRated) == 0 &&
			PlayerPrefs.GetInt(KeyDeclined) == 0 &&
			PlayerPrefs.GetInt(KeyLaunches) >= LaunchesUntilPrompt;
	}

	public void UniRateUserWantToRate()
	{
		PlayerPrefs.SetInt(KeyRated, 1);
		PlayerPrefs.Save();
		Debug.Log("UniRate: user wants to rate -> would open the store page");
	}

	public void UniRateUserWantRemind()
	{
		PlayerPrefs.SetInt(KeyLaunches, 0);
		PlayerPrefs.Save();
		Debug.Log("UniRate: user wants a reminder -> launch count reset");
	}

	public void UniRateUserDeclinedPrompt()
	{
		PlayerPrefs.SetInt(KeyDeclined, 1);
		PlayerPrefs.Save();
		Debug.Log("UniRate: user declined -> no more prompts");
	}
}
