/*
 * Shows the how-to screen; releasing a touch anywhere returns to the top scene without firing any
 * control, because the base TouchEnded is not called.
 */
using UnityEngine;

class kManualScene : kScene{
	public kManualScene (string size) : base(size){
	}

	public override void TouchEnded (Vector2 point){
		kSceneManager.ChangeTopScene();
	}
}
