/*
 * Builds the in-game overlay from the StopScene layout. The first four controls form the HUD that
 * is always shown, with the score at index 2 and gems at index 3. The remaining controls form a
 * pause panel that stays hidden until btnPause. A full-screen manual image can replace every
 * control and is dismissed by the next touch. Pausing saves Time.timeScale and sets it to 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;

class kGameScene : kScene {
	private float _lastTimeScale;
	private bool _isShowManual;
	Texture2D _manualTexture;
	Rect _manualFrame;

	private bool _lockTouch;

	Controller obj;

	public kGameScene(string size) : base (size) {
		_controls = new List<kControl> ();
		
		
		//parsing controls
		Vector2 offset = Vector2.zero;
		
		TextAsset asset = (TextAsset)Resources.Load ("Basecode/Datas/StopScene");
		XmlReader reader = XmlReader.Create (new StringReader (asset.text));
		
		int i = 0;
		while (reader.Read()) {
			if (reader.Name == "control") {
				if (reader.AttributeCount == 0)
					continue;
				System.Type type = System.Type.GetType (reader.GetAttribute ("class"));
				if (type != null) {
					string data = reader.GetAttribute ("data");
					kControl ctrl;
					
					// Controls after the fourth are placed relative to the centered panel and
					// start hidden; hiddenStopScene toggles exactly this range.
					if (i < 4) {			
						ctrl = (kControl)System.Activator.CreateInstance (type, new object[]{data, _scale, _scaleOffset});
					} else {
						ctrl = (kControl)System.Activator.CreateInstance (type, new object[]{data, _scale, offset});
						ctrl.hidden = true;
					}
					addControl (ctrl);
				}
				
				i++;
				
			} else if (reader.Name == "Scene") {
				if (reader.AttributeCount == 0)
					continue;
				kSize sceneSize = kCommon.convertSize (reader.GetAttribute ("size"), _scale);
				
				// Centers the panel inside the scaled scene: a scene 1152 wide with a panel 900
				// wide gives x equal to the scene offset plus 126. Only controls read after the
				// Scene element get this offset.
				offset.x = _scaleOffset.x + (_size.width - sceneSize.width) / 2;
				offset.y = _scaleOffset.y + (_size.height - sceneSize.height) / 2;
			}
		}
		
		//create manual
		_manualTexture = (Texture2D) Resources.Load("Basecode/Images/ManualScene");
		_isShowManual = false;
		_manualFrame = kCommon.fullScreen(_scaleOffset);

		Handheld.StopActivityIndicator ();
	}

	public override bool TouchBegan (Vector2 point){
		// While the manual is shown, a touch only dismisses it and never reaches the controls.
		if (_isShowManual) {
			_isShowManual = false;
		} else {
			base.TouchBegan (point);
			return true;
		}
		
		return true;
	}

	public override void render (){
		if (_isShowManual) {
			GUI.DrawTexture(_manualFrame, _manualTexture);
		} else {
			base.render();
		}
	}

	public void btnPause_Click(kButtonControl sender){
		// A zero time scale means the game is already paused, so a second press cannot overwrite
		// the saved scale with 0.
		if (Time.timeScale == 0 || _lockTouch)
						return;

		hiddenStopScene (false);
		
		_lastTimeScale = Time.timeScale;
		Time.timeScale = 0;
		
		kSceneManager.pauseGame ();
	}
	
	public void btnResume_Click(kButtonControl sender){
		hiddenStopScene (true);
		
		kSceneManager.resumeGame ();
		
		Time.timeScale = _lastTimeScale;
	}
	
	public void btnManual_Click(kButtonControl sender){
		_isShowManual = true;
	}
	
	public void btnTop_Click(kButtonControl sender){
		Debug.Log ("btnTop_Click()");
		// Restores the scale saved on pause so that later scenes do not stay frozen.
		Time.timeScale = _lastTimeScale;
		
		//go to Top Scene
		kSceneManager.ChangeTopScene ();
	}

	public void setScore(int score){
		kLabelControl ctrl = (kLabelControl)_controls [2];
		ctrl.text = "" + score + "m";
	}

	public void setLockTouch(bool isLockTouch){
		_lockTouch = isLockTouch;
	}

	public void setGems(int gem){
		kLabelControl ctrl = (kLabelControl)_controls [3];
		ctrl.text = gem.ToString ();
	}

	public void showManual(){
		_isShowManual = true;
	}

	public void hideManual(){
		_isShowManual = false;
	}
	
	#region PrivateMethod
	private void hiddenStopScene(bool isHidden){
		int sz = _controls.Count;
		for (int i = 4; i < sz; i++) {
			_controls[i].hidden = isHidden;  
		}
	}
	#endregion



}
