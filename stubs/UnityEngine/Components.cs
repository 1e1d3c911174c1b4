// Stand-in for the Unity engine: audio, animation, particles, renderers, rigidbodies, camera and text meshes. No sound, physics or drawing: they keep what the game sets.
namespace UnityEngine {

	public class Texture : Object {
	}

	public class AudioClip : Object {
	}

	public class Material : Object {
	}

	public class AudioListener : Behaviour {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying;
		public AudioClip lastPlayed;

		/// <summary>
		/// Play here only sets isPlaying and records the clip; no sound plays, and isPlaying stays
		/// true until Stop, unlike Unity, where it ends when the clip does.
		/// </summary>
		public void Play() {
			isPlaying = true;
			lastPlayed = clip;
		}

		public void PlayOneShot(AudioClip shot) {
			lastPlayed = shot;
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	public class Animation : Behaviour {
		public bool isPlaying;

		public void Play() {
			isPlaying = true;
		}
	}

	public class ParticleSystem : Component {
		public bool loop = true;
		public bool isPlaying;

		public void Play() {
			isPlaying = true;
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer {
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1f;
	}

	public class Camera : Behaviour {
		public static Camera current;
	}

	public class TextMesh : Component {
		public string text = string.Empty;
		public Color color = Color.white;
		public int fontSize;
	}
}
