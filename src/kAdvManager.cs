/*
 * Bridges the game to an Android Java class for ads, sharing, leaderboards and analytics. One
 * instance persists across scene loads. On Android, each public method fetches the current Unity
 * activity and calls a static Java method by name with it and any arguments; on any other
 * platform, the editor included, it does nothing. Outside the editor, Start sends the tracking ID
 * to the Java side. The serialized strings are set in the Inspector and build the share message
 * text.
 */
using UnityEngine;

public class kAdvManager : MonoBehaviour
{
	/// <summary>
	/// Cached in Awake and compared with RuntimePlatform.Android by every bridge call; in the
	/// editor it holds an editor platform value, so those calls are skipped there.
	/// </summary>
	private RuntimePlatform _platform;

	/// <summary>
	/// Title and hashtag go into every share message; _twitter1, _pointUnit and _twitter2 wrap the
	/// score; _kTrackingID is used only by Start.
	/// </summary>
	[SerializeField]
	string _kGameTitle;
	[SerializeField]
	string _kHashTag;
	[SerializeField]
	string _kTrackingID;
	[SerializeField]
	string _twitter1;
	[SerializeField]
	string _pointUnit;
	[SerializeField]
	string _twitter2;
	
	/// <summary>
	/// Null until the first Awake, so shareInstance returns null if called earlier or with no
	/// instance in the scene.
	/// </summary>
	static kAdvManager s_Instanse = null;

	static public kAdvManager shareInstance () 
	{
		return s_Instanse;
	}
	
