using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A path of nodes with the turn areas along it, in order; each platform keeps one on its
/// "WayPoint" child, and the rider one for the crash.
/// </summary>
public class iTweenPath : MonoBehaviour {
	public static int mPathCount;
	public string pathName;
	public List<Vector3> nodes = new List<Vector3>();
	public List<AreaTouch> AreaReceiveTouch;
	// -1 until the first area is handed out.
	private int mCurrentAreaIndex = -1;

	public enum RouterDirection {
		Straight,
		Left,
		Right,
		Up,
	}

	public void addOffSetForWayPoint(Vector3 offset) {
		for (int i = 0; i < nodes.Count; i++) {
			nodes[i] += offset;
		}
	}

	public void addTouchArea(AreaTouch area) {
		AreaReceiveTouch.Add(area);
	}

	public List<AreaTouch> getAreaTouchAll() {
		return AreaReceiveTouch;
	}

	/// <summary>
	/// Hands out the areas in order, one a call; after the last it gives null.
	/// </summary>
	public AreaTouch getNextAreaTouch() {
		mCurrentAreaIndex++;
		if (mCurrentAreaIndex < AreaReceiveTouch.Count) {
			return AreaReceiveTouch[mCurrentAreaIndex];
		}
		return null;
	}

	public int getCurrentAreaIndex() {
		return mCurrentAreaIndex;
	}
}
