// Encesta's start: the engine's part that Unity plays on the phone. It starts the rankings server stand-in, builds the
// game's three scenes from the real scripts as their Unity scenes hold them, and runs frames of 1/30 s driven by
// commands read from standard input, one a line (# starts a comment). See README.md for the commands.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

static class Program
{
	const float EyeHeight = -0.5f; // the phone below the ring, which stands at the origin

	/// <summary>
	/// BuildCourt sets this: the image target in scene 1, null in scene 2. The marker and camera
	/// commands test it.
	/// </summary>
	static TrackableBehaviour _target;
	static Transform _camera;

	static void Main()
	{
		// Invariant culture makes float.Parse of command arguments and the number-to-text
		// conversions use '.' whatever the machine's locale is.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		RankingsServer server = null;
		// ENCESTA_SERVER points the game at an external server; when it is unset, a local
		// RankingsServer is started on a free port.
		ModelData.BASE_URL = Environment.GetEnvironmentVariable("ENCESTA_SERVER");
		if (ModelData.BASE_URL == null)
		{
			server = new RankingsServer();
			server.Start();
			ModelData.BASE_URL = server.Url;
		}
		// Index 0 is the menu, 1 the court on the image target and 2 the sensor-driven court. Each
		// builder runs when its scene is loaded.
		Engine.RegisterScene(0, BuildMenu);
		Engine.RegisterScene(1, () => BuildCourt(true));
		Engine.RegisterScene(2, () => BuildCourt(false));
		Engine.LoadScene(0);
		string line;
		// Input stops at its end or once the engine has quit; text after '#' is dropped before the
		// line is run.
		while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
			Run(line.Split('#')[0].Trim());
		// Only a server started here is disposed; an external one is left alone.
		if (server != null)
			server.Dispose();
	}

	static void Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		// rest keeps the text after the command word with its inner spaces, so button names and
		// typed text may contain spaces.
		string rest = line.Substring(w[0].Length).Trim();
		switch (w[0])
		{
			case "frames":
				// For example, "frames 30" runs one second of frames, or fewer if the game quits.
				for (int i = int.Parse(w[1]); i > 0 && !Engine.HasQuit; i--)
					Engine.Frame();
				break;
			case "press":
				int k;
				// A trailing number picks the k-th button with that name only when at least two
				// words follow the command. "press OK 2" picks the second OK button, but "press 2"
				// presses a button named 2.
				if (w.Length > 2 && int.TryParse(w[w.Length - 1], out k))
					rest = rest.Substring(0, rest.LastIndexOf(' '));
				else
					k = 1;
				// The request is set before the frame runs, and Engine.pressed reports after it
				// whether a drawn button matched.
				Engine.pressName = rest;
				Engine.pressIndex = k;
				Engine.Frame();
				if (!Engine.pressed)
					Console.WriteLine("no button \"" + rest + "\" (" + k + ") in this frame");
				break;
			case "type":
				Engine.typedText = rest;
				Engine.Frame();
				break;
			case "key":
				// The word must be a KeyCode name, such as Escape, or Enum.Parse throws.
				Engine.keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
				Engine.Frame();
				break;
			case "swipe":
				// The arguments are x1 y1 x2 y2 n. One Began touch, n evenly spaced Moved touches
				// and one Ended touch each take a frame, so n+2 frames in all; from (0,0) to
				// (0,300) with n=2, the moves fall at y=100 and y=200.
				Vector2 from = new Vector2(float.Parse(w[1]), float.Parse(w[2])), to = new Vector2(float.Parse(w[3]), float.Parse(w[4]));
				int n = int.Parse(w[5]);
				Touch(from, TouchPhase.Began);
				for (int i = 1; i <= n; i++)
					Touch(from + (to - from) * ((float)i / (n + 1)), TouchPhase.Moved);
				Touch(to, TouchPhase.Ended);
				break;
			case "marker":
				// Any word but "found" reports the target as lost.
				if (_target)
					_target.SetTracked(w[1] == "found");
				else
					Console.WriteLine("no image target in this scene");
				break;
			case "camera":
				_camera.position = new Vector3(float.Parse(w[1]), float.Parse(w[2]), float.Parse(w[3]));
				// A yaw of atan2(-x, -z) points the camera's +z at the origin. At (0,-0.5,-3.5)
				// this gives 0°; at (3.5,y,0) it gives -90°, facing -x toward the basket.
				if (_target) // Vuforia's pose: the camera faces the basket
					_camera.localRotation = Quaternion.Euler(0, Mathf.Atan2(-_camera.position.x, -_camera.position.z) * Mathf.Rad2Deg, 0);
				break;
			case "device":
				SensorAndroid.SetOrientation(float.Parse(w[1]), float.Parse(w[2]), float.Parse(w[3]));
				// Gravity, (0,-1,0), is expressed in the device's frame by the inverse of the set
				// rotation, so scripts reading the tilt see the same pose as the sensors.
				Input.acceleration = Quaternion.Inverse(SensorAndroid.getNormalizedQuaternionFromRotation()) * new Vector3(0, -1, 0);
				break;
			case "account":
				FacebookClient.SetAccount(w[1], rest.Substring(w[1].Length).Trim());
				break;
			case "show":
				// A frame runs first so the drawn list and the status show the current state.
				Engine.Frame();
				Show();
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
	}

