/*
 * Represents one track segment whose "WayPoint" child holds an iTweenPath. It exposes that path's
 * nodes, end point and touch areas, sets up the touch areas for a level once, and scatters
 * collectible prefabs along the path between them. Every path accessor looks the child up again on
 * each call, so the segment must keep children named "WayPoint" and, for getEndPoint, "EndPoint".
 * createDiamond reads the touch-area list, so it belongs after initAreaTouch has filled it; the
 * speed getters depend only on _type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlaformController : MonoBehaviour {

    /// <summary>
    /// Selects which pair of values getBaseSpeed and getMaxSpeed return.
    /// </summary>
    public PlaformType _type;
    /// <summary>
    /// Prefab cloned for each star in createDiamond; the clone must carry a rotate component,
    /// because its position fraction is written into it.
    /// </summary>
    public GameObject mItemPrefabs;
    /// <summary>
    /// Set by initAreaTouch so that later calls leave the touch areas as they are.
    /// </summary>
    private bool loaded;

    public enum PlaformType
    {
        Plaform1 = 0,
        Plaform2 = 1,
    }

    private void OnDrawGizmos() {
    }

    void Start() {
    }

    void Update() {
    }

    public void updateWayPoint(Vector3 offset) {
        transform.FindChild("WayPoint").GetComponent<iTweenPath>().addOffSetForWayPoint(offset);
    }

    public Vector3 getEndPoint() {
        return transform.FindChild("EndPoint").position;
    }

    public Vector3[] getWayPoint() {
        return transform.FindChild("WayPoint").GetComponent<iTweenPath>().nodes.ToArray();
    }

    public void updatePathName()
    {
		// The static counter is shared by every iTweenPath, so each call yields a new name such as
		// path_1, then path_2, across all segments.
		transform.FindChild("WayPoint").GetComponent<iTweenPath>().pathName = "path_"+ (++iTweenPath.mPathCount);
    }

    public AreaTouch getNextAreaTouch() {
       return transform.FindChild("WayPoint").GetComponent<iTweenPath>().getNextAreaTouch();
    }

    public List<AreaTouch> getAreaTouch() {
        return transform.FindChild("WayPoint").GetComponent<iTweenPath>().AreaReceiveTouch;
    }

    /// <summary>
    /// Replaces the path's touch-area list and fills it only once per instance: level 0 gets four
    /// areas, every other level gets six. Each area is built from two bounds, a turn direction and
    /// a trailing 0.
    /// </summary>
    public void initAreaTouch(int level) {
        if (loaded) {
            return;
        }

        iTweenPath mPath = transform.FindChild("WayPoint").GetComponent<iTweenPath>();
        mPath.AreaReceiveTouch = new List<AreaTouch>();
		if (level == 0) {
			mPath.addTouchArea (new AreaTouch (21f, 26f, iTweenPath.RouterDirection.Right, 0));
			mPath.addTouchArea (new AreaTouch (51.2f, 56.78f, iTweenPath.RouterDirection.Left, 0));
			mPath.addTouchArea (new AreaTouch (81.79f, 87.1f, iTweenPath.RouterDirection.Right, 0));
			mPath.addTouchArea (new AreaTouch (120.8f, 127.7f, iTweenPath.RouterDirection.Left, 0));
		} else {
			mPath.addTouchArea(new AreaTouch(21.4f, 26.86f, iTweenPath.RouterDirection.Right, 0));
			mPath.addTouchArea(new AreaTouch(51.6f, 57.08f, iTweenPath.RouterDirection.Left, 0));
			mPath.addTouchArea(new AreaTouch(80.8f, 88.27f, iTweenPath.RouterDirection.Left, 0));
			mPath.addTouchArea(new AreaTouch(120.4f, 127.07f, iTweenPath.RouterDirection.Left, 0));

			mPath.addTouchArea(new AreaTouch(160.7f, 166.2f,  iTweenPath.RouterDirection .Right, 0));
			mPath.addTouchArea(new AreaTouch(198.8f, 205f,  iTweenPath.RouterDirection .Right, 0));
		}
        loaded = true;
    }

    public float getBaseSpeed() {
        // Plaform1 uses base 0.06 and max 0.15; any other type uses 0.04 and 0.10.
        if (_type == PlaformType.Plaform1)
        {
            return 0.06f;
        }
        else
        { 
            return 0.04f;
        }
    }

    public float getMaxSpeed() {
        if (_type == PlaformType.Plaform1) {
            return 0.15f;
        } else {
            return 0.10f;
        }
    }

    /// <summary>
    /// For each touch area, places one or two stars evenly in the gap between the end of the
    /// previous area (or the path start for the first) and the start of this area, so the last star
    /// of each gap sits on the area's start.
    /// </summary>
    public void createDiamond() {
		iTweenPath mPath = transform.FindChild("WayPoint").GetComponent<iTweenPath>();
        float _beginPercent = 0;
        Transform holder = transform.FindChild("Star Holder");
        GameObject starHolder = holder == null ? null : holder.gameObject;
        for (int i = 0; i < mPath.AreaReceiveTouch.Count; i++) {
            // Integer Random.Range excludes 100, so the value is 0..99 and mSize is 1 or 2.
            int mSize = UnityEngine.Random.Range(0, 100) % 2 + 1;

			// Turns this area's bounds into fractions of the whole path length before
			// _beginPercent and _endPercent are read below.
			mPath.AreaReceiveTouch[i].calPercent(iTween.PathLength(mPath.nodes.ToArray()));

            // Example: previous end 0.2, this begin 0.5 and mSize 2 give offSet 0.15, so stars
            // land at 0.35 and 0.5.
            float offSet = (mPath.AreaReceiveTouch[i]._beginPercent - _beginPercent) / mSize;
            // An existing "Star Holder" child is reused; otherwise one is created here and kept
            // for the remaining areas.
            if (starHolder == null)
            {
                starHolder = new GameObject("Star Holder");
            }
            
            starHolder.transform.parent = transform;
			Vector3 posStar = Vector3.zero;
            for (int j = 0; j < mSize; j++)
            {
                float percent = _beginPercent + offSet * (j + 1);
                
				posStar = iTween.PointOnPath(mPath.nodes.ToArray(), percent);
				// Lifts each star 0.9 units above the path.
				posStar+= new Vector3(0,0.9f,0);
                GameObject obj = (GameObject)Instantiate(mItemPrefabs, posStar, Quaternion.identity);
                obj.transform.parent = starHolder.transform;

                rotate mScript = (rotate)obj.GetComponent(typeof(rotate));
                // Gives the star the path fraction it was placed at.
                mScript.mPosPerccentage = percent;
            }

            // The next gap starts where this area ends.
            _beginPercent = mPath.AreaReceiveTouch[i]._endPercent;
        }
    }
}
