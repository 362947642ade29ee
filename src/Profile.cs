/*
 * Keeps the player's persistent state as a lazily loaded singleton stored as profile.json in the
 * persistent data path. That state is dialogue variables converted from Yarn values, plus unlock
 * and new flags on item lists. Get loads the file, or builds a fresh profile from a copy of Data's
 * lists. Each mutating method then writes the whole profile back through Save. Variables sit in
 * both a serializable list and a lookup dictionary. JsonUtility writes only the list, so
 * OnAfterDeserialize rebuilds the dictionary, and SetValue keeps both in step.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Yarn;

[Serializable]
public class Profile : ISerializationCallbackReceiver {
	[Serializable]
	public class Value {
		public enum Type {
			Number,
			String,
			Bool,
			Null
		}

		public Type type;
		public string key;

		public float num;
		public string str;
		public bool b;

		/// <summary>
		/// Any Yarn type other than Number, String or Bool becomes Null, with every payload field
		/// left at its default.
		/// </summary>
		public Value(Yarn.Value value) {
			switch (value.type) {
				case Yarn.Value.Type.Number:
					type = Type.Number;
					num = value.AsNumber;
					break;
				case Yarn.Value.Type.String:
					type = Type.String;
					str = value.AsString;
					break;
				case Yarn.Value.Type.Bool:
					type = Type.Bool;
					b = value.AsBool;
					break;
				default:
					type = Type.Null;
					break;
			}
		}

		public Value(string key, Yarn.Value value) : this(value) {
			this.key = key;
		}

		/// <summary>
		/// Copies type and payload but not key, so the target keeps its own key; SetValue relies on
		/// this to update a list entry in place.
		/// </summary>
		public void Copy(Value val) {
			type = val.type;
			num = val.num;
			str = val.str;
			b = val.b;
		}

		/// <summary>
		/// A Null entry yields a default-constructed Yarn value marked Null.
		/// </summary>
		public Yarn.Value ToYarn() {
			Yarn.Value v;
			switch (type) {
				case Type.Number:
					v = new Yarn.Value(num);
					v.type = Yarn.Value.Type.Number;
					break;
				case Type.String:
					v = new Yarn.Value(str);
					v.type = Yarn.Value.Type.String;
					break;
				case Type.Bool:
					v = new Yarn.Value(b);
					v.type = Yarn.Value.Type.Bool;
					break;
				default:
					v = new Yarn.Value();
					v.type = Yarn.Value.Type.Null;
					break;
			}
			return v;
		}

		/// <summary>
		/// A label for display; for example, a Number holding 2.5 gives "[Number] 2.5".
		/// </summary>
		public string GetString() {
			switch (type) {
				case Type.Number:
					return "[Number] " + num;
				case Type.String:
					return "[String] " + str;
				case Type.Bool:
					return "[Bool] " + b;
				default:
					return "[Null] Null";
			}
		}
	}

	/// <summary>
	/// Assigned only by Load or Reset; callers reach it through Get.
	/// </summary>
	public static Profile instance;

	public List<Value> values = new List<Value>();
	public Dictionary<string, Value> map = new Dictionary<string, Value>();

	public List<Data.Item> informations = new List<Data.Item>();
	public List<Data.Item> applications = new List<Data.Item>();
	public List<Data.Item> games = new List<Data.Item>();
	public List<Data.Item> badges = new List<Data.Item>();
	public List<int> puzzles = new List<int>();

	public Profile() {
		values = new List<Value>();
		map = new Dictionary<string, Value>();
		informations = new List<Data.Item>();
		applications = new List<Data.Item>();
		games = new List<Data.Item>();
		badges = new List<Data.Item>();
	}

	/*
	Static methods
	*/

	public static Profile Get() {
		if (instance == null)
			Load();
		return instance;
	}

	static void Load() {
		string path = Application.persistentDataPath + "/profile.json";
		if (instance == null) {
			if (File.Exists(path)) {
				StreamReader reader = new StreamReader(path);
				try {
					instance = JsonUtility.FromJson<Profile>(reader.ReadToEnd());
				} finally {
					reader.Close();
				}
				Debug.Log("Profile loaded");
			} else {
				Debug.Log("Empty profile created");
				// A new profile takes a copy of Data's item lists, so unlocks and views change the
				// profile alone.
				instance = new Profile();
				// The JSON round trip produces fresh Item objects rather than shared references;
				// badges and puzzles stay empty.
				Data data = JsonUtility.FromJson<Data>(JsonUtility.ToJson(Data.Get()));
				instance.informations = data.informations;
				instance.applications = data.applications;
				instance.games = data.games;
				Save();
			}
		}
	}

	/// <summary>
	/// Behaves like a missing file, but unconditionally: it discards the current profile and
	/// overwrites the file at once.
	/// </summary>
	public static void Reset() {
		instance = new Profile();
		Data data = JsonUtility.FromJson<Data>(JsonUtility.ToJson(Data.Get()));
		instance.informations = data.informations;
		instance.applications = data.applications;
		instance.games = data.games;
		Save();
	}

	/// <summary>
	/// Does nothing before an instance exists; otherwise it rewrites the entire file on every call.
	/// </summary>
	public static void Save() {
		string path = Application.persistentDataPath + "/profile.json";
		if (instance != null) {
			StreamWriter writer = new StreamWriter(path);
			writer.Write(JsonUtility.ToJson(instance));
			writer.Close();
			Debug.Log("Profile saved");
		}
	}

	/*
	Public methods
	*/

	public bool HasValue(string key) {
		return map.ContainsKey(key);
	}

	/// <summary>
	/// An unknown key logs an error and returns null, so callers should check HasValue first.
	/// </summary>
	public Value GetValue(string key) {
		if (map.ContainsKey(key))
			return map[key];
		Debug.LogError("Profile: unkown key '" + key + "' for value");
		return null;
	}

	/// <summary>
	/// For an existing key the map gets a new object while the list entry is copied into.
	/// Afterwards both hold equal content in different objects.
	/// </summary>
	public void SetValue(string key, Yarn.Value value) {
		if (map.ContainsKey(key)) {
			Value val = new Value(key, value);
			map[key] = val;
			foreach (var v in values) {
				if (v.key == key) {
					v.Copy(val);
					break;
				}
			}
		} else {
			Value val = new Value(key, value);
			values.Add(val);
			map.Add(key, val);
		}
		Save();
	}

	public void SetCommand(string[] command) {
		// Commands of any other length are ignored and nothing is saved. The category in
		// command[1] picks the list: the application constant gives applications, the game
		// constant gives games, and anything else gives informations.
		if (command.Length == 4) {
			// For example "profile|game|add|routegame" unlocks the game routegame.
			if (command[2] == "add") {
				Data.Item item = Data.Get().GetItem(command[1], command[3]);
				List<Data.Item> list = command[1] == Constant.ProfileApplication ? applications : command[1] == Constant.ProfileGame ? games : informations;
				AddItem(list, item);
				Calnoro.SkillArcade.SAO.Get().ShowNotification(command[1], item.name, item.action);
			}

			// Runs for every four-part command, even when the action is not "add".
			Save();
		}
	}

	/// <summary>
	/// Matches by id and flips only locked entries, so unlocking an item twice leaves its isNew
	/// flag alone. An item absent from the list is not appended.
	/// </summary>
	public void AddItem(List<Data.Item> list, Data.Item item) {
		foreach (var i in list) {
			if (i.id == item.id && i.isLocked) {
				i.isNew = true;
				i.isLocked = false;
			}
		}
		Save();
	}

	/// <summary>
	/// Only affects the profile when item is the profile's own entry, not Data's.
	/// </summary>
	public void MarkItem(Data.Item item) {
		item.isNew = false;
		Save();
	}

	/// <summary>
	/// Counts entries flagged new; for example, three items with two new give 2.
	/// </summary>
	public int GetCount(List<Data.Item> list) {
		int count = 0;
		foreach (var i in list)
			count += (i.isNew ? 1 : 0);
		return count;
	}

	public int GetNewItemCount() {
		int count = 0;
		count += GetCount(applications);
		count += GetCount(badges);
		count += GetCount(games);
		count += GetCount(informations);
		return count;
	}

	/*
	Interface
	*/

	public void OnBeforeSerialize() {
	}

	/// <summary>
	/// The dictionary is not serialized, so it is rebuilt from the list here; Dictionary.Add throws
	/// if two saved values share a key.
	/// </summary>
	public void OnAfterDeserialize() {
		foreach (var value in values) {
			map.Add(value.key, value);
		}
	}
}
