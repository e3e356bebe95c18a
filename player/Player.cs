using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// The start: does the engine's part for the game. It builds the boot scene, registers the level
/// "GameScene", then runs frames on the commands read one a line and prints the screen after each.
/// </summary>
public static class Player {

	public static void Main() {
		Console.WriteLine("--- boot");
		Boot();
		Console.WriteLine(Engine.Listing());
		string line;
		while ((line = Console.ReadLine()) != null) {
			Console.WriteLine("--- " + line);
			Console.WriteLine(Run(line) ? Engine.Listing() : "cannot read this line");
		}
	}

	/// <summary>
	/// The boot scene: one object with kAdvManager and kSceneManager, its serialized fields set as
	/// the scene would set them, and the first frame run.
	/// </summary>
	public static void Boot() {
		Engine.Reset();
		Engine.RegisterLevel("GameScene", BuildLevel);
		GameObject boot = new GameObject("SceneManager");
		kAdvManager advManager = boot.AddComponent<kAdvManager>();
		Serialize(advManager, "_kGameTitle", "Title ");
		Serialize(advManager, "_kHashTag", "hashtag");
		Serialize(advManager, "_kTrackingID", "tracking-id");
		Serialize(advManager, "_twitter1", "I rode ");
		Serialize(advManager, "_pointUnit", " m");
		Serialize(advManager, "_twitter2", " downhill ");
		Serialize(boot.AddComponent<kSceneManager>(), "_advManager", advManager);
		Engine.Frame();
	}

	/// <summary>
	/// Reads "tap X Y", "swipe X1 Y1 X2 Y2", "key NAME" or "wait SECONDS" and runs it; X,Y are
	/// screen pixels from the top left. False when the line can't be read.
	/// </summary>
	public static bool Run(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		List<float> numbers = new List<float>();
		float number;
		for (int i = 1; i < words.Length && float.TryParse(words[i], out number); i++) {
			numbers.Add(number);
		}
		string command = words.Length > 0 ? words[0] : "";
		if (command == "key" && words.Length == 2) {
			Engine.Key(words[1]);
		} else if (command == "wait" && words.Length == 2 && numbers.Count == 1) {
			Engine.Wait(numbers[0]);
		} else if (command == "tap" && words.Length == 3 && numbers.Count == 2) {
			Engine.Tap(Point(numbers[0], numbers[1]));
		} else if (command == "swipe" && words.Length == 5 && numbers.Count == 4) {
			Engine.Swipe(Point(numbers[0], numbers[1]), Point(numbers[2], numbers[3]));
		} else {
			return false;
		}
		return true;
	}

