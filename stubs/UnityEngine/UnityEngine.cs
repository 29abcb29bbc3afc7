// A plain stand-in for the Unity engine, which no registry serves and which is not rebuilt here: only the members
// that the game's scripts, the example and the tests call, each doing its work plainly, and Engine, the engine's own
// frame loop, which the example and the tests drive.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661 // Object compares by reference, a destroyed object as null.

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// An active copy of a GameObject; a copied field that points at the original or one of its components
		// points at the copy's.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.tag = source.tag;
			copy.components.Clear();
			copy.components.AddRange(source.components.Select(component => component.Copy()));
			foreach (Component component in copy.components)
			{
				for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = field.GetValue(component);
						int index = value is Component part ? source.components.IndexOf(part) : -1;
						if (ReferenceEquals(value, source))
						{
							field.SetValue(component, copy);
						}
						else if (index >= 0)
						{
							field.SetValue(component, copy.components[index]);
						}
					}
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		// With t > 0 the object goes in the first frame at which Time.time has passed t seconds more.
		public static void Destroy(Object obj, float t = 0)
		{
			if (obj == null)
			{
				return;
			}
			if (t > 0)
			{
				Engine.delayed.Add((obj, Time.time + t));
				return;
			}
			obj.destroyed = true;
			if (obj is GameObject gameObject)
			{
				Engine.objects.Remove(gameObject);
				gameObject.components.ForEach(component => component.destroyed = true);
			}
			else
			{
				((Component)obj).gameObject.components.Remove((Component)obj);
			}
		}

		static Object Live(Object obj) => obj is { destroyed: false } ? obj : null;

		public static bool operator ==(Object a, Object b) => ReferenceEquals(Live(a), Live(b));

		public static bool operator !=(Object a, Object b) => !(a == b);
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value)
		{
			if (active != value)
			{
				active = value;
				foreach (Behaviour behaviour in components.OfType<Behaviour>().ToArray())
				{
					behaviour.Send(value ? "OnEnable" : "OnDisable");
				}
			}
		}

		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.active && o.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public Animation animation => GetComponent<Animation>();

		public AudioSource audio => GetComponent<AudioSource>();

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		internal virtual Component Copy() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component
	{
		// Calls one of the behaviour's own methods by name, private ones too, as the engine does.
		internal void Send(string message)
		{
			if (!destroyed)
			{
				GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

		public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3();

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Quaternion
	{
		System.Numerics.Quaternion value;

		public static Quaternion identity => new Quaternion { value = System.Numerics.Quaternion.Identity };

		// Turns the forward axis (z) toward the direction with the up axis (y) kept upright: a pitch, then a yaw.
		public static Quaternion LookRotation(Vector3 forward)
		{
			Vector3 f = forward.normalized;
			return new Quaternion { value = System.Numerics.Quaternion.CreateFromYawPitchRoll(MathF.Atan2(f.x, f.z), -MathF.Asin(f.y), 0) };
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion { value = System.Numerics.Quaternion.Slerp(a.value, b.value, Math.Clamp(t, 0, 1)) };
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Screen
	{
		public static int width = 1280;
	}

	public struct RaycastHit
	{
	}

	public enum PlayMode
	{
		StopSameLayer,
		StopAll
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		public float speed = 1;
		internal float length;
	}

	// One clip plays at a time, for length / speed seconds of Time.time.
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;
		float startTime;

		public AnimationState this[string name] => states[name];

		public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState { length = clip.length };

		public bool IsPlaying(string name) => playing == name && Time.time - startTime < states[name].length / states[name].speed;

		// The clip that is already playing is not restarted.
		public void Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			if (!IsPlaying(animation))
			{
				playing = animation;
				startTime = Time.time;
			}
		}

		internal override Component Copy()
		{
			Animation copy = (Animation)base.Copy();
			copy.states = states.ToDictionary(state => state.Key, state => new AnimationState { speed = state.Value.speed, length = state.Value.length });
			return copy;
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
	}

	public enum CollisionFlags
	{
		None,
		CollidedBelow
	}

	// The ground is the plane y = 0: a move that would go below it stops on it.
	public class CharacterController : Component
	{
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 position = transform.position + motion;
			transform.position = new Vector3(position.x, Math.Max(position.y, 0), position.z);
			return position.y < 0 ? CollisionFlags.CollidedBelow : CollisionFlags.None;
		}
	}

	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object obj, float time)> delayed = new List<(Object, float)>();
		static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();

		// One frame: for each behaviour of each active object, Start once before its first Update, then Update;
		// then the delayed Destroys that are due.
		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (GameObject gameObject in objects.ToArray())
			{
				foreach (Behaviour behaviour in gameObject.components.OfType<Behaviour>().ToArray())
				{
					if (gameObject.active && !behaviour.destroyed)
					{
						if (started.Add(behaviour))
						{
							behaviour.Send("Start");
						}
						behaviour.Send("Update");
					}
				}
			}
			foreach ((Object obj, float time) due in delayed.Where(d => d.time <= Time.time).ToArray())
			{
				delayed.Remove(due);
				Object.Destroy(due.obj);
			}
		}

		// Empties the scene and sets Time back.
		public static void Clear()
		{
			objects.Clear();
			delayed.Clear();
			started.Clear();
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
		public int fontSize;
	}
}
