// Stand-in for the Unity engine: objects, components and transforms, written from the calls the
// game's scripts make. Not Unity's code; it does only what the scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		// As in Unity, a destroyed object tests false and equals null.
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool noA = !a, noB = !b;
			return noA || noB ? noA && noB : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name;

		public static void Destroy(Object o)
		{
			if (o) Player.toDestroy.Add(o);
		}

		public static T[] FindObjectsOfType<T>() where T : Object =>
			Player.objects.Where(g => g && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

		public static T Instantiate<T>(T original) where T : Object => Clone(original, null, Quaternion.identity);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, position, rotation);

		static T Clone<T>(T original, Vector3? position, Quaternion rotation) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			if (position.HasValue)
			{
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation;
			}
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, source.transform is RectTransform);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.SetActive(source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			if (source.transform is RectTransform rect) ((RectTransform)copy.transform).sizeDelta = rect.sizeDelta;
			foreach (Component c in source.components)
				if (!(c is Transform)) map[c] = copy.AddComponent(c.GetType());
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
			return copy;
		}

		// What Unity serializes: public fields, one-dimensional arrays and lists
		// copied, references into the copied hierarchy pointing at the copies.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			// Only public fields are copied: unlike Unity, private fields marked for serialization
			// are not, and public fields of plain class types are shared with the original rather
			// than copied.
			foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !(f.FieldType.IsArray && f.FieldType.GetArrayRank() > 1))
					f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			return value;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		public string tag = "Untagged";
		public int layer;

		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] types) : this(name, types.Contains(typeof(RectTransform)))
		{
			foreach (Type t in types)
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}
		internal GameObject(string name, bool rect)
		{
			this.name = name;
			transform = rect ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Player.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
		/// scripts.
		/// </summary>
		public void SetActive(bool value) => active = value;

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var found = new List<T>();
			if (!activeInHierarchy) return found.ToArray();
			found.AddRange(components.OfType<T>().Where(c => c));
			foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		// Calls the method on every script of the object, as Unity's SendMessage does.
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
			{
				MethodInfo method = Player.Method(script.GetType(), methodName);
				if (method == null) continue;
				received = true;
				Player.Invoke(script, method, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Console.Error.WriteLine("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// Only names are compared, unlike Unity, which treats a name containing '/' as a path down
		/// the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Player.objects.FirstOrDefault(g => g && g.activeInHierarchy && g.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		/// <summary>
		/// A tag that is not defined gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Player.objects.Where(g => g && g.activeInHierarchy && g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() where T : Component => gameObject.GetComponentsInChildren<T>();
		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine);
		public Coroutine StartCoroutine(string methodName, object value = null) =>
			StartCoroutine((IEnumerator)Player.Method(GetType(), methodName).Invoke(this, value == null ? null : new[] { value }));
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => parentTransform; set => SetParent(value); }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public Transform Find(string path)
		{
			Transform found = this;
			foreach (string part in path.Split('/'))
			{
				found = found.children.FirstOrDefault(c => c.name == part);
				if (found == null) return null;
			}
			return found;
		}

		public void SetParent(Transform newParent) => SetParent(newParent, true);
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 worldPosition = position, scale = lossyScale;
			Quaternion worldRotation = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			if (!worldPositionStays) return;
			position = worldPosition;
			rotation = worldRotation;
			localScale = newParent == null ? scale : Vector3.Divide(scale, newParent.lossyScale);
		}

		public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
			set => localPosition = parent == null ? value : Vector3.Divide(Quaternion.Inverse(parent.rotation) * (value - parent.position), parent.lossyScale);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 up)
		{
			Vector3 forward = worldPosition - position;
			if (forward.magnitude > 1e-5f) rotation = Quaternion.LookRotation(forward, up);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

}
