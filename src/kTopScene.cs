/*
 * Title screen whose buttons start the game, open the manual, toggle sound, and open ad, review,
 * sharing and leaderboard views; most of them also log an analytics event. Each handler is found
 * by the method name given in the TopScene layout.
 */
using UnityEngine;

class kTopScene : kScene {

	public kTopScene (string size) : base(size){
	}

	public void setupSoundButton(){
		// The sound switch must be the second control of the layout; ShowScene calls this right
		// after parsing.
		kSwitchButtonControl ctrl = (kSwitchButtonControl)_controls [1];

		ctrl.switchState (kSceneManager.GetSound());
	}

	/// <summary>
	/// Takes a kSwitchButtonControl because the scene passes the pressed control itself; the
	/// toggled state becomes the manager's sound flag.
	/// </summary>
	public void btnSound_Click(kSwitchButtonControl sender){
		sender.switchState ();

		kSceneManager.SetSound(sender.isOn);
	}
	
	public void btnMrdAstaWall_Click(kButtonControl sender){
		kAdvManager s = kSceneManager.shareInstanse().advManager;
		s.showMrdAstaWall ();
	}
	
	public void btnManual_Click(kButtonControl sender){
		// The new scene is shown before the analytics calls run.
		kSceneManager.ChangeManualScene ();
		kAdvManager s = kSceneManager.shareInstanse().advManager;
		s.GASendEvent (kGAViewType.top, kGALabelType.EventHowToID);
		s.GASendView (kGAViewType.howto);
	}
	
	
	public void btnReview_Click(kButtonControl sender){
		kAdvManager s = kSceneManager.shareInstanse().advManager;
		s.showReview ();
		s.GASendEvent (kGAViewType.top, kGALabelType.EventReviewID);
	}
	
	public void btnTwitter_Click(kButtonControl sender){
		kAdvManager s = kSceneManager.shareInstanse().advManager;
		s.showTwitter ();
		s.GASendEvent (kGAViewType.top, kGALabelType.EventTwitterID);
	}

	
	public void btnPlayGame_Click(kButtonControl sender){
		kSceneManager.ChangeGameScene ();
	}
	
	public void btnLeaderboard_Click(kButtonControl sender){
		kAdvManager s = kSceneManager.shareInstanse().advManager;
		s.showLeaderboard ();
		s.GASendEvent(kGAViewType.top, kGALabelType.EventLeaderBoard);
		s.GASendView (kGAViewType.ranking);
	}
	
	public void btnMiberixGame_Click(kButtonControl sender){
		kAdvManager s = kSceneManager.shareInstanse().advManager;
		s.showMiberixGame ();
		s.GASendEvent (kGAViewType.top, kGALabelType.EventMiberixID);
		s.GASendView (kGAViewType.miberixgames);
	}
	
	public void btnGamefeat_Click (kButtonControl sender){
		kAdvManager s = kSceneManager.shareInstanse().advManager;
		s.showGameFeat ();
	}
}
