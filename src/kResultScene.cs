/*
 * Result screen that shows the distance, the stored best score and a rank image. Its buttons
 * restart, return to the top scene, share the score or open ad offers, and most of them also send
 * analytics.
 */
using UnityEngine;

class kResultScene : kScene {

	private int _score;

	public kResultScene(string size) : base (size){
		kAdvManager s = kSceneManager.shareInstanse().advManager;
		s.GASendView(kGAViewType.result);

	}

	/// <summary>
	/// Reads controls 2, 3 and 4 by index, so it must run after the layout has been parsed.
	/// </summary>
	public void setScore(int score){
		_score = score;
		Debug.Log("score result " + score);
		kLabelControl ctrl = (kLabelControl)_controls[2];
		ctrl.text = score.ToString() + " m";

		kLabelControl bestCtrl = (kLabelControl)_controls[3];
		bestCtrl.text = "Best: " + kCommon.getBestScore() + " m";

		kSelectionImageControl textureCtrl = (kSelectionImageControl) _controls[4];

		// Picks the rank image by threshold: 1500 gives index 2, and 3000 or more gives 4, so the
		// control needs at least five texture paths.
		if (_score < 500) {
			textureCtrl.setIndex(0);
		} else if (_score < 1000) {
			textureCtrl.setIndex(1);
		} else if (_score < 2000) {
			textureCtrl.setIndex(2);
		} else if (_score < 3000) {
			textureCtrl.setIndex(3);
		} else {
			textureCtrl.setIndex(4);
		}
		
	}

	public void btnRestart_Click(kButtonControl sender){
		kSceneManager.ChangeGameScene();
	}
	
	public void btnTop_Click(kButtonControl sender){
		kSceneManager.ChangeTopScene();

		kAdvManager s = kSceneManager.shareInstanse().advManager;
		s.GASendEvent(kGAViewType.result, kGALabelType.EventTopID);
		s.GASendView(kGAViewType.top);
	}

	public void btnGamefeat_Click (kButtonControl sender){
		kAdvManager s = kSceneManager.shareInstanse().advManager;
		s.showGameFeat ();
	}

	public void btnMiberixGame_Click(kButtonControl sender){
		kAdvManager s = kSceneManager.shareInstanse().advManager;
		s.showMiberixGame ();
		s.GASendEvent(kGAViewType.result, kGALabelType.EventMiberixID);
		s.GASendView (kGAViewType.miberixgames);
	}

	public void btnTwitter_Click(kButtonControl sender){
		//post twitter
		kAdvManager s = kSceneManager.shareInstanse().advManager;
		// Shares whatever score setScore last stored.
		s.showTwitter (_score);
		s.GASendEvent(kGAViewType.result, kGALabelType.EventTwitterID);
	}

	public void btnLine_Click(kButtonControl sender){
		//post line
		kSceneManager.shareInstanse().advManager.showLine(_score);
	}

}
