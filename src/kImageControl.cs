/*
 * GUI control that draws one texture loaded from Resources in a fixed frame while it is not
 * hidden.
 */
using UnityEngine;

public class kImageControl : kControl 
{
	private Texture _image;
	private kControlState _state;
	public kImageControl() : base()
	{
	}

	/// <summary>
	/// data is "image;frame"; any fields after the second are ignored.
	/// </summary>
	public kImageControl(string data, float scale, Vector2 offset)
	{
		string[] first = data.Split (';');
		_image = (Texture2D)Resources.Load(first[0]);
		_frame = kCommon.convertFrame(first[1], scale, offset);
	}
	public override void render()
	{
		if(_hidden == true) {
			return;
		}
		GUI.DrawTexture(_frame, _image);
	}
}
