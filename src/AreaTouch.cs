/*
 * Holds one turn area of a path as distances along it, plus the direction the player must choose
 * there. calPercent turns those distances into 0..1 fractions of a given path length, so it must
 * run before any percent field is read.
 */
using UnityEngine;

[System.Serializable]
public class AreaTouch : ScriptableObject{

	[SerializeField,HideInInspector]
	public float _beginLength;
	[SerializeField,HideInInspector]
	public float _endLength;
	[SerializeField,HideInInspector]
	public float _endJumpLength;

	[SerializeField,HideInInspector]
	public float _beginPercent;
	[SerializeField,HideInInspector]
	public float _endPercent;
	[SerializeField,HideInInspector]
	public float _endJumpPercent;
	
	[SerializeField,HideInInspector]
	public iTweenPath.RouterDirection correctDirection;

	public AreaTouch(float beginLength,float endLength, iTweenPath.RouterDirection dir, float endJumpLength = 0){
		_beginLength = beginLength;
		_endLength = endLength;
		_endJumpLength = endJumpLength;
		correctDirection = dir;
	}

	/// <summary>
	/// For example, a begin length of 30 on a path of length 120 gives a begin percent of 0.25.
	/// Only Up areas keep a separate jump end; every other direction reuses the end percent.
	/// </summary>
	public void calPercent(float pathLength){
		_beginPercent = _beginLength / pathLength;
		_endPercent = _endLength/ pathLength;
		if(correctDirection == iTweenPath.RouterDirection.Up){
			_endJumpPercent = _endJumpLength/ pathLength;
		}else{
			_endJumpPercent = _endPercent;
		}
	}
}