	static void Touch(Vector2 position, TouchPhase phase)
	{
		// Each touch is its own frame, with a deltaTime of one frame.
		Engine.touches.Add(new Touch { position = position, phase = phase, deltaTime = Engine.FrameTime });
		Engine.Frame();
	}

	static void Show()
	{
		foreach (string drawn in Engine.drawn)
			Console.WriteLine("  " + drawn);
		foreach (GameObject o in Engine.Objects)
		{
			Renderer r = o.GetComponent<Renderer>();
			// Only enabled renderers are listed, each with its texture offset's x and its world
			// position.
			if (r != null && r.enabled)
				Console.WriteLine("  renderer " + o.name + " offset " + r.material.mainTextureOffset.x.ToString("0.00") + " at " + o.transform.position);
		}
		ModelData model = ModelData.getInstance();
		Console.WriteLine("  status: screen=" + MenuController.getInstance().CurrentScreen() + " score=" + model.Score + " level=" + model.Level
			+ " timer=" + model.Timer + " distance=" + model.CurrentDistance.ToString("0.00"));
	}

	// Unity's inspector gives every public GUIStyle field an instance, and the scene gives each GUISkin and Texture2D
	// field its asset: here blank ones named after the field.
	static T Add<T>(GameObject o) where T : Component, new()
	{
		T script = o.AddComponent<T>();
		// Only public instance fields are filled; private fields keep their defaults.
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.FieldType == typeof(GUIStyle))
				f.SetValue(script, new GUIStyle { name = f.Name });
			else if (f.FieldType == typeof(GUISkin))
				f.SetValue(script, new GUISkin { name = f.Name });
			else if (f.FieldType == typeof(Texture2D))
				f.SetValue(script, Texture(f.Name));
		}
		return script;
	}

	static Texture2D Texture(string name)
	{
		// A 1×1 texture named after its field, so the textures can be told apart.
		return new Texture2D(1, 1) { name = name };
	}

	static Texture2D[] Textures(string prefix)
	{
		// There are 18 textures, named prefix1 to prefix18.
		Texture2D[] textures = new Texture2D[18];
		for (int i = 0; i < textures.Length; i++)
			textures[i] = Texture(prefix + (i + 1));
		return textures;
	}

	static GameObject Part(string name, Transform parent, Vector3 localPosition)
	{
		GameObject o = new GameObject(name);
		o.transform.parent = parent;
		o.transform.localPosition = localPosition;
		// Every part gets a Renderer, so Show lists it.
		o.AddComponent<Renderer>();
		return o;
	}

	static AudioSource Sound(string name, Transform parent)
	{
		GameObject o = new GameObject(name);
		o.transform.parent = parent;
		return o.AddComponent<AudioSource>();
	}

	static void BuildMenu()
	{
		GameObject menu = new GameObject("Menu");
		MenuRanking ranking = Add<MenuRanking>(menu);
		MenuProfile profile = Add<MenuProfile>(menu);
		MenuCommon common = Add<MenuCommon>(menu);
		TeamTextures teams = Add<TeamTextures>(menu);
		Add<ScrollTouch>(menu);
		// Unity sets no order between a scene's scripts: Menus, which quits on the back key, runs after the menus it leaves
		Menus menus = Add<Menus>(menu);
		teams.teams = Textures("team");
		teams.shields = Textures("shield");
		// Menus and MenuProfile share the one MenuCommon, and MenuProfile and MenuRanking share
		// the one TeamTextures.
		menus.common = profile.menuCommon = common;
		profile.teamTextures = ranking.teamTextures = teams;
	}

	// Scene 1 (imageTarget) holds the basket on Vuforia's image target, seen through the AR camera; scene 2 the same
	// court with the camera turned by the phone's sensors, the first level's distance in front of the basket.
	static void BuildCourt(bool imageTarget)
	{
		GameObject camera = new GameObject(imageTarget ? "ARCamera" : "Camera");
		camera.AddComponent<Camera>();
		_camera = camera.transform;
		// The AR camera starts 3.5 m back; the sensor court starts at the first level's
		// GyroscopicDistance. Both stand at EyeHeight below the ring.
		_camera.position = new Vector3(0, EyeHeight, -(imageTarget ? 3.5f : ModelData.getInstance().Levels[0].GyroscopicDistance));
		if (!imageTarget)
		{
			CameraTransform sensors = Add<CameraTransform>(camera);
			sensors.rotationCorrection = 0;
			sensors.debugText = new GameObject("DebugText").AddComponent<GUIText>();
			sensors.magneticText = new GameObject("MagneticText").AddComponent<GUIText>();
		}

		GameObject court = new GameObject(imageTarget ? "ImageTarget" : "Court");
		// Scene 2 resets _target to null, so the marker command reports that there is no image
		// target.
		_target = imageTarget ? court.AddComponent<TrackableBehaviour>() : null;
		if (imageTarget)
			court.AddComponent<TrackableEventHandler>();
		Transform basket = Part("Basket", court.transform, Vector3.zero).transform;
		GameObject upper = new GameObject("UpperHoop"), lower = new GameObject("LowerHoop");
		upper.transform.parent = lower.transform.parent = court.transform;
		// The lower trigger sits 0.15 m below the upper one; a falling ball enters the upper
		// trigger first, and LowerColliderHoop scores only once the upper trigger has been
		// flagged.
		lower.transform.localPosition = new Vector3(0, -0.15f, 0);
		foreach (GameObject hoop in new[] { upper, lower })
		{
			SphereCollider trigger = hoop.AddComponent<SphereCollider>();
			trigger.isTrigger = true;
			trigger.radius = 0.1f;
		}
		upper.AddComponent<UpperColliderHoop>();
		lower.AddComponent<LowerColliderHoop>();
		Part("Net", court.transform, new Vector3(0, -0.2f, 0)).AddComponent<NetCollider>();
		// The score digits take x from -0.3 to -0.1, and the time and level digits from 0.1 to
		// 0.3, all at height 0.8 and 0.3 along z.
		Part("ScoreCents", court.transform, new Vector3(-0.3f, 0.8f, 0.3f)).AddComponent<ShowScoreCents>();
		Part("ScoreTens", court.transform, new Vector3(-0.2f, 0.8f, 0.3f)).AddComponent<ShowScoreTens>();
		Part("ScoreUnits", court.transform, new Vector3(-0.1f, 0.8f, 0.3f)).AddComponent<ShowScoreUnits>();
		Part("TimeTens", court.transform, new Vector3(0.1f, 0.8f, 0.3f)).AddComponent<ShowTimeTens>();
		Part("TimeUnits", court.transform, new Vector3(0.2f, 0.8f, 0.3f)).AddComponent<ShowTimeUnits>();
		ShowLevelUnits level = Part("LevelUnits", court.transform, new Vector3(0.3f, 0.8f, 0.3f)).AddComponent<ShowLevelUnits>();
		level._camera = _camera;
		level._canasta = basket;
		level.LevelUpSound = Sound("LevelUpSound", level.transform);
		TimePlay time = Part("TimePlay", court.transform, new Vector3(0, 0.9f, 0.3f)).AddComponent<TimePlay>();
		time.countDown = Sound("CountDownSound", time.transform);
		time.finalSound = Sound("FinalSound", time.transform);

		// As a child of the camera, the ball stays 0.5 m ahead of it and 0.15 m below it as the
		// camera moves.
		GameObject ball = Part("Ball", _camera, new Vector3(0, -0.15f, 0.5f));
		ball.AddComponent<Rigidbody>().mass = 0.65f; // a basketball's
		ball.AddComponent<SphereCollider>().radius = 0.12f;
		ball.AddComponent<AudioSource>();
		PlayerController player = Add<PlayerController>(ball);
		player._camera = _camera;
		player._canasta = basket;

		Add<Popups>(new GameObject("Popups"));
	}
}
