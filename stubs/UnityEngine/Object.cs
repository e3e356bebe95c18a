// Stand-in for the Unity engine, not the engine itself: objects, components and the scene, only as
// far as the game calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name;

		public virtual string name {
			get { return _name; }
			set { _name = value; }
		}

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return base.Equals(other);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		/// <summary>
		/// Only a Texture2D or a GameObject can be copied here, and the copy keeps the original's
		/// name. Unity appends "(Clone)" and also copies a component by cloning its GameObject,
		/// while this cast throws for a component.
		/// </summary>
		public static Object Instantiate(Object original) {
			Texture2D texture = original as Texture2D;
			if (texture != null) {
				return new Texture2D(texture.GetPixels(0)) { name = texture.name };
			}
			GameObject obj = (GameObject)original;
			return obj.Clone(obj.transform.position, obj.transform.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return ((GameObject)original).Clone(position, rotation);
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) {
			if (obj != null) {
				Engine.doomed.Add(obj);
			}
		}

		public static void DontDestroyOnLoad(Object target) {
			// A level here is only ever loaded additively, so every object outlives it.
		}

		public static Object FindObjectOfType(Type type) {
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject obj in Engine.objects) {
				if (!obj.activeInHierarchy) {
					continue;
				}
				if (type == typeof(GameObject)) {
					found.Add(obj);
				} else {
					found.AddRange(obj.components.FindAll(type.IsInstanceOfType));
				}
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}

		internal virtual void Kill() {
			destroyed = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool inScene = true;
		bool active = true;
		readonly Transform _transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
			_transform = AddComponent<Transform>();
		}

		public Transform transform {
			get { return _transform; }
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only sets the flag. Unity also calls OnEnable or OnDisable on the object's behaviours,
		/// which never happens here.
		/// </summary>
		public void SetActive(bool value) {
			active = value;
		}

		public T AddComponent<T>() where T : Component {
			T component = (T)Activator.CreateInstance(typeof(T), true);
			Attach(component);
			if (inScene) {
				Engine.Call(component, "Awake");
			}
			return component;
		}

		void Attach(Component component) {
			component.gameObject = this;
			components.Add(component);
			if (inScene) {
				Engine.components.Add(component);
			}
		}

		public T GetComponent<T>() where T : Component {
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			return components.Find(type.IsInstanceOfType);
		}

		public T[] GetComponents<T>() where T : Component {
			return components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray();
		}

		public void SendMessage(string methodName) {
			SendMessage(methodName, null);
		}

		// Reaches the method of that name on every component, private ones included.
		public void SendMessage(string methodName, object value) {
			// A method name that no component has is ignored silently here. Unity's default
			// RequireReceiver option logs an error instead.
			foreach (Component component in components.ToArray()) {
				MethodInfo method = Engine.Method(component.GetType(), methodName);
				if (method != null) {
					method.Invoke(component, method.GetParameters().Length == 0 ? null : new object[] { value });
				}
			}
		}

		/// <summary>
		/// Matches the name exactly. Unity also accepts a path of parent and child names joined by
		/// slashes.
		/// </summary>
		public static GameObject Find(string name) {
			return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
		}

		/// <summary>
		/// A tag no object uses gives an empty array in this stub, unlike Unity, which throws for a
		/// tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.objects.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}

		// Copies the whole tree with every component's fields; references into the tree point
		// into the copy, lists and arrays are copied, and the copy wakes at once.
		internal GameObject Clone(Vector3 position, Quaternion rotation) {
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<Component> copies = new List<Component>();
			GameObject copy = CopyTree(null, map, copies);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component component in copies) {
				for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType) {
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						field.SetValue(map[component], CopyValue(field.GetValue(component), map));
					}
				}
			}
			foreach (Component component in copies) {
				Engine.Call((Component)map[component], "Awake");
			}
			return copy;
		}

		GameObject CopyTree(Transform parent, Dictionary<object, object> map, List<Component> copies) {
			GameObject copy = new GameObject(name) { tag = tag, layer = layer, active = active };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			map[this] = copy;
			map[transform] = copy.transform;
			foreach (Component component in components) {
				if (!(component is Transform)) {
					Component added = (Component)Activator.CreateInstance(component.GetType(), true);
					copy.Attach(added);
					map[component] = added;
					copies.Add(component);
				}
			}
			foreach (Transform child in transform.children) {
				child.gameObject.CopyTree(copy.transform, map, copies);
			}
			return copy;
		}

		static object CopyValue(object value, Dictionary<object, object> map) {
			object mapped;
			if (value == null) {
				return null;
			}
			if (map.TryGetValue(value, out mapped)) {
				return mapped;
			}
			Array array = value as Array;
			if (array != null) {
				array = (Array)array.Clone();
				for (int i = 0; i < array.Length; i++) {
					array.SetValue(CopyValue(array.GetValue(i), map), i);
				}
				return array;
			}
			if (value is IList && value.GetType().IsGenericType) {
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) {
					list.Add(CopyValue(item, map));
				}
				return list;
			}
			return value;
		}

		internal override void Kill() {
			if (destroyed) {
				return;
			}
			foreach (Transform child in transform.children.ToArray()) {
				child.gameObject.Kill();
			}
			foreach (Component component in components.ToArray()) {
				component.Kill();
			}
			destroyed = true;
			Engine.objects.Remove(this);
			if (transform.parent != null) {
				transform.parent.children.Remove(transform);
			}
		}
	}

	public class Component : Object
	{
		internal bool started;

		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public GUITexture guiTexture {
			get { return GetComponent<GUITexture>(); }
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type) {
			return gameObject.GetComponent(type);
		}

		internal override void Kill() {
			if (destroyed) {
				return;
			}
			Engine.Call(this, "OnDestroy");
			destroyed = true;
			gameObject.components.Remove(this);
			Engine.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		// Calls the method by name, private ones included, after that much game time.
		public void Invoke(string methodName, float time) {
			Engine.Later(this, methodName, null, time);
		}

		// Runs at once up to the first yield.
		public void StartCoroutine(IEnumerator routine) {
			Engine.Step(this, routine);
		}
	}

	public class ScriptableObject : Object
	{
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		Transform _parent;

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		// Setting it keeps the world position and rotation.
		public Transform parent {
			get { return _parent; }
			set {
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				if (_parent != null) {
					_parent.children.Remove(this);
				}
				_parent = value;
				if (value != null) {
					value.children.Add(this);
				}
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
			set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
		}

		public Quaternion rotation {
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 forward {
			get { return rotation * new Vector3(0, 0, 1); }
		}

		public Vector3 up {
			get { return rotation * new Vector3(0, 1, 0); }
		}

		public void LookAt(Transform target) {
			LookAt(target.position);
		}

		public void LookAt(Vector3 worldPosition) {
			Vector3 d = worldPosition - position;
			float pitch = (float)Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z));
			rotation = Quaternion.Euler(-pitch * Mathf.Rad2Deg, (float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) {
			localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		/// <summary>
		/// Finds direct children by exact name only. Unity's lookup also takes a slash-separated
		/// path.
		/// </summary>
		public Transform FindChild(string name) {
			return children.Find(c => c.name == name);
		}

		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}
}
