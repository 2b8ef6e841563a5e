/*
 * Keeps per-character settings as a JSON dictionary in a .chr file under the persistent data
 * folder, with one shared current instance that Current, Load and Create replace. Each getter,
 * setter and key check first adds a suffix for the current world mode, so Creative and Hardcore
 * values stay apart from Story ones. A getter that misses the dictionary moves a matching
 * PlayerPrefs entry into it, deletes that entry from PlayerPrefs and saves the file. Setters and
 * DeleteKey leave the file untouched until Save is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using Blocksters.Terrain.chunk;
using BlockStory.MiniJSON;

public sealed class CharPrefs
{
	/// <summary>
	/// Replaced by the file's parsed contents in the constructor when the character's file exists.
	/// </summary>
	private Dictionary<string, object> values = new Dictionary<string, object> (StringComparer.Ordinal);
	string charName;

	CharPrefs(string charName) {
		this.charName = charName;
		string path = GetCharPath ( charName );
		Debug.Log ("Loading profile "+path);
		if (File.Exists (path)) {
			string text = File.ReadAllText( path );
			values = (Dictionary<string, object>)Json.Deserialize (text);
		}
	}

	/// <summary>
	/// Built lazily as the Default character by Current, unless Load or Create has already set it.
	/// </summary>
	static CharPrefs prefs=null;
	public static CharPrefs Current() {
		if (prefs == null) {
			prefs = new CharPrefs("Default");
		}
		return prefs;
	}

	public static void Load(string charName) {
		prefs = new CharPrefs (charName);
	}

	/// <summary>
	/// Throws a localized error if the file exists; otherwise the new instance starts empty,
	/// becomes current and is written at once.
	/// </summary>
	public static void Create(string charName) {
		string path = GetCharPath ( charName );
		if (File.Exists (path)) {
			throw new Exception( string.Format( Language.Get("CharacterExist"),charName));
		}
		prefs = new CharPrefs (charName);
		prefs.Save ();
	}

	/// <summary>
	/// Only the file is removed; a current instance for this character keeps its values and would
	/// rewrite the file on Save.
	/// </summary>
	public static void DeleteCharacter( string charName ) { 
		File.Delete( GetCharPath ( charName ) );
	}

	public static IEnumerable<string> GetCharacters() {
		string path = Path.Combine (Application.persistentDataPath, "characters");
		if (!Directory.Exists (path)) {
			return new List<string>();
		}
		// Every file in the folder is listed, whatever its extension, with the extension stripped.
		string[] fileList = Directory.GetFiles (path);
		return fileList.Select( (c) => Path.GetFileNameWithoutExtension( c ) );
	}

	static string GetCharPath ( string charName ) {
		string path = Path.Combine (Application.persistentDataPath, "characters");
		return Path.Combine (path, charName + ".chr");
	}

	public void Save() {
		string path = GetCharPath (charName);
		string folder = Path.GetDirectoryName (path);
		Directory.CreateDirectory (folder);
		File.WriteAllText (path, Json.Serialize (values));
	}

	/// <summary>
	/// In Creative, "gold" becomes "gold_creative"; Story mode uses the bare key.
	/// </summary>
	string KeyMode (string key) {
		switch (TerrainLoader.Mode) {
		case WorldMode.Story:	return key;
		case WorldMode.Creative: return key + "_creative";
		case WorldMode.Hardcore: return key + "_hardcore";
		default: return key;
		}
	}

	public void SetInt(string key,int value) {
		key = KeyMode (key);
		values [key] = value;
	}

	public int GetInt(string key,int defaultValue) {
		key = KeyMode (key);
		object value;
		if (values.TryGetValue (key, out value)) {
			// Numbers parsed from the file arrive as long and are narrowed here; values set during
			// this session are still boxed int.
			if (value.GetType () == typeof(long)) {
				long longVal = (long)value;
				return (int)longVal;
			}
			return (int)value;
		} else {
			// A value still in PlayerPrefs under the suffixed key is moved into the file once and
			// then removed from PlayerPrefs.
			if (PlayerPrefs.HasKey (key)) {
				int playerPrefsVal = PlayerPrefs.GetInt (key);
				values [key] = playerPrefsVal;
				PlayerPrefs.DeleteKey( key );
				Save();
				return playerPrefsVal;
			}
			return defaultValue;
		}
	}
	public int GetInt(string key) { return GetInt (key, 0); }
	public void SetFloat(string key,float value) {
		key = KeyMode (key);
		values [key] = value;
	}
	
	public float GetFloat(string key,float defaultValue) {
		key = KeyMode (key);
		object value;
		if (values.TryGetValue (key, out value)) {
			if (value == null) {
				Debug.Log ("null for key "+key);
			}
			// Floats read back from the file arrive as double, or as long when they are whole.
			if (value.GetType () == typeof(double)) {
				double doubleValue = (double)value;
				return (float)doubleValue;
			}
			if (value.GetType () == typeof(long)) {
				long longValue = (long)value;
				return (float)longValue;
			}
			// A float set during this session is still a boxed float.
			return (float)value;
		} else {
			if (PlayerPrefs.HasKey (key)) {
				float playerPrefsVal = PlayerPrefs.GetFloat (key);
				values [key] = playerPrefsVal;
				PlayerPrefs.DeleteKey( key );
				Save();
				return playerPrefsVal;
			}
			return defaultValue;
		}
	}
	public float GetFloat(string key) { return GetFloat (key, 0); }
	public void SetString(string key,string value) {
		key = KeyMode (key);
		values [key] = value;
	}
	
	public string GetString(string key,string defaultValue) {
		key = KeyMode (key);
		object value;
		if (values.TryGetValue (key, out value)) {
			return (string)value;
		} else {
			if (PlayerPrefs.HasKey (key)) {
				string playerPrefsVal = PlayerPrefs.GetString (key);
				values [key] = playerPrefsVal;
				PlayerPrefs.DeleteKey( key );
				Save();
				return playerPrefsVal;
			}
			return defaultValue;
		}
	}

	public string GetString(string key) { return GetString (key, string.Empty); }

	public bool HasKey(string key) {
		key = KeyMode (key);
		// Also true for PlayerPrefs keys that have not yet been moved into the file.
		return values.ContainsKey (key) || PlayerPrefs.HasKey (key);
	}

	public void DeleteKey(string key) {
		key = KeyMode (key);
		values.Remove (key);
		PlayerPrefs.DeleteKey (key);
	}

	/// <summary>
	/// Example: in Creative, gold_creative is removed and gold is kept; in Story, gold is removed
	/// and gold_hardcore is kept.
	/// </summary>
	public void Reset () {
		// Enumerates a copy, since removing from values while enumerating it would throw.
		Dictionary<string, object> remember = new Dictionary<string, object> (values);
		WorldMode mode = TerrainLoader.Mode;
		// Only the current mode's keys are cleared; in Story that means every key without a mode
		// suffix.
		foreach (var pair in remember) {
			if( mode == WorldMode.Creative && pair.Key.EndsWith( "_creative" ) ) {
				values.Remove (pair.Key);
			}
			if( mode == WorldMode.Hardcore && pair.Key.EndsWith( "_hardcore" ) ) {
				values.Remove (pair.Key);
			}
			if( mode == WorldMode.Story && !pair.Key.EndsWith( "_hardcore" ) && !pair.Key.EndsWith( "_creative" ) ) {
				values.Remove (pair.Key);
			}
		}
		Save ();
	}
}
