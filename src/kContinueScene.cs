/*
 * Offers to resume a failed run for a gem cost that rises by ten per retry, counted in the
 * "kRetry" preference. setup must run before either button is pressed, since it sets retryNo.
 */
using UnityEngine;

public class kContinueScene : kScene {
	private int retryNo;

	public kContinueScene(string size) : base(size) {
	}

	public void setup(){
		kLabelControl ctrlGem = (kLabelControl) _controls [3];
		ctrlGem.text = " X " + kCommon.getGem ();

		retryNo = PlayerPrefs.GetInt ("kRetry", 0);

		kLabelControl ctrlNeedGem = (kLabelControl) _controls [6];
		// Incremented before display, so the first continue costs 10 gems and the third 30, the
		// same amount ChangeContinueScene checked.
		retryNo = retryNo + 1;

		PlayerPrefs.SetInt ("kRetry", retryNo);
		
		ctrlNeedGem.text = " X " + retryNo * 10;
	}

	public void btnContinueRetry_Click(kButtonControl sender){
		kCommon.addGem(-retryNo * 10);

		kSceneManager.ChangeGameScene ();
	}

	public void btnContinueSkip_Click(kButtonControl sender){
		// Skip clears the saved run and the retry count, then shows the result with the stored
		// distance truncated.
		int distance = (int)PlayerPrefs.GetFloat ("kDistance");

		PlayerPrefs.SetInt ("kIsContinue", 0);
		PlayerPrefs.SetFloat ("kVelocity", 0);
		PlayerPrefs.SetFloat ("kDistance", 0);
		PlayerPrefs.SetFloat ("kNextDistance", 0);
		PlayerPrefs.SetInt ("kRetry", 0);

		kSceneManager.ChangeResultScene (distance);
	}
}
