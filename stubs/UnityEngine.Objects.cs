// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and behaviours.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed, destroyPending;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object equals null, as the engine's equality has it.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, t => { t.position = position; t.rotation = rotation; });
		}

		public static void Destroy(Object obj)
		{
			if (obj == null || obj.destroyPending) return;
			obj.destroyPending = true;
			Engine.pendingDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component).gameObject;
			go.transform.Root.gameObject.keep = true;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool keep, inert;
		internal readonly List<Component> components = new List<Component>();
		readonly Transform ownTransform;

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get { return ownTransform; } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(r.type) == null) AddComponent(r.type);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			if (c is MonoBehaviour) Fill(c);
			Attach(c);
			Engine.Register(c);
			return c;
		}

		// As a scene holds them, public arrays are never null, nor public [Serializable] classes.
		static void Fill(object o)
		{
			foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.GetValue(o) != null) continue;
				Type t = f.FieldType;
				if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !typeof(Delegate).IsAssignableFrom(t))
				{
					object inner = Activator.CreateInstance(t, true);
					Fill(inner);
					f.SetValue(o, inner);
				}
			}
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			return null;
		}

		public T[] GetComponents<T>() where T : class
		{
			List<T> found = new List<T>();
			foreach (Component c in components) if (c is T && !c.destroyed) found.Add(c as T);
			return found.ToArray();
		}

		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform child in transform.children.ToArray())
			{
				foreach (GameObject go in child.gameObject.Tree()) yield return go;
			}
		}

		// Calls the named method on every script of this object that has one.
		public void SendMessage(string methodName) { Engine.Send(this, methodName, null); }
	}

	public class Component : Object
	{
		[NonSerialized] GameObject owner;

		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public Renderer renderer { get { return owner.GetComponent<Renderer>(); } }
		public Collider collider { get { return owner.GetComponent<Collider>(); } }
		public AudioSource audio { get { return owner.GetComponent<AudioSource>(); } }
		public Camera camera { get { return owner.GetComponent<Camera>(); } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub, so changing it runs no OnEnable or OnDisable, unlike Unity's
		/// enabled property, which does.
		/// </summary>
		public bool enabled = true;
	}

	public enum Space { World, Self }

	public class Transform : Component
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform Root { get { return parentTransform == null ? this : parentTransform.Root; } }

		internal Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get
			{
				if (parentTransform == null) return localPosition;
				return parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
			}
			set
			{
				if (parentTransform == null) { localPosition = value; return; }
				Vector3 l = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), s = parentTransform.lossyScale;
				localPosition = new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
			}
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get { return parentTransform; }
			// Only world position and rotation are restored here. localScale is left as it was,
			// whereas Unity's parent setter also keeps the world scale.
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public void Rotate(float x, float y, float z) { Rotate(x, y, z, Space.Self); }
		public void Rotate(float x, float y, float z, Space space)
		{
			Quaternion q = Quaternion.Euler(x, y, z);
			if (space == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}

		// The angle is in radians, about an axis through the object's own position.
		public void RotateAround(Vector3 axis, float angle)
		{
			rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation;
		}

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d);
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;
		[NonSerialized] internal bool awoken, started;
		internal Action awake, start, update, lateUpdate, onGUI;

		public MonoBehaviour() { }
		public MonoBehaviour(UIntPtr dummy) { }

		public virtual void UnityFastInvoke_Awake() { }
		public virtual void UnityFastInvoke_Start() { }
		public virtual void UnityFastInvoke_Update() { }
		public virtual void Unity_Serialize() { }
		public virtual void Unity_Deserialize() { }
		public virtual void Unity_RemapPPtrs() { }

		public static void HandleFastCallException(Exception e) { Engine.Report(e); }

		internal void Bind()
		{
			awake = Engine.Message(this, "Awake", "UnityFastInvoke_Awake");
			start = Engine.Message(this, "Start", "UnityFastInvoke_Start");
			update = Engine.Message(this, "Update", "UnityFastInvoke_Update");
			lateUpdate = Engine.Message(this, "LateUpdate", null);
			onGUI = Engine.Message(this, "OnGUI", null);
		}
	}

	public interface IUnitySerializable { }

	// Object.Instantiate: copies the whole tree of the original's object. References into that tree
	// point at the clones; [Serializable] plain classes and arrays are copied by value.
	static class Cloner
	{
		internal static Object Clone(Object original, Action<Transform> place)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> created = new List<Component>();
			bool wasBuilding = Engine.building;
			Engine.building = true;
			GameObject root = CloneTree(source, map, created);
			foreach (Component c in created) CopyFields(c.GetType(), c, map[c], map);
			if (place != null) place(root.transform);
			else { root.transform.position = source.transform.position; root.transform.rotation = source.transform.rotation; }
			root.transform.localScale = source.transform.lossyScale;
			List<Component> copies = new List<Component>();
			foreach (Component c in created) { Component copy = (Component)map[c]; copies.Add(copy); Engine.Register(copy); }
			Engine.building = wasBuilding;
			if (!wasBuilding) Engine.FlushAwake();
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<Component> created)
		{
			// The copy keeps the source's name unchanged, whereas Unity adds "(Clone)" to the name
			// of the root copy.
			GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
				created.Add(c);
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CloneTree(child.gameObject, map, created);
				childCopy.transform.parentTransform = go.transform;
				go.transform.children.Add(childCopy.transform);
			}
			return go;
		}

		static void CopyFields(Type type, object from, object to, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				// Private fields are copied here unless they are marked NonSerialized, whereas
				// Unity's Instantiate copies only serialized fields, so a plain private field in
				// Unity starts at its initial value.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType) || f.Name == "destroyed") continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			object mapped;
			if (map.TryGetValue(value, out mapped)) return mapped;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			Type type = value.GetType();
			if (!(value is Object) && type.IsClass && type.IsSerializable && type != typeof(string))
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(type, value, copy, map);
				return copy;
			}
			return value;
		}
	}
}
