// Stand-in for the Unity engine: objects, components, scripts and transforms. It draws nothing;
// EngineHost runs the frames that call the scripts' messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		static int lastId;
		int id = ++lastId;
		internal bool destroyed;

		public string name { get; set; }

		public int GetInstanceID () {
			return id;
		}

		internal Object MemberwiseCopy () {
			Object copy = (Object)MemberwiseClone ();
			copy.id = ++lastId;
			return copy;
		}

		public static Object Instantiate (Object original) {
			return EngineHost.Clone (original);
		}

		public static T Instantiate<T> (T original) where T : Object {
			return (T)EngineHost.Clone (original);
		}

		public static T[] FindObjectsOfType<T> () where T : Object {
			// Only components are searched, so T = GameObject always gives an empty array here,
			// unlike Unity, which returns the active GameObjects.
			List<T> found = new List<T> ();
			foreach (GameObject go in EngineHost.objects)
				foreach (Component c in go.components)
					if (c is T t && go.activeInHierarchy)
						found.Add (t);
			return found.ToArray ();
		}

		// Takes effect at the end of the frame.
		public static void Destroy (Object obj) {
			// Only a GameObject is queued here. A component passed in stays in place, unlike
			// Unity, which removes it at the end of the frame.
			GameObject go = obj as GameObject;
			if (go != null)
				EngineHost.doomed.Add (go);
		}

		// A destroyed object equals null, as in Unity.
		public static bool operator == (Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool (Object obj) {
			return obj != null;
		}

		public override bool Equals (object other) {
			return ReferenceEquals (this, other);
		}

		public override int GetHashCode () {
			return id;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		internal bool active = true;

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get; private set; }

		public GameObject (string name, params Type[] components) {
			this.name = name;
			bool rect = Array.IndexOf (components, typeof (RectTransform)) >= 0;
			transform = (Transform)AddComponent (rect ? typeof (RectTransform) : typeof (Transform));
			foreach (Type type in components)
				if (!typeof (Transform).IsAssignableFrom (type))
					AddComponent (type);
			EngineHost.objects.Add (this);
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			if (active != value)
				EngineHost.ChangeActive (this, () => active = value);
		}

		public bool CompareTag (string tag) {
			return this.tag == tag;
		}

		public T GetComponent<T> () {
			foreach (Component c in components)
				if (c is T found)
					return found;
			return default (T);
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent (typeof (T));
		}

		// A script added to an active object gets Awake and OnEnable at once.
		internal Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = this;
			components.Add (c);
			if (c is MonoBehaviour b && transform != null && activeInHierarchy)
				EngineHost.Wake (b);
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public string tag {
			get { return gameObject.tag; }
		}

		public bool CompareTag (string tag) {
			return gameObject.tag == tag;
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		public T GetComponentInChildren<T> () {
			T found = gameObject.activeInHierarchy ? GetComponent<T> () : default (T);
			for (int i = 0; found == null && i < transform.childCount; i++)
				found = transform.GetChild (i).GetComponentInChildren<T> ();
			return found;
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy)
					EngineHost.Send (b, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		internal readonly List<Routine> routines = new List<Routine> ();
		internal readonly List<Invocation> invocations = new List<Invocation> ();

		// Runs to the first yield at once.
		public Coroutine StartCoroutine (IEnumerator routine) {
			Routine r = new Routine { steps = routine };
			routines.Add (r);
			EngineHost.Step (this, r);
			return new Coroutine ();
		}

		public void StopAllCoroutines () {
			routines.Clear ();
		}

		public void Invoke (string methodName, float time) {
			InvokeRepeating (methodName, time, -1f);
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			invocations.Add (new Invocation { method = methodName, due = EngineHost.clock + time, rate = repeatRate });
		}

		public void CancelInvoke () {
			invocations.Clear ();
		}

		public void CancelInvoke (string methodName) {
			invocations.RemoveAll (i => i.method == methodName);
		}
	}

	internal class Routine {
		public IEnumerator steps;
		public float wakeAt;
		public int lastFrame;
	}

	internal class Invocation {
		public string method;
		public float due, rate;
	}

	public class Coroutine {
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class RangeAttribute : Attribute {
		/// <summary>
		/// The bounds are dropped here. Unity keeps them in the attribute's min and max fields.
		/// </summary>
		public RangeAttribute (float min, float max) {
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild (int index) {
			return children[index];
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.ToWorld (localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.ToLocal (value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
		}

		internal Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale (parentTransform.lossyScale, localScale); }
		}

		Vector3 ToWorld (Vector3 point) {
			return position + rotation * Vector3.Scale (lossyScale, point);
		}

		Vector3 ToLocal (Vector3 point) {
			Vector3 p = Quaternion.Inverse (rotation) * (point - position);
			Vector3 s = lossyScale;
			return new Vector3 (p.x / s.x, p.y / s.y, p.z / s.z);
		}

		public void SetParent (Transform parent) {
			SetParent (parent, true);
		}

		public void SetParent (Transform parent, bool worldPositionStays) {
			EngineHost.ChangeActive (gameObject, () => {
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				if (parentTransform != null)
					parentTransform.children.Remove (this);
				parentTransform = parent;
				if (parent != null)
					parent.children.Add (this);
				if (worldPositionStays) {
					position = pos;
					rotation = rot;
					Vector3 s = parent == null ? Vector3.one : parent.lossyScale;
					localScale = new Vector3 (scale.x / s.x, scale.y / s.y, scale.z / s.z);
				}
			});
		}

		public void Rotate (float xAngle, float yAngle, float zAngle) {
			localRotation = localRotation * Quaternion.Euler (xAngle, yAngle, zAngle);
		}

		public void LookAt (Vector3 worldPosition) {
			Vector3 forward = worldPosition - position;
			if (forward.magnitude > 0f)
				rotation = Quaternion.LookRotation (forward, new Vector3 (0f, 1f, 0f));
		}
	}

	public class RectTransform : Transform {
		public Vector2 anchoredPosition { get; set; }
		public Vector2 sizeDelta { get; set; }

		public Rect rect {
			// The rect always starts at (0, 0) here. Unity offsets it by the pivot, so a centred
			// pivot gives minus half the size.
			get { return new Rect (0f, 0f, sizeDelta.x, sizeDelta.y); }
		}
	}
}
