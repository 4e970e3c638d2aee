// Stand-in for the Unity engine's 2D physics, plain, with no solver: bodies move by their velocity,
// and circles that begin or end to overlap send the enter and exit messages.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Rigidbody2D : Component {
		public Vector2 velocity { get; set; }

		// Unity's default force mode over one physics step of 0.02 s, with a mass of 1.
		public void AddForce (Vector2 force) {
			velocity = velocity + force * 0.02f;
		}

		public void Sleep () {
			velocity = Vector2.zero;
		}
	}

	public class Collider2D : Behaviour {
		public bool isTrigger { get; set; }
	}

	public class CircleCollider2D : Collider2D {
		public float radius { get; set; } = 0.5f;
	}

	public struct ContactPoint2D {
		public Vector2 point { get; internal set; }
	}

	public class Collision2D {
		internal Collider2D other;

		public GameObject gameObject {
			get { return other.gameObject; }
		}

		public Transform transform {
			get { return other.transform; }
		}

		public ContactPoint2D[] contacts { get; internal set; }
	}

	public struct RaycastHit2D {
		public Collider2D collider { get; internal set; }
	}

	public static class Physics2D {
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)> ();
		static Dictionary<(int, int), (Collider2D, Collider2D)> touching = new Dictionary<(int, int), (Collider2D, Collider2D)> ();

		public static void IgnoreLayerCollision (int layer1, int layer2) {
			// A pair can only be added here. Unity's overload with a third argument of false takes
			// a pair out again.
			ignored.Add ((Math.Min (layer1, layer2), Math.Max (layer1, layer2)));
		}

		// The collider under the origin point, if any.
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction) {
			// The direction is never read, so only the origin decides the hit. Unity casts along
			// the direction.
			foreach (CircleCollider2D c in Live ())
				if (Vector2.Distance (origin, c.transform.position) < Radius (c))
					return new RaycastHit2D { collider = c };
			return new RaycastHit2D ();
		}

		static List<CircleCollider2D> Live () {
			List<CircleCollider2D> live = new List<CircleCollider2D> ();
			foreach (GameObject go in EngineHost.objects)
				foreach (Component c in go.components)
					if (c is CircleCollider2D circle && circle.enabled && go.activeInHierarchy)
						live.Add (circle);
			return live;
		}

		static float Radius (CircleCollider2D c) {
			Vector3 s = c.transform.lossyScale;
			return c.radius * Math.Max (Math.Abs (s.x), Math.Abs (s.y));
		}

		internal static void Simulate () {
			foreach (GameObject go in EngineHost.objects.ToArray ()) {
				Rigidbody2D rb = go.GetComponent<Rigidbody2D> ();
				if (rb != null && go.activeInHierarchy)
					go.transform.position = go.transform.position + (Vector3)(rb.velocity * Time.deltaTime);
			}
			List<CircleCollider2D> live = Live ();
			int n = live.Count;
			Vector2[] at = new Vector2[n];
			float[] radius = new float[n];
			bool[] body = new bool[n];
			for (int i = 0; i < n; i++) {
				at[i] = live[i].transform.position;
				radius[i] = Radius (live[i]);
				body[i] = live[i].GetComponent<Rigidbody2D> () != null;
			}
			var now = new Dictionary<(int, int), (Collider2D, Collider2D)> ();
			for (int i = 0; i < n; i++) {
				for (int j = i + 1; j < n; j++) {
					if (!body[i] && !body[j] || Vector2.Distance (at[i], at[j]) >= radius[i] + radius[j])
						continue;
					int la = live[i].gameObject.layer, lb = live[j].gameObject.layer;
					if (!ignored.Contains ((Math.Min (la, lb), Math.Max (la, lb))))
						now[(live[i].GetInstanceID (), live[j].GetInstanceID ())] = (live[i], live[j]);
				}
			}
			var before = touching;
			touching = now;
			foreach (var pair in now)
				if (!before.ContainsKey (pair.Key))
					Touch (pair.Value.Item1, pair.Value.Item2, "Enter2D");
			foreach (var pair in before)
				if (!now.ContainsKey (pair.Key))
					Touch (pair.Value.Item1, pair.Value.Item2, "Exit2D");
		}

		static void Touch (Collider2D a, Collider2D b, string phase) {
			bool trigger = a.isTrigger || b.isTrigger;
			Vector2 pa = a.transform.position, pb = b.transform.position;
			Vector2 point = pa + (pb - pa) * 0.5f;
			Deliver (a, b, trigger, phase, point);
			Deliver (b, a, trigger, phase, point);
		}

		static void Deliver (Collider2D self, Collider2D other, bool trigger, string phase, Vector2 point) {
			if (self == null || !self.gameObject.activeInHierarchy)
				return;
			object arg = trigger ? other : new Collision2D { other = other, contacts = new[] { new ContactPoint2D { point = point } } };
			foreach (Component c in self.gameObject.components.ToArray ())
				if (c is MonoBehaviour script)
					EngineHost.Send (script, (trigger ? "OnTrigger" : "OnCollision") + phase, arg);
		}

		internal static void Reset () {
			ignored.Clear ();
			touching.Clear ();
		}
	}
}
