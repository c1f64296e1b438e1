// Stand-in for the Unity engine (UnityEngine): Application, Time, Screen, Input, PlayerPrefs, Debug, SystemInfo, WWW, Android bridge, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal bool finished;
		internal Coroutine() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
		/// <summary>
		/// Progress jumps straight from 0 to 1 once the load has run, whereas Unity reports values
		/// in between while a level loads.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
	}

	public static class Application
	{
		static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
		static int level;
		internal static int pendingLevel = -1;
		internal static AsyncOperation pendingOperation;

		public static int loadedLevel { get { return level; } }
		public static bool isPlaying { get { return true; } }
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

		/// <summary>
		/// Levels here are build callbacks registered by index; Unity has no such method and loads
		/// scenes from its build settings.
		/// </summary>
		public static void RegisterLevel(int index, Action build) { levels[index] = build; }
		/// <summary>
		/// Quit here destroys every object and saves the prefs but leaves the process running,
		/// unlike Unity's, which closes the player.
		/// </summary>
		public static void Quit() { PlayerLoop.DestroyAllNow(); PlayerPrefs.Save(); }

		public static void LoadLevel(int index)
		{
			if (!levels.TryGetValue(index, out Action build))
			{
				Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			PlayerLoop.DestroyAllNow();
			level = index;
			build();
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			var op = new AsyncOperation();
			pendingLevel = index;
			pendingOperation = op;
			return op;
		}

		internal static void RunPendingLoad()
		{
			if (pendingLevel < 0) return;
			int index = pendingLevel;
			AsyncOperation op = pendingOperation;
			pendingLevel = -1;
			pendingOperation = null;
			LoadLevel(index);
			op.done = true;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Unity's Screen.width and Screen.height are read-only and give the real window; here they
		/// can be set and start at fixed values.
		/// </summary>
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 600;
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319 }

	public static class Input
	{
		static readonly HashSet<KeyCode> fed = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// Key presses come only from FeedKey and show in GetKeyDown for the one frame after the
		/// next NextFrame; Unity reads the real keyboard.
		/// </summary>
		public static void FeedKey(KeyCode key) { fed.Add(key); }

		internal static void NextFrame()
		{
			down.Clear();
			down.UnionWith(fed);
			fed.Clear();
		}
		internal static void Reset() { fed.Clear(); down.Clear(); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		/// <summary>
		/// Prefs are kept in a tab-separated text file named here, and Save writes nothing until a
		/// path is given; Unity keeps them in the platform's own storage.
		/// </summary>
		public static void UseFile(string path)
		{
			file = path;
			if (path == null || !File.Exists(path)) return;
			values.Clear();
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] f = line.Split('\t');
				if (f.Length != 3) continue;
				string key = Unescape(f[1]);
				if (f[0] == "i" && int.TryParse(f[2], out int i)) values[key] = i;
				else if (f[0] == "s") values[key] = Unescape(f[2]);
			}
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value ?? ""; }
		public static void DeleteAll() { values.Clear(); }

		public static void Save()
		{
			if (file == null) return;
			var sb = new StringBuilder();
			foreach (var kv in values)
			{
				if (kv.Value is int i) sb.Append("i\t").Append(Escape(kv.Key)).Append('\t').Append(i).Append('\n');
				else sb.Append("s\t").Append(Escape(kv.Key)).Append('\t').Append(Escape((string)kv.Value)).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(file));
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			string tmp = file + ".tmp";
			File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
			File.Move(tmp, file, true);
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}

		internal static void Reset() { values.Clear(); file = null; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// Errors go to the console like plain messages, unlike Unity, which marks them as errors
		/// in its log.
		/// </summary>
		public static void LogError(object message) { Console.WriteLine(message); }
	}

	public static class SystemInfo
	{
		static string id;
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (id == null)
				{
					byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
					id = Convert.ToHexString(hash).ToLowerInvariant();
				}
				return id;
			}
		}
	}

	// an HTTP GET started in the background
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task task;
		volatile bool done;
		string body = "", failure;
		public readonly string url;

		public WWW(string url)
		{
			this.url = url;
			task = Fetch();
		}

		async Task Fetch()
		{
			try
			{
				using (HttpResponseMessage r = await client.GetAsync(url).ConfigureAwait(false))
				{
					string content = await r.Content.ReadAsStringAsync().ConfigureAwait(false);
					if (r.IsSuccessStatusCode) body = content;
					else failure = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
			done = true;
		}

		public bool isDone { get { return done; } }
		public string text { get { return done ? body : ""; } }
		public string error { get { return done ? failure : null; } }
		public float progress { get { return done ? 1f : 0f; } }
		internal void Wait(TimeSpan t) { if (!done) task.Wait(t); }
		public void Dispose() { }
	}

	// no Android here: calls are printed and answer nothing
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string javaName;
		internal AndroidJavaObject(string name, bool quiet) { javaName = name; }
		public AndroidJavaObject(string className, params object[] args)
		{
			javaName = className;
			Console.WriteLine("new AndroidJavaObject(" + Join(className, args) + ")");
		}

		public void Call(string methodName, params object[] args)
		{
			Console.WriteLine(Describe() + ".Call(" + Join(methodName, args) + ")");
		}
		public T Call<T>(string methodName, params object[] args)
		{
			Console.WriteLine(Describe() + ".Call(" + Join(methodName, args) + ")");
			return default(T);
		}
		public T GetStatic<T>(string fieldName)
		{
			Console.WriteLine(Describe() + ".GetStatic(" + fieldName + ")");
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(javaName + "." + fieldName, true);
			return default(T);
		}

		protected virtual string Describe() { return "AndroidJavaObject(" + javaName + ")"; }
		static string Join(string first, object[] args)
		{
			var parts = new List<string> { first };
			if (args != null) foreach (object a in args) parts.Add(a == null ? "null" : a.ToString());
			return string.Join(", ", parts);
		}
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
		protected override string Describe() { return "AndroidJavaClass(" + javaName + ")"; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
}
