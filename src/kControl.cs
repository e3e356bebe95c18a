/*
 * Base for the k GUI controls: a screen rectangle, a hidden flag, and a render method that draws
 * nothing unless a subclass overrides it.
 */
using UnityEngine;

public class kControl
{
	protected Rect	_frame;
	protected bool	_hidden;

	public kControl()
	{
		_frame = new Rect (0,0,0,0);
		_hidden = false;
	}
	public Rect frame {
		get {
			return _frame;	
		}
		set {
			_frame = value;
		}
	}
	public bool hidden {
		get {
			return _hidden;
		}
		set {
			_hidden = value;
		}
	}
	public virtual void render()
	{

	}
}