	public void Awake() 
	{
		// The first instance survives scene loads; any later copy destroys its whole GameObject,
		// so only one bridge stays live.
		if (s_Instanse == null)
		{
			s_Instanse = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else
			Destroy(this.gameObject);

		_platform = Application.platform;

	}

	public void OnDestroy()
	{
		if (Application.isEditor) {
				return;
		}
	}

	public void Start()
	{
		if (Application.isEditor) {
			return;
		}
		// Starts the Java side with the activity and tracking ID; unlike the other methods, this
		// one also returns early in the editor.
		if (_platform == RuntimePlatform.Android) 
		{
			
			Debug.Log("test aaaa ");
			AndroidJavaClass controller = new AndroidJavaClass("com.syrovik.kadvmanager.kAdvController");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			// Unity's Java player class exposes the running activity through its static
			// currentActivity field; each method below fetches it the same way before calling the
			// Java controller.
			AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			controller.CallStatic("kAdvManagerStart", activity, _kTrackingID);
		}
	}
	/// <summary>
	/// Asks the Java side to hide every ad it shows.
	/// </summary>
	public void hideAll() 
	{
		if (_platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass controller = new AndroidJavaClass("com.syrovik.kadvmanager.kAdvController");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			controller.CallStatic("kAdvManager_HideAll", activity);
		}
	}			
	/// <summary>
	/// The screen methods pair with Java methods for the top, play, result, manual and continue
	/// screens; each passes only the activity.
	/// </summary>
	public void showAdvTopScene() 
	{
		if (_platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass controller = new AndroidJavaClass("com.syrovik.kadvmanager.kAdvController");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			controller.CallStatic("kAdvManager_ShowAdvTop", activity);
		}
	}
	public void showAdvGameScene() 
	{
		if (_platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass controller = new AndroidJavaClass("com.syrovik.kadvmanager.kAdvController");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			controller.CallStatic("kAdvManager_ShowAdvPlay", activity);
		}
	}
	public void showAdvResultScene() 
	{
		if (_platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass controller = new AndroidJavaClass("com.syrovik.kadvmanager.kAdvController");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			controller.CallStatic("kAdvManager_ShowAdvResult", activity);
		}
	}

	/// <summary>
	/// Same pattern as the screen methods above, for the manual screen.
	/// </summary>
	public void showAdvManualScene() 
	{
		if (_platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass controller = new AndroidJavaClass("com.syrovik.kadvmanager.kAdvController");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			controller.CallStatic("kAdvManager_ShowAdvManual", activity);
		}
	}

	/// <summary>
	/// Same pattern, for the continue screen.
	/// </summary>
	public void showAdvContinuScene() 
	{
		if (_platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass controller = new AndroidJavaClass("com.syrovik.kadvmanager.kAdvController");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			controller.CallStatic("kAdvManager_ShowContinue", activity);
		}
	}

	/// <summary>
	/// The following no-argument methods differ only in the Java method name they call.
	/// </summary>
	public void showGameFeat() 
	{
		if (_platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass controller = new AndroidJavaClass("com.syrovik.kadvmanager.kAdvController");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			controller.CallStatic("kAdvManager_ShowGamefeat", activity);
		}
	}

	public void showReview() 
	{
		if (_platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass controller = new AndroidJavaClass("com.syrovik.kadvmanager.kAdvController");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			controller.CallStatic("kAdvManager_ShowReview", activity);
		}
	}

	/// <summary>
	/// Calls the Java exit method with only the activity.
	/// </summary>
	public void showExitPostUp() 
	{
		if (_platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass controller = new AndroidJavaClass("com.syrovik.kadvmanager.kAdvController");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			controller.CallStatic("kAdvManager_ShowExitPostUp", activity);
		}
	}	
	
	public void showTwitter() 
	{
		if (_platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass controller = new AndroidJavaClass("com.syrovik.kadvmanager.kAdvController");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			// Message is the title, "#", the hashtag, then a link whose query repeats the hashtag;
			// no space is added between the title and "#".
			string postMsg = _kGameTitle + "#" + _kHashTag + " http://games.miberix.example/adlink/?t=" + _kHashTag;
			controller.CallStatic("kAdvManager_ShowTwitter", activity, postMsg);
		}
	}

	public void showTwitter(int score) 
	{
		if (_platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass controller = new AndroidJavaClass("com.syrovik.kadvmanager.kAdvController");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			
			// Score message: title, _twitter1, the score as decimal text, _pointUnit, _twitter2,
			// then "#", hashtag and the same link. For example, score 250 appears as "250" between
			// _twitter1 and _pointUnit.
			string postMsg = _kGameTitle + _twitter1 + score + _pointUnit + _twitter2 + "#" + _kHashTag + " http://games.miberix.example/adlink/?t=" + _kHashTag;
			controller.CallStatic("kAdvManager_ShowTwitter", activity, postMsg);
		}
	}

	public void showLine(int score) 
	{
		if (_platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass controller = new AndroidJavaClass("com.syrovik.kadvmanager.kAdvController");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			
			// Builds the same text as showTwitter(int score) but hands it to a different Java
			// method.
			string postMsg = _kGameTitle + _twitter1 + score + _pointUnit + _twitter2 + "#" + _kHashTag + " http://games.miberix.example/adlink/?t=" + _kHashTag;
			controller.CallStatic("kAdvManager_ShowLine", activity, postMsg);
		}
	}

	public void showMiberixGame() 
	{
		if (_platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass controller = new AndroidJavaClass("com.syrovik.kadvmanager.kAdvController");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			controller.CallStatic("kAdvManager_ShowMiberixGame", activity);
		}
	}	
	public void showLeaderboard() 
	{
		if (_platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass controller = new AndroidJavaClass("com.syrovik.kadvmanager.kAdvController");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			controller.CallStatic("kAdvManager_ShowLeaderboard", activity);
		}
	}

	/// <summary>
	/// The score is passed to Java as an int argument after the activity.
	/// </summary>
	public void sendScore(int score) 
	{
		if (_platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass controller = new AndroidJavaClass("com.syrovik.kadvmanager.kAdvController");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			controller.CallStatic("kAdvManager_SendScore", activity, score);
		}
	}	
	
	/// <summary>
	/// Another no-argument call that passes only the activity.
	/// </summary>
	public void showMrdAstaWall() 
	{
		if (_platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass controller = new AndroidJavaClass("com.syrovik.kadvmanager.kAdvController");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			controller.CallStatic("kAdvManager_ShowMrdAstaWall", activity);
		}
	}
	public void showAIDText() 
	{
		if (_platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass controller = new AndroidJavaClass("com.syrovik.kadvmanager.kAdvController");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			controller.CallStatic("kAdvManager_ShowAIDText", activity);
		}
	}

	/// <summary>
	/// The enum is sent as its integer value, so reordering kGAViewType members changes the number
	/// sent.
	/// </summary>
	public void GASendView(kGAViewType index) 
	{
		if (_platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass controller = new AndroidJavaClass("com.syrovik.kadvmanager.kAdvController");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			controller.CallStatic("kAdvManager_SendViewWithIndex", activity, (int)index);
		}
	}	
	/// <summary>
	/// Category and label are both sent as their enum integers, in that order after the activity.
	/// </summary>
	public void GASendEvent(kGAViewType idxCategory, kGALabelType idxLabel)
	{
		if (_platform == RuntimePlatform.Android) 
		{
			AndroidJavaClass controller = new AndroidJavaClass("com.syrovik.kadvmanager.kAdvController");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			controller.CallStatic("kAdvManager_SendEventWithIndex", activity, (int)idxCategory, (int)idxLabel);
		}
	}	
}
