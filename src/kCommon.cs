/*
 * Static helpers parse the comma-separated layout strings into positions, sizes, frames and
 * colors, multiplying each number by a scene's scale factor. They also wrap the PlayerPrefs keys
 * for the best score and the gem count. In sizes and frames the token "*" means the full screen
 * dimension and is not scaled.
 */
using UnityEngine;
using System;
using System.Text;

class kCommon {
	
	#region PUBLIC_METHOD
	public static Vector2 convertPosistion(string strPos){
		return convertPosistion (strPos, 1f);
	}
	

	/// <summary>
	/// Expects exactly two comma-separated numbers: "10,20" with scale 1.5 gives (15, 30). A
	/// malformed number makes float.Parse throw.
	/// </summary>
	public static Vector2 convertPosistion(string strPos, float scale){
		string[] strs = strPos.Split (new char [] {','});
		if (strs.Length != 2) 
			throw new ArgumentException ("String input must be \"**,**\"");
		
		Vector2 position = new Vector2 ();
		
		
		position.x = float.Parse (strs [0]) * scale;
		position.y = float.Parse (strs [1]) * scale;
		
		return position;
	}
	
	public static kSize convertSize(string strSize){
		return convertSize (strSize, 1f);
	}
	
	public static kSize convertSize(string strSize, float scale){
		kSize size = new kSize ();
		
		string[] strs = strSize.Split (new char [] {','});
		if (strs.Length != 2) 
			throw new ArgumentException ("String input must be \"**,**\"");
		
		// Only the first part is checked, so "*,5" also yields the full screen size and the second
		// part is ignored.
		if (strs [0] == "*") {
			size.width = Screen.width;
			size.height = Screen.height;
		} else {
			size.width = float.Parse (strs [0]) * scale;
			size.height = float.Parse (strs [1]) * scale;
		}
		
		return size;
	}
	
	public static Rect convertFrame(string rect){
		return convertFrame (rect, 1f, Vector2.zero);
	}
	
	public static Rect convertFrame(string rect, float scale, Vector2 offset){
		string[] strs = rect.Split (new char[] {','});
		
		Rect frame = new Rect ();
		
		// Any part count other than four leaves the frame all zero instead of throwing. Example:
		// "10,20,*,40" with scale 2 and offset (5,0) gives x 25, y 40, the screen width and height
		// 80.
		if (strs.Length == 4) {
			
			frame.x = float.Parse (strs [0]) * scale + offset.x;
			frame.y = float.Parse (strs [1]) * scale + offset.y;
			
			if (strs [2] == "*") {
				frame.width = Screen.width;
			} else {
				frame.width = float.Parse (strs [2]) * scale;
			}
			
			if (strs [3] == "*") {
				frame.height = Screen.height;
			} else {
				frame.height = float.Parse (strs [3]) * scale;
			}
		} 
		return frame;
	}
	
	public static Rect fullScreen(Vector2 offset) {
		Rect rect = new Rect ();
		
		rect.x = offset.x;
		rect.y = offset.y;
		// Width grows by twice the offset's magnitude so the rect still reaches the far edge: an x
		// offset of -20 on an 800 wide screen gives x -20 and width 840, covering -20 to 820.
		rect.width = Screen.width + Mathf.Abs (offset.x * 2);
		rect.height = Screen.height + Mathf.Abs (offset.y * 2);
		
		return rect;
	}
	
	/// <summary>
	/// Clones the texture and darkens every mip level by offsetColor (about 0.196) per channel,
	/// leaving the input unchanged; Apply then uploads the edited pixels.
	/// </summary>
	public static Texture2D createHighlight(Texture2D input) {
		Texture2D output = (Texture2D) GameObject.Instantiate (input);
		int mipmapCount = input.mipmapCount;
		
		for (int level = 0; level < mipmapCount; level++) {
			Color[] colors = output.GetPixels (level);
			
			int szColor = colors.Length;
			for (int i = 0; i < szColor; i++) {
				
				colors [i].r -= offsetColor;
				colors [i].b -= offsetColor;
				colors [i].g -= offsetColor;
			}
			output.SetPixels (colors, level);
		}
		
		output.Apply ();
		
		return output;
	}
	
	public static Color convertColor(string data) {
		string[] strs = data.Split (new char[] {','});
		
		// Layout data writes a decimal point whatever the device's locale.
		System.Globalization.CultureInfo invariant = System.Globalization.CultureInfo.InvariantCulture;
		Color color = new Color(float.Parse(strs[0], invariant), float.Parse(strs[1], invariant), float.Parse(strs[2], invariant), float.Parse(strs[3], invariant));
		return color;
	}
	
	
	public static int getBestScore(){
		return PlayerPrefs.GetInt ("score");
	}
	
	public static void saveBestScore(int score){
		// GetInt yields 0 when the key is absent, so a first score of 0 or less is never written.
		if (PlayerPrefs.GetInt ("score") < score) {
			PlayerPrefs.SetInt ("score", score);
		}
	}
	
	
	public static int getGem(){
		return PlayerPrefs.GetInt ("kGem", 0);
	}
	
	/// <summary>
	/// A negative amount spends gems, which is how the continue scene pays for a retry.
	/// </summary>
	public static void addGem(int nGem){
		int gem = PlayerPrefs.GetInt ("kGem");
		gem += nGem;
		PlayerPrefs.SetInt ("kGem", gem);
	}
	
	public static void resetGem(int nGem){
		// Zero or negative counts are ignored and the stored value stays as it was.
		if (nGem > 0) {
			PlayerPrefs.SetInt ("kGem", nGem);
		}
	}
	
	
	public static Vector3 convertGUIPosition (float x, float y){
		float w = Screen.width;
		float h = Screen.height;
		
		Vector3 point = Vector3.zero;
		
		// Turns GUI pixels (origin top-left) into fractions of the screen with y measured from the
		// bottom: (400, 150) on an 800x600 screen gives (0.5, 0.75).
		point.x = x / w;
		point.y = 1 - y / h;
		
		return point;
	}


	#endregion //PUBLIC_METHOD

	public static string DecodeFromUtf8(string str)
	{
		int szStr = str.Length;
		byte[] bytes = new byte[szStr];
		
		for (int i = 0; i < szStr; i++) {
			// Each character keeps only its low eight bits, so the string is read as one byte per
			// char and those bytes are decoded as UTF-8.
			bytes[i] = (byte)(str[i]);
		}
		return Encoding.UTF8.GetString(bytes, 0, szStr);
	}

	#region PRIVATE_METHOD
	private static float offsetColor = 50 / 255.0f;
	
	#endregion
}
