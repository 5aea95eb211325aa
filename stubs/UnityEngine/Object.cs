// Stand-in for the Unity engine's object model (not Unity's code): GameObjects with components, the
// transform hierarchy and the MonoBehaviour messages, as far as the game's scripts use them.
// Rotation stays plain Euler angles: a parent's rotation does not turn its children's positions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal string objectName;
		internal bool destroyed;

		public string name {
			get { return this is Component c ? c.gameObject.objectName : objectName; }
			set {
				if (this is Component c)
					c.gameObject.objectName = value;
				else
					objectName = value;
			}
		}

		public static implicit operator bool (Object o)
		{
			return !ReferenceEquals (o, null) && !o.destroyed;
		}

		public static bool operator == (Object a, Object b)
		{
			return ReferenceEquals (a, b) || (!a && !b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals (object other)
		{
			return base.Equals (other);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		/// <summary>
		/// Copies the whole hierarchy with its components; references inside the copy point into the
		/// copy. Like Unity, only public fields are copied.
		/// </summary>
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			bool building = Player.building;
			Player.building = true;
			GameObject copy = Clone (source, null, map);
			Player.building = building;
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Behaviour behaviour)
					((Behaviour)pair.Value).enabledState = behaviour.enabledState;
				if (pair.Key is Component && !(pair.Key is Transform))
					for (Type type = pair.Key.GetType (); type != typeof (Object); type = type.BaseType)
						foreach (FieldInfo field in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
							field.SetValue (pair.Value, Remap (field.GetValue (pair.Key), map));
			}
			copy.objectName += "(Clone)";
			// The rotation argument is ignored in this stub, which keeps the original's angles,
			// while Unity gives the copy that rotation.
			copy.transform.position = position;
			Player.Wake (copy, true);
			return (T)map [original];
		}

		static GameObject Clone (GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject (source.objectName, source.transform is RectTransform ? new[] { typeof (RectTransform) } : new Type[0]);
			copy.tag = source.tag;
			copy.active = source.active;
			copy.transform.Attach (parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localEulerAngles = source.transform.localEulerAngles;
			map [source] = copy;
			map [source.transform] = copy.transform;
			foreach (Component component in source.components)
				if (!(component is Transform))
					map [component] = copy.AddComponent (component.GetType ());
			foreach (Transform child in source.transform)
				Clone (child.gameObject, copy.transform, map);
			return copy;
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue (o, out Object mapped))
				return mapped;
			if (value is Array array) {
				Array copy = (Array)array.Clone ();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue (Remap (copy.GetValue (i), map), i);
				return copy;
			}
			return value;
		}

		/// <summary>
		/// Destruction is immediate in this stub, with no OnDisable or OnDestroy sent, while Unity
		/// sends those and finishes destroying after the current update loop.
		/// </summary>
		public static void Destroy (Object obj)
		{
			if (!obj)
				return;
			if (obj is GameObject gameObject) {
				gameObject.transform.Attach (null);
				Kill (gameObject);
			} else {
				((Component)obj).gameObject.components.Remove ((Component)obj);
				obj.destroyed = true;
			}
		}

		static void Kill (GameObject gameObject)
		{
			gameObject.destroyed = true;
			GameObject.all.Remove (gameObject);
			foreach (Component component in gameObject.components)
				component.destroyed = true;
			foreach (Transform child in gameObject.transform)
				Kill (child.gameObject);
		}

		/// <summary>
		/// Any object is flagged in this stub; Unity applies DontDestroyOnLoad only to root
		/// GameObjects and warns otherwise.
		/// </summary>
		public static void DontDestroyOnLoad (Object target)
		{
			(target as GameObject ?? ((Component)target).gameObject).kept = true;
		}

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			return GameObject.all.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<T> ().ToArray ();
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		internal bool active = true;
		internal bool kept;
		public string tag = "Untagged";

		public Transform transform { get; private set; }

		public GameObject (string name, params Type[] components)
		{
			objectName = name;
			transform = components.Contains (typeof (RectTransform)) ? new RectTransform () : new Transform ();
			transform.gameObject = this;
			this.components.Add (transform);
			all.Add (this);
			foreach (Type type in components)
				if (type != typeof (RectTransform))
					AddComponent (type);
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy); }
		}

		/// <summary>Wakes the component at once, as Unity does, unless a scene is being built.</summary>
		public Component AddComponent (Type type)
		{
			Component component = (Component)Activator.CreateInstance (type, true);
			component.gameObject = this;
			components.Add (component);
			if (component is MonoBehaviour behaviour && !Player.building && activeInHierarchy)
				behaviour.Wake ();
			return component;
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof (T));
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T[] GetComponents<T> ()
		{
			return components.OfType<T> ().ToArray ();
		}

		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (Player.building)
				return;
			if (!was && activeInHierarchy)
				Player.Wake (this, false);
			if (was && !value)
				Player.StopInactive ();
		}

		public void SendMessage (string methodName)
		{
			foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour> ())
				behaviour.Send (methodName);
		}

		public static GameObject Find (string name)
		{
			// Only a whole name matches in this stub; Unity also reads a name containing "/" as a
			// path through the hierarchy.
			return all.FirstOrDefault (g => g.objectName == name && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			return all.FirstOrDefault (g => g.tag == tag && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public string tag {
			get { return gameObject.tag; }
		}

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		public T[] GetComponents<T> ()
		{
			return gameObject.GetComponents<T> ();
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledState = true;

		public bool enabled {
			get { return enabledState; }
			set {
				bool was = enabledState;
				enabledState = value;
				// Disabling sends nothing in this stub, while Unity sends OnDisable to an enabled
				// behaviour that is turned off.
				if (value && !was && this is MonoBehaviour behaviour && behaviour.awoken && gameObject.activeInHierarchy)
					behaviour.Send ("OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		internal bool awoken;
		internal bool started;

		internal void Send (string method, params object[] args)
		{
			(Type, string) key = (GetType (), method);
			if (!methods.TryGetValue (key, out MethodInfo info))
				methods [key] = info = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			info?.Invoke (this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal void Wake ()
		{
			if (!awoken) {
				awoken = true;
				Send ("Awake");
			}
			if (enabled)
				Send ("OnEnable");
		}

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			return Player.StartCoroutine (this, routine);
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localEulerAngles;

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 eulerAngles {
			get { return parentTransform == null ? localEulerAngles : parentTransform.eulerAngles + localEulerAngles; }
			set { localEulerAngles = parentTransform == null ? value : value - parentTransform.eulerAngles; }
		}

		/// <summary>Setting the parent keeps the world position and angles.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 worldPosition = position, worldAngles = eulerAngles;
				Attach (value);
				position = worldPosition;
				eulerAngles = worldAngles;
			}
		}

		internal void Attach (Transform parent)
		{
			parentTransform?.children.Remove (this);
			parentTransform = parent;
			parent?.children.Add (this);
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild (int index)
		{
			return children [index];
		}

		public IEnumerator GetEnumerator ()
		{
			return children.ToArray ().GetEnumerator ();
		}

		public void Rotate (float xAngle, float yAngle, float zAngle)
		{
			localEulerAngles = localEulerAngles + new Vector3 (xAngle, yAngle, zAngle);
		}

		public void Translate (Vector3 translation)
		{
			localPosition = localPosition + translation;
		}

		public void LookAt (Transform target)
		{
			Vector3 d = target.position - position;
			double toDegrees = 180 / Math.PI;
			eulerAngles = new Vector3 ((float)(-Math.Atan2 (d.y, Math.Sqrt (d.x * d.x + d.z * d.z)) * toDegrees), (float)(Math.Atan2 (d.x, d.z) * toDegrees), 0);
		}
	}

	public class RectTransform : Transform
	{
	}
}
