// Stand-in for the Unity engine: only what the game's scripts call. Time.Step (deltaTime) runs one frame.
#pragma warning disable CS0660, CS0661
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 one => new Vector3 (1, 1, 1);
		public static Vector3 back => new Vector3 (0, 0, -1);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator * (float d, Vector3 a) => a * d;
		public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.x / d, a.y / d, a.z / d);
	}

	// As in Unity, a destroyed object, or one of a scene that was unloaded, compares equal to null.
	public class Object
	{
		public static bool operator == (Object a, Object b) => ReferenceEquals (a, b) || Gone (a) && Gone (b);
		public static bool operator != (Object a, Object b) => !(a == b);

		static bool Gone (Object o) => o is null || o is GameObject g && g.destroyed || o is Component c && c.gameObject.destroyed;

		/// <summary>
		/// Marks only this object, at once, so it compares equal to null immediately; Unity defers
		/// destruction until after the current Update loop and also destroys the object's children.
		/// </summary>
		public static void Destroy (GameObject obj)
		{
			obj.dead = true;
		}
	}

	public class GameObject : Object
	{
		public string name;
		public Transform transform;
		internal bool dead;
		int scene = SceneManager.loads;

		public GameObject (string name = "GameObject")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
		}

		public bool destroyed => dead || scene != SceneManager.loads;

		public T AddComponent<T> () where T : Component, new ()
		{
			T component = new T { gameObject = this };
			if (component is MonoBehaviour behaviour) {
				MonoBehaviour.live.Add (behaviour);
				behaviour.Call ("Awake");
			}
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition, localScale = Vector3.one, eulerAngles;

		public Vector3 position {
			// World position adds only the parent's position, ignoring the parent's rotation and
			// scale, which Unity applies.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void SetParent (Transform parent)
		{
			Vector3 world = position;
			this.parent = parent;
			position = world;
		}
	}

	public class MonoBehaviour : Component
	{
		internal static List<MonoBehaviour> live = new List<MonoBehaviour> ();
		static List<(MonoBehaviour owner, IEnumerator routine, float start, float wait)> routines = new List<(MonoBehaviour, IEnumerator, float, float)> ();
		bool started;

		public void StartCoroutine (IEnumerator routine)
		{
			if (routine.MoveNext ())
				routines.Add ((this, routine, Time.time, (routine.Current as WaitForSeconds)?.seconds ?? 0));
		}

		internal void Call (string method)
		{
			GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, null);
		}

		internal static void Frame ()
		{
			live.RemoveAll (behaviour => behaviour == null);
			foreach (MonoBehaviour behaviour in live.ToArray ()) {
				if (behaviour != null && !behaviour.started) {
					behaviour.started = true;
					behaviour.Call ("Start");
				}
				if (behaviour != null)
					behaviour.Call ("Update");
			}
			var due = routines.FindAll (r => Time.time > r.start && Time.time >= r.start + r.wait);
			routines.RemoveAll (due.Contains);
			foreach (var r in due)
				if (r.owner != null)
					r.owner.StartCoroutine (r.routine);
		}
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static float time, deltaTime;

		public static void Step (float deltaTime)
		{
			Time.deltaTime = deltaTime;
			time += deltaTime;
			MonoBehaviour.Frame ();
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random ();

		public static int Range (int min, int max) => random.Next (min, max);
	}

	// Blank: the game's art is missing.
	public class Sprite
	{
	}
}

namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
		public bool interactable;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
	}

	public static class SceneManager
	{
		internal static int loads, buildIndex;

		public static Scene GetActiveScene () => new Scene { buildIndex = buildIndex };

		// Ends every object of the running scene, and so its coroutines and tweens.
		public static void LoadScene (int index)
		{
			// Takes effect at once, unlike Unity, where the new scene loads in the next frame.
			loads++;
			buildIndex = index;
		}
	}
}

namespace UnityEngine.Advertisements
{
	// Stand-in for Unity's ad service: empty, nothing in the game calls it.
	public static class Advertisement
	{
	}
}
