// Stands in for the Unity engine: its values, time, randomness, settings and saved preferences.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    /// <summary>A rotation, kept as the Euler angles it was made from; one made from components turns nothing.</summary>
    public struct Quaternion
    {
        internal Vector3 eulerAngles;
        public Quaternion(float x, float y, float z, float w) { eulerAngles = default; }
        public static Quaternion identity => default;
        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
        public static Quaternion Euler(float x, float y, float z) => Euler(new Vector3(x, y, z));
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0);
        public static Color white => new Color(1, 1, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public static class Mathf
    {
        internal static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0, 1);
        public static float Round(float f) => (float)Math.Round(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        /// <summary>min to max, max excluded.</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>min to max, both ends included.</summary>
        public static float Range(float min, float max) => min + (max - min) * rng.Next(0, 1000001) / 1000000f;
    }

    public static class Time
    {
        /// <summary>
        /// Unlike Unity, where deltaTime and unscaledDeltaTime are read-only and set by the engine
        /// each frame, these are plain fields that keep whatever value was last assigned.
        /// </summary>
        public static float deltaTime, unscaledDeltaTime, timeScale = 1;
        public static int captureFramerate;
    }

    public static class Application
    {
        public static int targetFrameRate;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    /// <summary>Saved in PlayerPrefs.txt, in the folder that the program runs from, one key and value a line.</summary>
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.txt");
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs => prefs ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key) => Prefs.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : 0;
        public static float GetFloat(string key) => Prefs.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static void DeleteAll() { Prefs.Clear(); Save(); }

        /// <summary>
        /// Each change rewrites the whole file at once, while Unity keeps changed preferences in
        /// memory until PlayerPrefs.Save is called or the application quits.
        /// </summary>
        static void Set(string key, string value) { Prefs[key] = value; Save(); }
        static void Save() => File.WriteAllLines(file, Prefs.Select(p => p.Key + "\t" + p.Value));
    }
}
