// Stand-in for the Unity 3.x engine (UnityEngine), which cannot be had here: the orthographic camera,
// and graphics and audio that hold what is set on them. Nothing is drawn; a sound that starts prints
// "sound NAME", a GUI label or texture is listed among the frame's GUI lines.
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Component {
		public float orthographicSize = 5;
		public Color backgroundColor;

		// the first camera on an active object
		public static Camera main {
			// Unity returns the first enabled camera tagged MainCamera; this stub checks no tag.
			get {
				foreach (Camera c in Physics.Live<Camera>())
					return c;
				return null;
			}
		}

		public static Camera mainCamera {
			get { return main; }
		}

		float UnitsPerPixel {
			get { return 2 * orthographicSize / Screen.height; }
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}

		// looks along +z
		public Ray ScreenPointToRay(Vector3 p) {
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
		}
	}

	public class Texture : Object {
		public int width, height;
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object {
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Color color {
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture {
			get { Texture t; return textures.TryGetValue("_MainTex", out t) ? t : null; }
			set { SetTexture("_MainTex", value); }
		}

		public Color GetColor(string property) {
			Color c;
			return colors.TryGetValue(property, out c) ? c : new Color(0.5f, 0.5f, 0.5f, 0.5f);
		}

		public void SetColor(string property, Color value) { colors[property] = value; }
		public void SetTexture(string property, Texture value) { textures[property] = value; }
		public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
	}

	public class Renderer : Component {
		Material shared;

		public Material material {
			// Unity's material getter hands out a copy of the shared material for this renderer;
			// here material and sharedMaterial are the same object, so a change through one shows
			// through both and on every renderer given that material.
			get { return shared ?? (shared = new Material()); }
			set { shared = value; }
		}

		public Material sharedMaterial {
			get { return material; }
			set { shared = value; }
		}
	}

	public class ParticleSystem : Component {
		public float emissionRate;
		public float startSpeed;
		public bool enableEmission = true;
	}

	public class TrailRenderer : Component {
		public float startWidth;
	}

	public static class GUI {
		public static Color color = Color.white;

		public static void Label(Rect position, string text) {
			Engine.gui.Add(text);
		}

		public static void DrawTexture(Rect position, Texture image) {
			Engine.gui.Add(image ? image.name : "");
		}
	}

	public class AudioClip : Object {
		public readonly float length;

		// for the host: a named blank clip that lasts length seconds
		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool playOnAwake = true;
		public bool loop;
		double endsAt = -1;

		public bool isPlaying {
			get { return endsAt >= 0 && (loop || Engine.realtime < endsAt); }
		}

		public void Play() {
			if (clip == null)
				return;
			Engine.Print("sound " + clip.name);
			endsAt = Engine.realtime + clip.length / (pitch > 0 ? pitch : 1);
		}

		public void PlayOneShot(AudioClip one) {
			if (one != null)
				Engine.Print("sound " + one.name);
		}

		public void Stop() {
			endsAt = -1;
		}
	}
}
