// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): plain C# objects kept in the stand-in player loop (Engine.cs).
// Not Unity: no scale, no serialization, no editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		// As in Unity, a destroyed object counts as null.
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o is Object u && this == u); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>A live component on an object active in the hierarchy.</summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.Active())
			{
				T found = go.GetComponent<T>();
				if (found != null) return found;
			}
			return null;
		}

		/// <summary>Clones the object with its children and components; references inside the
		/// clone that pointed into the original point at their clones.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, null, map);
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (Object o in map.Values)
				if (o is Component c && !(c is Transform)) Remap(c, map);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			go.SetActive(source.activeSelf);
			go.transform.SetParent(parent, false);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
				if (!(c is Transform) && Alive(c))
				{
					Component copy = c.Copy(go);
					go.components.Add(copy);
					map[c] = copy;
				}
			foreach (Transform child in source.transform.children.ToArray())
				CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t.Namespace != "UnityEngine"; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object || v is Array || (v is IList && v.GetType().IsGenericType)) f.SetValue(c, Remapped(v, map));
				}
		}

		/// <summary>The clone of an object of the original; arrays and lists are copied with their
		/// elements mapped, as Unity copies serialized fields.</summary>
		static object Remapped(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object to) ? to : o;
			if (!(v is IList list)) return v;
			IList copy = v is Array a ? (IList)a.Clone() : (IList)Activator.CreateInstance(v.GetType());
			for (int i = 0; i < list.Count; i++)
				if (v is Array) copy[i] = Remapped(list[i], map);
				else copy.Add(Remapped(list[i], map));
			return copy;
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) { Engine.doomed.Add(obj); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		/// <summary>
		/// Marks the root of the hierarchy, whereas Unity applies DontDestroyOnLoad only to root
		/// objects and warns when given a child.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			(target is Component c ? c.gameObject : (GameObject)target).transform.root.gameObject.kept = true;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;

		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only sets the flag; Unity calls OnEnable or OnDisable on the object's behaviours at
		/// once.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		/// <summary>
		/// Awake is not called here, while Unity calls Awake and OnEnable inside AddComponent when
		/// the object is active.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t && Alive(c)) return t;
			return default(T);
		}

		/// <summary>
		/// Includes components on inactive objects, while Unity's parameterless
		/// GetComponentsInChildren leaves them out.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			foreach (Component c in components)
				if (c is T t && Alive(c)) found.Add(t);
			foreach (Transform child in transform.children)
				found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.Active())
				if (go.tag == tag) return go;
			return null;
		}

		/// <summary>Calls the method, public or private, on each component, converting a text value
		/// to the parameter's type, as a UI button's wired call does.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!Send(methodName, value)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal bool Send(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour b) || !Alive(b)) continue;
				MethodInfo m = Engine.Method(b.GetType(), methodName, 1) ?? Engine.Method(b.GetType(), methodName, 0);
				if (m == null) continue;
				received = true;
				ParameterInfo[] p = m.GetParameters();
				object arg = p.Length == 0 ? null : value is string s && p[0].ParameterType != typeof(string)
					? Convert.ChangeType(s, p[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) : value;
				Engine.Call(b, m, p.Length == 0 ? null : new[] { arg });
			}
			return received;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		internal virtual Component Copy(GameObject owner)
		{
			var c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal override Component Copy(GameObject owner)
		{
			var c = (MonoBehaviour)base.Copy(owner);
			c.awoken = c.started = false;
			return c;
		}

		public void Invoke(string methodName, float time) { Engine.routines.Add(new Engine.Routine(this, methodName, time)); }

		public void StartCoroutine(string methodName, object value)
		{
			object routine = Engine.Call(this, Engine.Method(GetType(), methodName, 1), new[] { value });
			if (routine is IEnumerator e) Engine.StartRoutine(this, e);
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent { get { return parentTransform; } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays) { position = p; rotation = r; }
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

		/// <summary>Turns around the axis in local space.</summary>
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp) { rotation = Quaternion.LookRotation(worldPosition - position, worldUp); }
	}
}
