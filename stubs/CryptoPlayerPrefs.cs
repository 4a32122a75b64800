// Replacement for the CryptoPlayerPrefs plug-in (CryptoPlayerPrefs and CryptoPlayerPrefsX): the saved
// values, kept by key in memory for the run.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class CryptoPlayerPrefs {
	internal static Dictionary<string, object> saved = new Dictionary<string, object>();

	public static int GetInt(string key, int defaultValue) { return saved.ContainsKey(key) ? (int)saved[key] : defaultValue; }

	public static void SetInt(string key, int value) { saved[key] = value; }
}

public static class CryptoPlayerPrefsX {
	public static int[] GetIntArray(string key, int defaultValue, int defaultSize) {
		return CryptoPlayerPrefs.saved.ContainsKey(key) ? ((int[])CryptoPlayerPrefs.saved[key]).ToArray() : Enumerable.Repeat(defaultValue, defaultSize).ToArray();
	}

	public static void SetIntArray(string key, int[] value) { CryptoPlayerPrefs.saved[key] = value.ToArray(); }

	public static Color GetColor(string key) { return CryptoPlayerPrefs.saved.ContainsKey(key) ? (Color)CryptoPlayerPrefs.saved[key] : new Color(0f, 0f, 0f, 1f); }

	public static void SetColor(string key, Color value) { CryptoPlayerPrefs.saved[key] = value; }
}
