// Replacement for the iTween library, not the library itself: written from the game's own calls,
// with only the members that the game uses. Each tween is an iTween component on the object that
// it moves, so the engine's frame loop drives it in game time.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInCubic,
		easeOutQuad,
		linear,
	}

	public enum LoopType
	{
		none,
		pingPong,
	}

	Hashtable args;
	float delay, time, elapsed;
	bool stopped, fade;
	Func<Action<float>> launch;
	Action<float> apply;

	/// <summary>
	/// An odd argument count silently drops the last key here, where iTween logs an error and
	/// returns null.
	/// </summary>
	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	// One smooth curve through every node, measured along its length.
	public static float PathLength(Vector3[] path) {
		return Length(Curve(path));
	}

	// The point at that share of PathLength along the curve.
	public static Vector3 PointOnPath(Vector3[] path, float percent) {
		List<Vector3> points = Curve(path);
		float left = Mathf.Clamp01(percent) * Length(points);
		for (int i = 1; i < points.Count; i++) {
			float step = Vector3.Distance(points[i - 1], points[i]);
			if (left <= step && step > 0) {
				return Vector3.Lerp(points[i - 1], points[i], left / step);
			}
			left -= step;
		}
		return points[points.Count - 1];
	}

	static float Length(List<Vector3> points) {
		float length = 0;
		for (int i = 1; i < points.Count; i++) {
			length += Vector3.Distance(points[i - 1], points[i]);
		}
		return length;
	}

	// Catmull-Rom through the nodes, with the ends mirrored so the curve starts and ends on them.
	static List<Vector3> Curve(Vector3[] path) {
		List<Vector3> points = new List<Vector3>();
		for (int i = 0; i + 1 < path.Length; i++) {
			Vector3 a = i > 0 ? path[i - 1] : path[0] * 2 - path[1], b = path[i], c = path[i + 1];
			Vector3 d = i + 2 < path.Length ? path[i + 2] : path[i + 1] * 2 - path[i];
			for (int s = 0; s < 20; s++) {
				float u = s / 20f;
				points.Add(((-a + b * 3 - c * 3 + d) * (u * u * u) + (a * 2 - b * 5 + c * 4 - d) * (u * u) + (c - a) * u + b * 2) * 0.5f);
			}
		}
		points.Add(path[path.Length - 1]);
		return points;
	}

	// A fade with the same arguments as the one running there is dropped; other ones replace it.
	public static void FadeTo(GameObject target, Hashtable args) {
		foreach (iTween running in target.GetComponents<iTween>()) {
			if (!running.stopped && running.fade) {
				if (Same(running.args, args)) {
					return;
				}
				running.Halt();
			}
		}
		GUITexture texture = target.GetComponent<GUITexture>();
		iTween tween = Launch(target, args);
		float to = tween.Float("alpha", 0);
		tween.fade = true;
		tween.launch = () => {
			float from = texture.color.a;
			return e => {
				Color color = texture.color;
				color.a = from + (to - from) * e;
				texture.color = color;
			};
		};
	}

	public static void MoveBy(GameObject target, Hashtable args) {
		iTween tween = Launch(target, args);
		Vector3 by = new Vector3(tween.Float("x", 0), tween.Float("y", 0), tween.Float("z", 0));
		float done = 0;
		// Adds the offset along the parent's axes. iTween's MoveBy defaults to the object's own
		// axes.
		tween.launch = () => e => {
			target.transform.localPosition += by * (e - done);
			done = e;
		};
	}

	// Along "path" from its first node.
	public static void MoveTo(GameObject target, Hashtable args) {
		iTween tween = Launch(target, args);
		Vector3[] path = (Vector3[])tween.args["path"];
		tween.launch = () => e => target.transform.position = PointOnPath(path, e);
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time) {
		iTween tween = Launch(target, Hash("time", time));
		tween.launch = () => {
			Vector3 start = target.transform.localPosition;
			// Each frame gets a fresh random offset of full size, whereas iTween's shake shrinks
			// toward the end.
			return e => target.transform.localPosition = e < 1 ? start + Shake(amount) : start;
		};
	}

	public static void ShakeRotation(GameObject target, Vector3 amount, float time) {
		iTween tween = Launch(target, Hash("time", time));
		tween.launch = () => {
			Quaternion start = target.transform.localRotation;
			return e => {
				Vector3 turn = e < 1 ? Shake(amount) : Vector3.zero;
				target.transform.localRotation = start * Quaternion.Euler(turn.x, turn.y, turn.z);
			};
		};
	}

	public static void MoveUpdate(GameObject target, Vector3 position, float time) {
		target.transform.position = Vector3.Lerp(target.transform.position, position, Time.deltaTime / time);
	}

	// Ends the tweens without their callbacks.
	public static void Stop(GameObject target) {
		Stop(target, false);
	}

	public static void Stop(GameObject target, bool includechildren) {
		foreach (iTween tween in target.GetComponents<iTween>()) {
			tween.Halt();
		}
		if (includechildren) {
			foreach (Transform child in target.transform) {
				Stop(child.gameObject, true);
			}
		}
	}

	static iTween Launch(GameObject target, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		tween.time = tween.Float("time", 1);
		tween.delay = tween.Float("delay", 0);
		return tween;
	}

	static bool Same(Hashtable running, Hashtable args) {
		if (running.Count != args.Count) {
			return false;
		}
		foreach (DictionaryEntry entry in args) {
			if (!running.ContainsKey(entry.Key) || !Equals(running[entry.Key], entry.Value)) {
				return false;
			}
		}
		return true;
	}

	static Vector3 Shake(Vector3 amount) {
		return new Vector3(UnityEngine.Random.Range(-amount.x, amount.x), UnityEngine.Random.Range(-amount.y, amount.y), UnityEngine.Random.Range(-amount.z, amount.z));
	}

	float Float(string key, float fallback) {
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	void Halt() {
		stopped = true;
		Destroy(this);
	}

	void Update() {
		if (stopped) {
			return;
		}
		if (delay > 0) {
			delay -= Time.deltaTime;
			return;
		}
		if (apply == null) {
			apply = launch();
		}
		elapsed += Time.deltaTime;
		bool pingPong = Equals(args["looptype"], LoopType.pingPong);
		float t = elapsed / time;
		t = pingPong ? 1 - Math.Abs(t % 2 - 1) : Math.Min(t, 1);
		apply(Ease(t));
		Send("onupdate", "onupdatetarget", "onupdateparams");
		if (!pingPong && elapsed >= time) {
			Halt();
			Send("oncomplete", "oncompletetarget", "oncompleteparams");
		}
	}

	float Ease(float t) {
		if (Equals(args["easetype"], EaseType.easeInCubic)) {
			return t * t * t;
		}
		if (Equals(args["easetype"], EaseType.easeOutQuad)) {
			return t * (2 - t);
		}
		// Any other or missing easetype is linear here. iTween defaults to easeOutExpo.
		return t;
	}

	void Send(string callback, string target, string param) {
		if (args.ContainsKey(callback)) {
			GameObject receiver = args[target] as GameObject ?? gameObject;
			receiver.SendMessage((string)args[callback], args[param]);
		}
	}
}
