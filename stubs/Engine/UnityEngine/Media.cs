// Stand-in for the Unity engine: sound, particle and render components that hold their settings and draw nothing; text assets.
using System.IO;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public float minDistance = 1f;
		public float spread;
	}

	public class ParticleSystem : Component
	{
		public float emissionRate = 10f;
		public float startSize = 1f;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class ParticleSystemRenderer : Renderer
	{
		public float lengthScale = 2f;
	}

	public class Font : Object { }

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>
		/// Only TextAsset loads here, from a Resources folder beside the program; other types give
		/// null, unlike Unity.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			string folder = Path.Combine(System.AppContext.BaseDirectory, "Resources");
			if (typeof(T) != typeof(TextAsset) || !Directory.Exists(folder)) return null;
			foreach (string file in Directory.GetFiles(folder))
			{
				if (Path.GetFileNameWithoutExtension(file) == path)
					return new TextAsset { name = path, text = File.ReadAllText(file) } as T;
			}
			return null;
		}
	}
}
