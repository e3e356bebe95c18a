/*
 * Image control that shows one of several textures, chosen by index; its data is
 * "path,path,...;frame".
 */
using UnityEngine;

public class kSelectionImageControl : kImageControl {
	private string[] _textures;
	private Texture2D _curTexture;
	public kSelectionImageControl (){
	}

	public kSelectionImageControl (string data, float scale, Vector2 offset){
		string[] strs = data.Split (new char[]{';'});
		_textures = strs[0].Split (new char[]{','}); 
		_frame = kCommon.convertFrame(strs[1], scale, offset);
	}

	public void setIndex(int index){
		// The index must fall within the path list, and a path Resources cannot load leaves
		// nothing drawn.
		_curTexture = (Texture2D) Resources.Load (_textures[index]);
	}

	public override void render (){
		if (_hidden) return;
		if (_curTexture != null) {
			GUI.DrawTexture(_frame, _curTexture);
		}
	}
}
