// The start: does Unity's part. It builds the scene the way its scene file would, plays the opening
// clips and fires their events, feeds the input lines of standard input and runs the frames.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	private const int clipFrames = 60;

	private static string[] clips = { "opening1", "opening2", "opening3" };

	private static string[] clipEnds = { "FrameCover", "FrameMenu", "FrameDone" };

	private static string level;

	private static Animation opening;

	private static Transform titleKart;

	/// <summary>
	/// Each line: N [up] [down] [left] [right] [escape] [return] [tilt:Y] [touch:X,Y] holds those for N frames.
	/// </summary>
	public static void Main(string[] args)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Build(args.Length > 0 ? args[0] : "main");
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			Vector2? touch = null;
			Input.keys.Clear();
			Input.acceleration = Vector3.zero;
			foreach (string word in words.Skip(1))
			{
				string[] value = word.Split(':', ',');
				if (value[0] == "tilt")
				{
					Input.acceleration.y = float.Parse(value[1]);
				}
				else if (value[0] == "touch")
				{
					touch = new Vector2(float.Parse(value[1]), float.Parse(value[2]));
				}
				else
				{
					Input.keys.Add(word);
				}
			}
			Run(int.Parse(words[0]), touch);
			Print();
		}
	}

	/// <summary>
	/// Runs the frames with one touch held, if any: it Began, is Stationary, and Ended on the last frame.
	/// </summary>
	public static void Run(int frames, Vector2? touch = null)
	{
		for (int i = 0; i < frames && !Application.quitRequested; i++)
		{
			TouchPhase phase = i == frames - 1 ? TouchPhase.Ended : (i == 0 ? TouchPhase.Began : TouchPhase.Stationary);
			Input.touches = touch == null ? new Touch[0] : new[] { new Touch { position = touch.Value, phase = phase } };
			int clip = opening ? Array.IndexOf(clips, opening.playing) : -1;
			if (clip == 0 && Time.frameCount == opening.since)
			{
				opening.gameObject.SendMessage("FrameStartMusic");
			}
			if (clip >= 0 && Time.frameCount - opening.since == clipFrames)
			{
				opening.gameObject.SendMessage(clipEnds[clip]);
			}
			if (titleKart)
			{
				titleKart.position = titleKart.position + new Vector3(0.02f, 0f, 0f);
			}
			Engine.Step();
			if (Application.loadedLevelName != level)
			{
				Build(Application.loadedLevelName);
			}
		}
		Input.touches = new Touch[0];
	}

	/// <summary>
	/// Builds the scene and sets what its inspector would.
	/// </summary>
	public static void Build(string name)
	{
		level = Application.loadedLevelName = name;
		if (name == "main")
		{
			Child("Main Camera", null, new Vector3(0f, 0f, -10f)).gameObject.AddComponent<Camera>();
			GameObject music = new GameObject("music");
			music.AddComponent<AudioSource>();
			GameObject gameObject = new GameObject("opening");
			OpeningScript script = gameObject.AddComponent<OpeningScript>();
			script.music = music;
			opening = gameObject.AddComponent<Animation>();
			opening.Play("opening1");
			// mode1 is seen at screen point (200, 140), mode2 at (600, 140).
			Box("mode1", null, new Vector3(-2f, -1f, 0f), new Vector3(3f, 1f, 1f)).gameObject.AddComponent<OpeningButtons>().main = script;
			Box("mode2", null, new Vector3(2f, -1f, 0f), new Vector3(3f, 1f, 1f)).gameObject.AddComponent<OpeningButtons>().main = script;
			titleKart = new GameObject("kart").transform;
			titleKart.position = new Vector3(-3f, 1f, 0f);
			OpeningKart kart = titleKart.gameObject.AddComponent<OpeningKart>();
			kart.body = Child("body", titleKart, new Vector3(0f, 0.5f, 0f));
			kart.tires = Enumerable.Range(0, 4).Select(i => Child("tire" + i, titleKart, new Vector3(i % 2 - 0.5f, 0f, i / 2 - 0.5f))).ToArray();
		}
		else
		{
			// The ground's top lies at y 60; the kart faces +z with item boxes 20, 40 and 60 ahead.
			Box("ground", null, new Vector3(0f, 50f, 150f), new Vector3(40f, 20f, 400f));
			GameObject kart = new GameObject("kart");
			kart.transform.position = new Vector3(0f, 60f, 0f);
			kart.AddComponent<KartPlayerControl>().activated = true;
			kart.AddComponent<KartCore>();
			kart.AddComponent<Rigidbody>();
			kart.AddComponent<AudioSource>();
			kart.AddComponent<EasyShadow>().autoUpdata = true;
			Box("body", kart.transform, new Vector3(0f, 0.6f, 0f), new Vector3(1.5f, 1f, 2.4f)).gameObject.AddComponent<Renderer>();
			for (int i = 1; i <= 3; i++)
			{
				Collider itemBox = Box("itemBox", null, new Vector3(0f, 61f, i * 20f), new Vector3(2f, 2f, 2f));
				itemBox.isTrigger = true;
				itemBox.gameObject.AddComponent<ItemBox>();
				Child("box", itemBox.transform, Vector3.zero).gameObject.AddComponent<Renderer>();
			}
			GameObject camera = new GameObject("CameraObject");
			camera.AddComponent<Camera>();
			camera.AddComponent<PhoneButtons>();
		}
	}

	private static Transform Child(string name, Transform parent, Vector3 localPosition)
	{
		Transform child = new GameObject(name).transform;
		child.parent = parent;
		child.localPosition = localPosition;
		return child;
	}

	private static Collider Box(string name, Transform parent, Vector3 localPosition, Vector3 size)
	{
		Transform box = Child(name, parent, localPosition);
		box.localScale = size;
		return box.gameObject.AddComponent<Collider>();
	}

	/// <summary>
	/// The frame, the level, each live object's name, position, its scripts' public fields and its
	/// engine volume, and the last frame's GUI draws.
	/// </summary>
	private static void Print()
	{
		Console.WriteLine("frame " + Time.frameCount + " level " + level);
		foreach (GameObject gameObject in Engine.objects)
		{
			Vector3 p = gameObject.transform.position;
			string line = string.Format("  {0} ({1:F2}, {2:F2}, {3:F2})", gameObject.name, p.x, p.y, p.z);
			foreach (Component script in gameObject.GetComponents(typeof(MonoBehaviour)))
			{
				FieldInfo[] fields = script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				line += " " + script.GetType().Name + "{" + string.Join(" ", fields.Select(f => f.Name + "=" + (f.GetValue(script) is UnityEngine.Object o ? o.name : f.GetValue(script)))) + "}";
			}
			Renderer renderer = (Renderer)gameObject.GetComponent(typeof(Renderer));
			line += renderer && !renderer.enabled ? " hidden" : "";
			line += gameObject.audio ? " volume=" + gameObject.audio.volume.ToString("F3") + (gameObject.audio.isPlaying ? " playing" : "") : "";
			Console.WriteLine(line);
		}
		foreach (Draw draw in GUI.draws)
		{
			Console.WriteLine(string.Format("  draw {0} at ({1}, {2}, {3}, {4}) shows ({5}, {6}, {7}, {8})", draw.texture.name, draw.rect.x, draw.rect.y, draw.rect.width, draw.rect.height, draw.visible.x, draw.visible.y, draw.visible.width, draw.visible.height));
		}
	}
}
