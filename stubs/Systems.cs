// Stands in for Unity's engine: plain box physics, the input, time, screen and application state that
// the host sets and reads, the GUI's draws kept in a list, and Resources read from the output folder.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public float distance;
		public Vector3 point;
		public Transform transform;
		public Collider collider;
	}

	/// <summary>
	/// A collider is a box centred on its transform's position, sized by its localScale, axis-aligned.
	/// </summary>
	public static class Physics
	{
		private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		private static List<Collider> Colliders()
		{
			return Engine.objects.SelectMany(g => g.GetComponents(typeof(Collider))).Cast<Collider>().Where(c => c.enabled).ToList();
		}

		private static float[] Axes(Vector3 v)
		{
			return new[] { v.x, v.y, v.z };
		}

		/// <summary>
		/// The nearest collider along the ray; a ray that starts inside a box doesn't hit it.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			direction.Normalize();
			hitInfo = default(RaycastHit);
			foreach (Collider collider in Colliders())
			{
				float[] o = Axes(origin - collider.transform.position), d = Axes(direction), half = Axes(collider.transform.localScale * 0.5f);
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					if (d[i] == 0f)
					{
						far = Math.Abs(o[i]) > half[i] ? float.NegativeInfinity : far;
						continue;
					}
					float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near >= 0f && near <= far && near <= maxDistance && (!hitInfo.collider || near < hitInfo.distance))
				{
					hitInfo = new RaycastHit { distance = near, point = origin + direction * near, transform = collider.transform, collider = collider };
				}
			}
			return hitInfo.collider;
		}

		private static Transform Root(Component component)
		{
			Transform root = component.transform;
			while (root.parent != null)
			{
				root = root.parent;
			}
			return root;
		}

		private static bool Overlap(Collider box, Vector3 centre, Vector3 size)
		{
			float[] d = Axes(centre - box.transform.position), reach = Axes((box.transform.localScale + size) * 0.5f);
			return Enumerable.Range(0, 3).All(i => Math.Abs(d[i]) < reach[i]);
		}

		/// <summary>
		/// Moves each Rigidbody, sets one that ends inside a solid box on its top, then sends
		/// OnTriggerEnter to both sides of each trigger pair that overlaps now and did not before.
		/// </summary>
		public static void Simulate(float dt)
		{
			List<Collider> colliders = Colliders();
			foreach (Rigidbody body in Engine.objects.SelectMany(g => g.GetComponents(typeof(Rigidbody))).ToList())
			{
				if (body.useGravity)
				{
					body.velocity.y -= 9.81f * dt;
				}
				Vector3 position = body.transform.position + body.velocity * dt;
				foreach (Collider box in colliders.Where(c => !c.isTrigger && Root(c) != Root(body) && Overlap(c, position, Vector3.zero)))
				{
					position.y = box.transform.position.y + box.transform.localScale.y / 2f;
					body.velocity.y = Math.Max(body.velocity.y, 0f);
				}
				body.transform.position = position;
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if ((a.isTrigger || b.isTrigger) && Root(a) != Root(b) && Overlap(a, b.transform.position, b.transform.localScale) && now.Add((a, b)) && !touching.Contains((a, b)))
					{
						a.gameObject.SendMessage("OnTriggerEnter", b);
						b.gameObject.SendMessage("OnTriggerEnter", a);
					}
				}
			}
			touching = now;
		}
	}

	public enum TouchPhase
	{
		Began,
		Stationary,
		Ended
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public int fingerId;
	}

	public static class Input
	{
		public static HashSet<string> keys = new HashSet<string>();
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration;

		public static bool GetKey(string name)
		{
			return keys.Contains(name);
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime = 1f / 60f;
		public static int frameCount;
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
	}

	public static class Application
	{
		public static string loadedLevelName;
		public static bool quitRequested;
		internal static bool loading;

		/// <summary>
		/// As in Unity, every object of the scene is gone at the end of this frame.
		/// </summary>
		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			loading = true;
		}

		public static void Quit()
		{
			quitRequested = true;
		}
	}

	public class Draw
	{
		public Texture texture;
		public Rect rect, visible;
	}

	/// <summary>
	/// Keeps each draw of the frame: its rect on screen, and the part of it that the groups leave visible.
	/// </summary>
	public static class GUI
	{
		public static List<Draw> draws = new List<Draw>();
		private static List<Rect> groups = new List<Rect>();

		private static Rect OnScreen(Rect rect)
		{
			return groups.Count == 0 ? rect : new Rect(rect.x + groups[^1].x, rect.y + groups[^1].y, rect.width, rect.height);
		}

		public static void BeginGroup(Rect position)
		{
			groups.Add(OnScreen(position));
		}

		public static void EndGroup()
		{
			groups.RemoveAt(groups.Count - 1);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Rect rect = OnScreen(position), visible = rect;
			foreach (Rect group in groups)
			{
				float x = Math.Max(visible.x, group.x), y = Math.Max(visible.y, group.y);
				visible = new Rect(x, y, Math.Max(0f, Math.Min(visible.x + visible.width, group.x + group.width) - x), Math.Max(0f, Math.Min(visible.y + visible.height, group.y + group.height) - y));
			}
			draws.Add(new Draw { texture = image, rect = rect, visible = visible });
		}
	}

	public static class Resources
	{
		/// <summary>
		/// "UI/NAME" is a Texture sized as Resources/UI/NAME.png; "Prefab/NAME" a GameObject kept out of the scene,
		/// built from Resources/Prefab/NAME.txt: a component a line, its type name and then field=value pairs.
		/// </summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(file + ".png"))
			{
				byte[] png = File.ReadAllBytes(file + ".png");
				return new Texture { name = Path.GetFileName(path), width = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), height = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)) };
			}
			if (!File.Exists(file + ".txt"))
			{
				return null;
			}
			GameObject prefab = new GameObject(Path.GetFileName(path));
			Engine.objects.Remove(prefab);
			foreach (string[] words in File.ReadAllLines(file + ".txt").Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(w => w.Length > 0))
			{
				Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(words[0]) ?? a.GetType("UnityEngine." + words[0])).First(t => t != null);
				Component component = type == typeof(Transform) ? prefab.transform : prefab.AddComponent(type);
				foreach (string[] pair in words.Skip(1).Select(w => w.Split('=')))
				{
					FieldInfo field = type.GetField(pair[0]);
					float[] v = field.FieldType == typeof(Vector3) ? pair[1].Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray() : null;
					field.SetValue(component, v != null ? new Vector3(v[0], v[1], v[2]) : Convert.ChangeType(pair[1], field.FieldType, CultureInfo.InvariantCulture));
				}
			}
			return prefab;
		}
	}
}