	public static void Serialize(object target, string field, object value) {
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	private static Vector2 Point(float x, float y) {
		return new Vector2(x, Screen.height - y);
	}

	/// <summary>
	/// The level "GameScene", as its scene holds it: the camera, the rider, the HUD textures, the
	/// platform and gem prefabs, and the Controller with its sound and animation parts.
	/// </summary>
	private static void BuildLevel() {
		new GameObject("Main Camera").AddComponent<Camera>();
		GameObject core = new GameObject("core");
		Transform holder = new GameObject("PlayerHolder").transform;
		GameObject stick = Child(holder, "1_Stick_Slide", new Vector3(0, 0.4f, 0));
		GameObject sled = Child(holder, "1_Sled_Slide", Vector3.zero);
		stick.AddComponent<iTweenPath>().nodes = new List<Vector3> {
			Vector3.zero, new Vector3(0.6f, 1.2f, 1.5f), new Vector3(1.2f, 0.8f, 3), new Vector3(1.8f, -0.5f, 4) };

		GameObject game = new GameObject("Controller");
		Controller controller = game.AddComponent<Controller>();
		game.AddComponent<SoundController>();
		AnimationManager animationManager = game.AddComponent<AnimationManager>();
		animationManager.m_Ani_stick = Clips(stick, "stick_");
		animationManager.m_Ani_car = Clips(sled, "sled_");

		controller.PlayerHolder = holder;
		controller.core = core;
		controller.mCountDown = Label(game, "mCountDown");
		controller.mGameOverLabel = Label(game, "mGameOverLabel");
		controller.mGameOverLabel.texture = (Texture)Resources.Load("Texture/gameover");
		controller.mGuideLabel1 = Label(game, "mGuideLabel1");
		controller.mGuideLabel2 = Label(game, "mGuideLabel2");
		controller.mStarIcon = Label(game, "mStarIcon");
		controller.mScoreLabel = Child(game.transform, "mScoreLabel", Vector3.zero).AddComponent<GUIText>();
		controller.mStarNumberLabel = Child(game.transform, "mStarNumberLabel", Vector3.zero).AddComponent<GUIText>();
		controller.mScoreLabel.enabled = controller.mStarNumberLabel.enabled = false;
		controller.mSnowTrail = Child(holder, "mSnowTrail", Vector3.zero);
		controller.mImmortalAnimation = Child(holder, "mImmortalAnimation", Vector3.zero);
		controller.mSnowTrail.SetActive(false);
		controller.mImmortalAnimation.SetActive(false);

		GameObject gem = new GameObject("Star");
		gem.tag = "Star";
		gem.AddComponent<rotate>();
		Engine.MakePrefab(gem);
		controller.mPlaformGroup = new GameObject[] {
			Plaform(PlaformController.PlaformType.Plaform1, gem, new Vector3(0, -1.9f, 23.5f), new Vector3(21.6f, -4.3f, 45.1f),
				new Vector3(21.6f, -6.8f, 75.5f), new Vector3(49.7f, -9.9f, 103.7f), new Vector3(49.7f, -11.8f, 126.4f)),
			Plaform(PlaformController.PlaformType.Plaform2, gem, new Vector3(0, -1.9f, 24.1f), new Vector3(21.4f, -4.3f, 45.5f),
				new Vector3(21.4f, -6.8f, 75.7f), new Vector3(-6.4f, -9.9f, 103.4f), new Vector3(-46.1f, -13.1f, 103.4f),
				new Vector3(-73.3f, -16.2f, 130.6f), new Vector3(-73.3f, -18.9f, 164.7f)),
		};
	}

	private static GameObject Child(Transform parent, string name, Vector3 localPosition) {
		GameObject child = new GameObject(name);
		child.transform.parent = parent;
		child.transform.localPosition = localPosition;
		return child;
	}

	private static AnimationClip[] Clips(GameObject obj, string prefix) {
		Animation animation = obj.AddComponent<Animation>();
		AnimationClip[] clips = new AnimationClip[3];
		string[] names = { "run", "jump", "crash" };
		for (int i = 0; i < clips.Length; i++) {
			clips[i] = new AnimationClip { name = prefix + names[i] };
			animation.AddClip(clips[i], clips[i].name);
		}
		return clips;
	}

	private static GUITexture Label(GameObject parent, string name) {
		GUITexture label = Child(parent.transform, name, Vector3.zero).AddComponent<GUITexture>();
		label.enabled = false;
		return label;
	}

	/// <summary>
	/// A platform prefab: its path starts at its own origin and ends at "EndPoint".
	/// </summary>
	private static GameObject Plaform(PlaformController.PlaformType type, GameObject gem, params Vector3[] path) {
		GameObject plaform = new GameObject(type.ToString());
		PlaformController plaformController = plaform.AddComponent<PlaformController>();
		plaformController._type = type;
		plaformController.mItemPrefabs = gem;
		List<Vector3> nodes = new List<Vector3>(path);
		nodes.Insert(0, Vector3.zero);
		Child(plaform.transform, "WayPoint", Vector3.zero).AddComponent<iTweenPath>().nodes = nodes;
		Child(plaform.transform, "EndPoint", path[path.Length - 1]);
		Engine.MakePrefab(plaform);
		return plaform;
	}
}
