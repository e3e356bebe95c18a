// Stand-in for the Unity engine, not the engine itself: drawing, assets, sound and animation. The
// screen is a list of what was drawn, sounds and animations print their names as they play.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	// Records each call of the frame; a button is pressed when a touch ends inside it.
	public static class GUI
	{
		public static void DrawTexture(Rect position, Texture image) {
			Engine.Draw("image " + Engine.Name(image), position);
		}

		/// <summary>
		/// The style is ignored in this stub: only the text and the rect are recorded, with no
		/// font, size or alignment applied.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) {
			Engine.Draw("label \"" + text + "\"", position);
		}

		public static bool Button(Rect position, string text, GUIStyle style) {
			Engine.Draw("button \"" + text + "\"", position);
			if (Input.touchCount == 0 || Input.GetTouch(0).phase != TouchPhase.Ended) {
				return false;
			}
			Vector2 point = Input.GetTouch(0).position;
			// Only the point where the touch ends is tested in this stub, whereas Unity also needs
			// the press to have begun on the same button.
			return position.Contains(new Vector2(point.x, Screen.height - point.y));
		}
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public FontStyle fontStyle;
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight,
	}

	public enum FontStyle
	{
		Normal,
	}

	public class Font : Object
	{
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }

		internal TextAsset(string text) {
			this.text = text;
		}
	}

	public class Texture : Object
	{
	}

	// Pixels run row by row from the bottom left, as in Unity.
	public class Texture2D : Texture
	{
		Color[] pixels;

		internal Texture2D(Color[] pixels) {
			this.pixels = pixels;
		}

		public int mipmapCount {
			get { return 1; }
		}

		public Color[] GetPixels(int miplevel) {
			return (Color[])pixels.Clone();
		}

		public void SetPixels(Color[] colors, int miplevel) {
			pixels = (Color[])colors.Clone();
		}

		/// <summary>
		/// Empty in this stub, whereas in Unity Apply uploads the changed pixels to the graphics
		/// card.
		/// </summary>
		public void Apply() {
		}

		// 8-bit RGB or RGBA, not interlaced.
		internal static Texture2D FromPng(byte[] png) {
			int width = BigEndian(png, 16), height = BigEndian(png, 20), channels = png[25] == 6 ? 4 : 3;
			MemoryStream packed = new MemoryStream(), data = new MemoryStream();
			for (int at = 8; at < png.Length; at += BigEndian(png, at) + 12) {
				if (Encoding.ASCII.GetString(png, at + 4, 4) == "IDAT") {
					packed.Write(png, at + 8, BigEndian(png, at));
				}
			}
			packed.Position = 0;
			new ZLibStream(packed, CompressionMode.Decompress).CopyTo(data);
			byte[] bytes = data.ToArray();
			int stride = width * channels;
			byte[] row = new byte[stride], prior = new byte[stride];
			Color[] pixels = new Color[width * height];
			for (int y = 0; y < height; y++) {
				int filter = bytes[y * (stride + 1)];
				for (int i = 0; i < stride; i++) {
					int a = i >= channels ? row[i - channels] : 0, b = prior[i], c = i >= channels ? prior[i - channels] : 0;
					int pa = Math.Abs(b - c), pb = Math.Abs(a - c), pc = Math.Abs(a + b - 2 * c);
					int paeth = pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
					int[] predicted = { 0, a, b, (a + b) / 2, paeth };
					row[i] = (byte)(bytes[y * (stride + 1) + 1 + i] + predicted[filter]);
				}
				for (int x = 0; x < width; x++) {
					int p = x * channels;
					pixels[(height - 1 - y) * width + x] = new Color(row[p] / 255f, row[p + 1] / 255f, row[p + 2] / 255f, channels == 4 ? row[p + 3] / 255f : 1);
				}
				byte[] swap = prior;
				prior = row;
				row = swap;
			}
			return new Texture2D(pixels);
		}

		static int BigEndian(byte[] bytes, int at) {
			return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
		}
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Gives whichever Camera is found first in this stub, whereas Unity's main is the enabled
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main {
			get { return (Camera)Object.FindObjectOfType(typeof(Camera)); }
		}
	}

	// Drawn only in the editor, so never here.
	public static class Gizmos
	{
		public static Color color;

		public static void DrawSphere(Vector3 center, float radius) {
		}
	}

	public struct RaycastHit
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake;

		/// <summary>
		/// Stays true until Stop in this stub, since clips have no length, whereas in Unity it
		/// turns false when a clip that does not loop has finished.
		/// </summary>
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
			Console.WriteLine("sound " + Engine.Name(clip));
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	public class AnimationClip : Object
	{
	}

	public class AnimationState
	{
		public float speed = 1;
	}

	public enum QueueMode
	{
		CompleteOthers,
	}

	// Holds the clips added to it; each play prints the object's and the clip's names.
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public void AddClip(AnimationClip clip, string newName) {
			states[newName] = new AnimationState();
		}

		public AnimationState this[string name] {
			get {
				AnimationState state;
				states.TryGetValue(name, out state);
				return state;
			}
		}

		public bool Play(string animation) {
			return Show("plays", animation);
		}

		public AnimationState PlayQueued(string animation, QueueMode queue) {
			Show("queues", animation);
			return this[animation];
		}

		public void Stop() {
		}

		bool Show(string verb, string animation) {
			if (!states.ContainsKey(animation)) {
				Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			Console.WriteLine("animation " + name + " " + verb + " " + animation);
			return true;
		}
	}
}
