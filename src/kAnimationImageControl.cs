/*
 * Flipbook GUI control that cycles through textures loaded from a comma list, switching to the
 * next one after a fixed duration in seconds and wrapping to the first.
 */
using UnityEngine;

public class kAnimationImageControl : kControl 
{
	private Texture[] _textures;
	private float _eplased;
	private float _duration;
	private int	 _curIndex;
	private int	 _count;

	public kAnimationImageControl() : base()
	{
	}

	/// <summary>
	/// data is "img1,img2,...;frame;duration": a comma list of Resources paths, a frame string for
	/// kCommon.convertFrame, and a float.
	/// </summary>
	public kAnimationImageControl(string data, float scale, Vector2 offset)
	{
		string[] first = data.Split (';');
		string[] images = first[0].Split(new char[]{','});
		_count = images.Length;
		_textures = new Texture[_count];
		for(int i=0; i<_count; i++) {
			_textures[i] = (Texture)Resources.Load(images[i]);
		}
		_frame = kCommon.convertFrame(first[1], scale, offset);
		_curIndex = 0;
		// Starting _eplased at _duration makes the first render advance at once, so with three
		// images the draw order is 1, 2, 0, 1 and so on.
		_eplased = _duration = float.Parse(first[2]);
	}
	public override void render()
	{
		if(_hidden == true) {
			return;
		}
		// With a duration of 0 or less nothing is drawn.
		if(_duration > 0) {
			if(_eplased >= _duration) {
				_eplased = 0;
				_curIndex ++;
				if(_curIndex >= _count) {
					_curIndex = 0;
				}
			}
			_eplased += Time.deltaTime;
			GUI.DrawTexture(_frame, _textures[_curIndex]);
		}
	}
}
