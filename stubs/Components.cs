// Stand-in for the Unity engine: the camera, renderers, text, animator and audio components.
// Nothing is drawn or sounded; each clip that starts to play is written to the log.
using System.Collections.Generic;

namespace UnityEngine {

	public class Camera : Behaviour {
		static readonly List<Camera> cameras = new List<Camera> ();

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;

		public Camera () {
			cameras.Add (this);
		}

		public static Camera main {
			get {
				cameras.RemoveAll (c => c == null);
				return cameras.Find (c => c.enabled && c.gameObject.activeInHierarchy && c.CompareTag ("MainCamera"));
			}
		}

		public Vector3 ViewportToWorldPoint (Vector3 position) {
			float height = orthographicSize;
			float width = height * Screen.width / Screen.height;
			Vector3 offset = new Vector3 ((position.x * 2f - 1f) * width, (position.y * 2f - 1f) * height, position.z);
			return transform.position + transform.rotation * offset;
		}

		public Ray ScreenPointToRay (Vector3 pos) {
			Vector3 origin = ViewportToWorldPoint (new Vector3 (pos.x / Screen.width, pos.y / Screen.height, 0f));
			return new Ray (origin, transform.rotation * new Vector3 (0f, 0f, 1f));
		}
	}

	public class Texture2D : Object {
		public Texture2D (int width, int height) {
		}
	}

	// A blank placeholder one unit wide.
	public class Sprite : Object {
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot) {
			return new Sprite ();
		}
	}

	public class SpriteRenderer : Component {
		public Sprite sprite { get; set; }
		public Color color { get; set; } = new Color (1f, 1f, 1f);

		public Bounds bounds {
			get { return new Bounds (transform.position, transform.lossyScale); }
		}
	}

	public class TextMesh : Component {
		public string text { get; set; } = "";
		public Color color { get; set; } = new Color (1f, 1f, 1f);
	}

	public class Animator : Behaviour {
	}

	public class AudioClip : Object {
		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name };
		}
	}

	public class AudioSource : Behaviour {
		bool paused;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }

		public void Play () {
			isPlaying = clip != null;
			paused = false;
			Announce (clip);
		}

		public void Pause () {
			paused = isPlaying;
			isPlaying = false;
		}

		public void UnPause () {
			isPlaying |= paused;
			paused = false;
		}

		public void Stop () {
			isPlaying = paused = false;
		}

		public void PlayOneShot (AudioClip clip, float volumeScale) {
			Announce (clip);
		}

		void Announce (AudioClip played) {
			if (played != null)
				Debug.Log ("[sound] " + played.name);
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text { get; set; } = "";
	}

	public class Image : Behaviour {
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
	}
}
