// Stand-in for the Unity engine (UnityEngine): audio, particles, legacy animation, materials, textures, text assets, Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool mute;

		public bool isPlaying { get { return playing; } }
		/// <summary>
		/// isPlaying stays true here until Stop, even for a clip that does not loop; in Unity it
		/// turns false once such a clip has ended.
		/// </summary>
		public void Play() { playing = clip != null; }
		public void Stop() { playing = false; }

		internal override void CopyState(Component from, Func<object, object> remap)
		{
			base.CopyState(from, remap);
			var o = (AudioSource)from;
			clip = o.clip; loop = o.loop; volume = o.volume; mute = o.mute;
		}
	}

	public class ParticleSystem : Component
	{
		bool playing;
		public float playbackSpeed = 1f;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }

		internal override void CopyState(Component from, Func<object, object> remap) { playbackSpeed = ((ParticleSystem)from).playbackSpeed; }
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public AnimationClip(string name) { this.name = name; }
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
		public void AddMixingTransform(Transform mix) { }
	}

	// a played clip lasts one second of scaled time unless it loops
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		bool playing;
		float endTime;
		public AnimationClip clip;
		public WrapMode wrapMode;

		public AnimationState this[string name]
		{
			get
			{
				if (name == null) return null;
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}

		public bool isPlaying
		{
			get { return playing && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || Time.time < endTime); }
		}
		public bool Play() { return Play(clip != null ? clip.name : null); }
		public bool Play(string animation)
		{
			// Any non-null name starts playback and gives true, while Unity gives false for a clip
			// the component does not have.
			if (animation == null) return false;
			playing = true;
			endTime = Time.time + 1f;
			return true;
		}
		public void Stop() { playing = false; }

		internal override void CopyState(Component from, Func<object, object> remap)
		{
			base.CopyState(from, remap);
			clip = ((Animation)from).clip;
			wrapMode = ((Animation)from).wrapMode;
		}
	}

	public class Material : Object
	{
		public Material() { name = ""; }
		public Texture mainTexture;
	}

	public class Texture : Object
	{
		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
	}

	public class Texture2D : Texture
	{
		readonly int w, h;
		public Texture2D(int width, int height) { w = width; h = height; name = ""; }
		public override int width { get { return w; } }
		public override int height { get { return h; } }

		// RGBA 8-bit, all pixels transparent
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			byte[] row = new byte[1 + w * 4];
			for (int y = 0; y < h; y++) raw.Write(row, 0, row.Length);
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);

			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			var ihdr = new MemoryStream();
			WriteInt(ihdr, w); WriteInt(ihdr, h);
			ihdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
			Chunk(png, "IHDR", ihdr.ToArray());
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteInt(Stream s, int v)
		{
			s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v);
		}
		static void Chunk(Stream s, string type, byte[] data)
		{
			WriteInt(s, data.Length);
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			Array.Copy(data, 0, body, 4, data.Length);
			s.Write(body, 0, body.Length);
			WriteInt(s, (int)Crc32(body));
		}
		static uint[] crcTable;
		static uint Crc32(byte[] data)
		{
			if (crcTable == null)
			{
				var t = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					t[n] = c;
				}
				crcTable = t;
			}
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in data) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}
	}

	public class TextAsset : Object
	{
		readonly string content;
		internal TextAsset(string name, string text) { this.name = name; content = text; }
		public string text { get { return content; } }
		public override string ToString() { return content; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			string key = type.Name + ":" + path;
			if (loaded.TryGetValue(key, out Object cached)) return cached;
			Object result = null;
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				string baseName = Path.Combine(AppContext.BaseDirectory, "Resources", path);
				foreach (string ext in new[] { ".xml", ".txt" })
					if (File.Exists(baseName + ext))
					{
						result = new TextAsset(Path.GetFileName(path), File.ReadAllText(baseName + ext));
						break;
					}
			}
			else if (type.IsAssignableFrom(typeof(Texture2D)))
			{
				// Any texture path gives a blank 4 by 4 texture, where Unity gives null for a path
				// with no asset.
				result = new Texture2D(4, 4) { name = path };
			}
			if (result != null) loaded[key] = result;
			return result;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// All cached assets are dropped, not only unused ones as in Unity, so a later Load
			// makes a new object.
			loaded.Clear();
			return new AsyncOperation { done = true };
		}
	}
}
