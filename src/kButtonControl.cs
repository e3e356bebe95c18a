/*
 * GUI button control that draws one texture in its frame and carries a method name that the caller
 * can dispatch on when it is pressed.
 */
using UnityEngine;

public class kButtonControl : kControl 
{
	protected Texture2D _image;
	protected Texture2D _highlight;
	protected kControlState _state;
	protected string _methodName;

	public kButtonControl() : base()
	{
	}

	/// <summary>
	/// data is "image;frame;methodName"; the texture is loaded from Resources and cast to
	/// Texture2D.
	/// </summary>
	public kButtonControl(string data, float scale, Vector2 offset)
	{
		string[] first = data.Split (';');
		_image = (Texture2D)Resources.Load(first[0]);
		_frame = kCommon.convertFrame(first[1], scale, offset);
		_methodName = first[2];
	}
	public kControlState state {
		get {
			return _state;
		}
		set {
			_state = value;
		}
	}
	public string methodName {	
		get {
			return _methodName;
		}
	}
	public override void render()
	{
		if(_hidden == true) {
			return;
		}
		// Only _image is drawn, whatever _state holds.
		GUI.DrawTexture(_frame, _image);
	}
}
