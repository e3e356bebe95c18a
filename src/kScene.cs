/*
 * Base scene that holds an ordered list of controls, drawn first to last and scaled so a layout at
 * design size covers the whole screen. Touches run a capture cycle. TouchBegan captures the
 * topmost visible control under the point. TouchMoved toggles that control's highlight against an
 * enlarged hit area. TouchEnded inside that area calls, through reflection, the public scene
 * method named by the button.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class kScene : kProtocol {
	protected kSceneType _type;
	protected List<kControl> _controls;
	
	protected int _controlIndex;
	
	protected Rect _controlFrame;
	
	protected kSize _size;
	public kSize size {
		get{return _size;}
		set {
			_size = value;
			
			float sw = Screen.width;
			float sh = Screen.height;
			
			float kx = sw / _size.width;
			float ky = sh / _size.height;
			
			// The larger factor makes the layout cover the screen and overflow on one axis. For
			// 768x1280 on a 1080x1920 screen, kx is 1.40625 and ky is 1.5, so the scale is 1.5,
			// the size becomes 1152x1920 and the offset is (-36, 0).
			_scale = Mathf.Max(kx, ky);
			
		
			// This margin is static, so it follows whichever scene last set its size.
			s_OffsetBound = s_BaseOffsetBound * _scale;
			
			_size.width *= _scale;
			_size.height *= _scale;
			
			_scaleOffset.x = (sw - _size.width) / 2;
			_scaleOffset.y = (sh - _size.height) / 2;
		}
	}
		
	protected float _scale;
	public float scale{
		get {return _scale;}
	}
	
	protected Vector2 _scaleOffset;
	public Vector2 scaleOffset {
		get {return _scaleOffset;}
	}
	
	
	private static float s_BaseOffsetBound = 30;
	private static float s_OffsetBound = 30;
	
	/// <summary>
	/// Scenes must be built from a size string; this overload only throws.
	/// </summary>
	public kScene () {
		throw new System.ArgumentException("Doesn't support this method");
	}
	
	public kScene (string size) {
		_controls = new List<kControl>();
		
		this.size = kCommon.convertSize(size);
	}
	
	
	public kSceneType type {
		get{return _type;}
	}
	
	public List<kControl> controls{
		get {return _controls;}
	}	
	
	public void addControl (kControl control){
		_controls.Add (control);
	}
		
	public void insertView (kControl control, int index){
		// Only the index of an existing item is accepted, so appending at Count is ignored.
		if (0 <= index && index < _controls.Count) {
			_controls.Insert(index, control);
		}
	}
	
	public kControl viewAtIndex (int index){
		if (0 <= index && index < _controls.Count){
			return _controls[index];
		}
		return null;
	}
	
	public int indexOfView(kControl control) {
		int index = 0;
		foreach (kControl obj in _controls) {
			if (obj == control)
				return index;
			index++;
		}
		return -1;
	}
	
	public void removeView(kControl control) {
		_controls.Remove(control);
	}
	
	public void removeViewAtIndex(int index) {
		_controls.RemoveAt(index);
	}
	
	
	public virtual bool TouchBegan(Vector2 point) {
		// Walks backwards so the control drawn last, which is on top, wins the hit test.
		for (int i = _controls.Count - 1; i >= 0; i--) {
			kControl ctrl = _controls[i];
			
			if (ctrl.hidden)
				continue;
			
			Rect ctrlRect = ctrl.frame;
			
			if (ctrlRect.Contains(point)) {
				
				_controlIndex = i;
				_controlFrame = ctrlRect;
				
				//enlarge bound
				_controlFrame.x -= s_OffsetBound;
				_controlFrame.y -= s_OffsetBound;
				_controlFrame.width += s_OffsetBound * 2;
				_controlFrame.height += s_OffsetBound * 2;
				
				if (ctrl is kButtonControl) {
					((kButtonControl)ctrl).state = kControlState.Highlighted;
				} else if (ctrl is kSwitchButtonControl) {
					((kSwitchButtonControl)ctrl).state = kControlState.Highlighted;
				}
				
				return true;
			}
			
		}
		
		// -1 means no control is captured, so the following moves and releases do nothing.
		_controlIndex = -1;
		return false;
	}
	
	public virtual void TouchMoved(Vector2 point) {
		if (_controlIndex != -1) {
			kControl ctrl = _controls[_controlIndex];
			if (_controlFrame.Contains(point)) {
				if (ctrl is kButtonControl) {
					((kButtonControl)ctrl).state = kControlState.Highlighted;
				} else if (ctrl is kSwitchButtonControl) {
					((kSwitchButtonControl)ctrl).state = kControlState.Highlighted;
				}
			} else {
				if (ctrl is kButtonControl) {
					((kButtonControl)ctrl).state = kControlState.OutOfBound;
				} else if (ctrl is kSwitchButtonControl) {
					((kSwitchButtonControl)ctrl).state = kControlState.OutOfBound;
				}
			}
		}
	}
	
	public virtual void TouchEnded(Vector2 point) {
		if (_controlIndex != -1) {
			// Releasing outside the enlarged frame cancels the press without calling the handler.
			if (_controlFrame.Contains(point)){
				ThrowTouchEvent(_controls[_controlIndex]);
			}
			
			_controlIndex = -1;
		}
	}
	
	public virtual void render() {
		foreach (kControl ctrl in _controls) {
			ctrl.render();
		}
	}
	
	
	#region PrivateMethod
	private void ThrowTouchEvent(kControl ctrl){
		if (ctrl is kButtonControl){
			kButtonControl ctrlButton = (kButtonControl)ctrl;
			ctrlButton.state = kControlState.Normal;
			
			// The handler is looked up on the concrete scene type and receives the control itself,
			// so its parameter must accept that control's type. A missing method is skipped
			// silently.
			MethodInfo method = GetType().GetMethod(ctrlButton.methodName);
			
			if (method != null) {
				object[] parameter = new object[1];
				parameter[0] =  ctrl;
				method.Invoke(this, parameter);
			}
			
		} else if (ctrl is kSwitchButtonControl) {
			kSwitchButtonControl ctrlButton = (kSwitchButtonControl)ctrl;
			ctrlButton.state = kControlState.Normal;
			Debug.Log ("DDDD " + ctrlButton.methodName);
			MethodInfo method = GetType ().GetMethod(ctrlButton.methodName);
			
			if (method != null){
				object[] parameter = new object[1];
				parameter[0] = ctrl;
				method.Invoke(this, parameter);
			}
		}
		
		
	}	
	#endregion
}
