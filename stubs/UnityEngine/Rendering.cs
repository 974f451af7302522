// A plain stand-in for the Unity engine: cameras, lights, materials, particles, sound and animation; nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>
		/// Takes the first camera tagged MainCamera whether or not it is enabled; Unity's
		/// Camera.main gives only an enabled camera.
		/// </summary>
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
	}

	public class Light : Behaviour { }

	public class Renderer : Component
	{
		public Material material;
	}

	public class TrailRenderer : Renderer
	{
		public void Clear() { }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

		/// <summary>The host's part: makes a shader that Find can give.</summary>
		public Shader(string name)
		{
			this.name = name;
			shaders[name] = this;
		}

		public static Shader Find(string name) => shaders.TryGetValue(name, out Shader s) ? s : null;
		public static int PropertyToID(string name) => ids.TryGetValue(name, out int id) ? id : ids[name] = ids.Count + 1;
	}

	public class Material : Object
	{
		readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		readonly Dictionary<int, Vector2> offsets = new Dictionary<int, Vector2>();
		public Shader shader;

		public Material(Shader shader) { this.shader = shader; }
		public void SetFloat(int id, float value) => floats[id] = value;
		public float GetFloat(int id) => floats.TryGetValue(id, out float v) ? v : 0;
		public void SetTextureOffset(int id, Vector2 offset) => offsets[id] = offset;
		public Vector2 GetTextureOffset(int id) => offsets.TryGetValue(id, out Vector2 v) ? v : Vector2.zero;
	}

	public class Sprite : Object { }

	public class TextMesh : Component
	{
		public string text;
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play(bool withChildren = true) => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class AudioClip : Object { }

	/// <summary>A device stand-in: plays nothing.</summary>
	public class AudioSource : Behaviour
	{
		public void Play() { }
		public void PlayOneShot(AudioClip clip, float volume = 1) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public class Animator : Behaviour
	{
		[System.Serializable]
		class Clip
		{
			public int parameter;
			public float length, eventTime, time;
			public string function;
		}

		readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
		[SerializeField] List<Clip> clips = new List<Clip>();

		/// <summary>
		/// On .NET Core string.GetHashCode can give a different number in each process, while
		/// Unity's StringToHash gives the same number for a name on every run.
		/// </summary>
		public static int StringToHash(string name) => name.GetHashCode();
		public void SetBool(int id, bool value) => bools[id] = value;
		bool GetBool(int id) => bools.TryGetValue(id, out bool v) && v;

		/// <summary>The host's part: a looping clip that plays while the bool is true (and pauses while false), sending its event function once a loop.</summary>
		public void AddClip(string boolName, float length, float eventTime, string function) =>
			clips.Add(new Clip { parameter = StringToHash(boolName), length = length, eventTime = eventTime, function = function });

		internal void Tick()
		{
			foreach (Clip c in clips)
			{
				if (!GetBool(c.parameter))
					continue;
				float before = c.time;
				c.time += Time.deltaTime;
				for (float n = (float)System.Math.Floor((before - c.eventTime) / c.length) + 1; n * c.length + c.eventTime <= c.time; n++)
					gameObject.SendMessage(c.function, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
