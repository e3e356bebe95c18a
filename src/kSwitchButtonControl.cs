/*
 * Two-state button whose data is "onImage;offImage;frame;methodName". It draws the on or off image
 * according to its state, and its handler is reached through the inherited method name.
 */
using UnityEngine;

public class kSwitchButtonControl : kButtonControl {
	private Texture2D _offImage, _offHighlight;
	private bool _isOn;
	public kSwitchButtonControl() {
	}

	public kSwitchButtonControl(string data, float scale, Vector2 offset) {

		string[] strs = data.Split (new char[]{';'});
		
		_image = (Texture2D) Resources.Load (strs[0]);
		_offImage = (Texture2D) Resources.Load (strs[1]);
		
		_frame = kCommon.convertFrame(strs[2], scale, offset);
		_methodName = strs[3];
		
		// Starts off; kTopScene.setupSoundButton then syncs it with the manager's sound flag.
		_isOn = false;
	}

	public bool isOn{
		get{ return _isOn;}
	}

	public void switchState(){
		_isOn = !_isOn;
	}

	public void switchState(bool nIsOn){
		_isOn = nIsOn;
	}

	public override void render (){
		if (_hidden)
			return;

		if (_isOn) {
			GUI.DrawTexture (_frame, _image);
		} else {
			GUI.DrawTexture (_frame, _offImage);
		}
	
	}
}
