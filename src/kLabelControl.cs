/*
 * GUI text label whose font, size, colour and alignment all come from one semicolon-separated
 * string.
 */
using UnityEngine;

public class kLabelControl : kControl
{
	private GUIStyle _lblStyle;
	private string _text;

	public kLabelControl() : base()
	{
	}

	public kLabelControl(string data, float scale, Vector2 offset): base()
	{
		// Fields, in order: text; frame; font name under Fonts/; size; colour for
		// kCommon.convertColor; alignment as an integer.
		string[] first = data.Split (';');
		_text = first[0];
		_frame = kCommon.convertFrame(first[1], scale, offset);
		float size = float.Parse(first[3]) * scale;

		_lblStyle = new GUIStyle ();
		_lblStyle.font = (Font)Resources.Load("Fonts/"+ first[2]);
		// The size is scaled and truncated, so 15 at scale 1.5 gives 22.5, stored as 22.
		_lblStyle.fontSize = (int)size;
		_lblStyle.normal.textColor = kCommon.convertColor(first[4]);
		// The integer follows TextAnchor's declared order: 0 is upper left, 4 middle centre and 8
		// lower right.
		_lblStyle.alignment = (TextAnchor)(int.Parse(first[5]));
		_lblStyle.fontStyle = FontStyle.Normal;
	}
	public string text {
		get {
			return _text;
		}	
		set {
			_text = value;
		}
	}
	public override void render()
	{
		if(_hidden == true) {
			return;
		}
		GUI.Label(_frame, _text,_lblStyle);
	}
}
