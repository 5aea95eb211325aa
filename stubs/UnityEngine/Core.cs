// Stand-in for the Unity engine's plain services (not Unity's code): vectors, random numbers, the
// screen, the back key, links and quitting (printed), the log, and PlayerPrefs, kept in a file
// beside the program so that progress lasts from one run to the next.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get { return new Vector3 (0, 0, 0); }
		}

		public static Vector3 one {
			get { return new Vector3 (1, 1, 1); }
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d)
		{
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public static float Distance (Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}

		/// <summary>t is clamped to 0..1.</summary>
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Math.Clamp (t, 0, 1);
		}
	}

	public struct Quaternion
	{
		/// <summary>
		/// identity holds no rotation data in this stub; Unity's identity is the quaternion (0, 0,
		/// 0, 1).
		/// </summary>
		public static Quaternion identity {
			get { return new Quaternion (); }
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random ();

		/// <summary>max is excluded.</summary>
		public static int Range (int min, int max)
		{
			return max > min ? random.Next (min, max) : min;
		}

		public static float Range (float min, float max)
		{
			return min + (float)random.NextDouble () * (max - min);
		}
	}

	/// <summary>
	/// The size is fixed at 1280 by 720 here, while Unity reports the actual screen or window size.
	/// </summary>
	public static class Screen
	{
		public static int width {
			get { return 1280; }
		}

		public static int height {
			get { return 720; }
		}
	}

	/// <summary>
	/// Only None and Escape exist in this stub, unlike Unity's full key list.
	/// </summary>
	public enum KeyCode
	{
		None,
		Escape
	}

	public static class Input
	{
		internal static KeyCode down;

		public static bool GetKeyDown (KeyCode key)
		{
			return key == down;
		}
	}

	public static class Application
	{
		public static void OpenURL (string url)
		{
			Console.WriteLine ("Application.OpenURL: " + url);
		}

		public static void Quit ()
		{
			Console.WriteLine ("Application.Quit");
			Player.quit = true;
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public static class Resources
	{
		/// <summary>Nothing to unload: the stand-in keeps no assets.</summary>
		public static void UnloadUnusedAssets ()
		{
		}
	}

	public static class PlayerPrefs
	{
		static readonly string file = Path.Combine (AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs {
			get {
				return prefs ??= File.Exists (file) ? File.ReadLines (file).Select (l => l.Split ('=')).ToDictionary (p => p [0], p => int.Parse (p [1])) : new Dictionary<string, int> ();
			}
		}

		public static int GetInt (string key, int defaultValue = 0)
		{
			return Prefs.TryGetValue (key, out int value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			Prefs [key] = value;
		}

		public static void Save ()
		{
			File.WriteAllLines (file, Prefs.Select (p => p.Key + "=" + p.Value));
		}

		public static void DeleteAll ()
		{
			Prefs.Clear ();
			Save ();
		}
	}
}
