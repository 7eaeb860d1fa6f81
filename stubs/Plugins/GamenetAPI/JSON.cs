// Stand-in for the JSON helpers that travel with the online service's client (global namespace):
// a small reader over System.Text.Json, and the entity/encodable interfaces the game's data classes use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

public interface IJSONEntity {
	void PopulateFromJSON(JSONWrapper json);
}

public interface IJSONEncodable {
	string ConvertToJSON();
}

/// <summary>An action sent by the server (an advert's click, ...): a type and its payload.</summary>
public class RemoteAction : IJSONEntity {
	public string type;
	public string payload;

	public void PopulateFromJSON(JSONWrapper json) {
		json.Get("type", ref type);
		json.Get("payload", ref payload);
	}
}

/// <summary>
/// Reads the keys of a JSON object. Each Get leaves the value alone and returns false when the key is
/// missing or cannot be read as that type. A number written as a quoted string reads as a number, and a
/// number (or true/false) reads into a string.
/// </summary>
public class JSONWrapper {
	private readonly JsonElement root;

	public JSONWrapper(string json) {
		using (JsonDocument doc = JsonDocument.Parse(json)) {
			root = doc.RootElement.Clone();
		}
	}

	internal JSONWrapper(JsonElement element) {
		root = element;
	}

	private bool Find(string key, out JsonElement value) {
		value = default(JsonElement);
		return root.ValueKind == JsonValueKind.Object && root.TryGetProperty(key, out value);
	}

	private string Text(string key) {
		JsonElement v;
		if (!Find(key, out v)) return null;
		switch (v.ValueKind) {
			case JsonValueKind.String: return v.GetString();
			case JsonValueKind.Number:
			case JsonValueKind.True:
			case JsonValueKind.False: return v.GetRawText();
			default: return null;
		}
	}

	private bool Number(string key, out double value) {
		return double.TryParse(Text(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	public bool Get(string key, ref int value) {
		double d;
		if (!Number(key, out d)) return false;
		value = (int)d;
		return true;
	}

	public bool Get(string key, ref float value) {
		double d;
		if (!Number(key, out d)) return false;
		value = (float)d;
		return true;
	}

	public bool Get(string key, ref string value) {
		string s = Text(key);
		if (s == null) return false;
		value = s;
		return true;
	}

	public bool Get(string key, ref bool value) {
		bool b;
		double d;
		if (bool.TryParse(Text(key), out b)) value = b;
		else if (Number(key, out d)) value = d != 0;
		else return false;
		return true;
	}

	/// <summary>A JSON array of objects, each read into a new T.</summary>
	public bool Get<T>(string key, ref List<T> list) where T : IJSONEntity, new() {
		JsonElement v;
		if (!Find(key, out v) || v.ValueKind != JsonValueKind.Array) return false;
		list = new List<T>();
		foreach (JsonElement item in v.EnumerateArray()) {
			T entity = new T();
			entity.PopulateFromJSON(new JSONWrapper(item));
			list.Add(entity);
		}
		return true;
	}

	internal bool Get(string key, ref JSONWrapper child) {
		JsonElement v;
		if (!Find(key, out v) || v.ValueKind != JsonValueKind.Object) return false;
		child = new JSONWrapper(v);
		return true;
	}

	public bool GetBool(string key, bool defaultValue) {
		bool value = defaultValue;
		Get(key, ref value);
		return value;
	}

	/// <summary>The enum member named by the key (case ignored), else the default.</summary>
	public T GetEnum<T>(string key, T defaultValue) where T : struct, Enum {
		T value;
		string s = Text(key);
		return s != null && Enum.TryParse(s, true, out value) ? value : defaultValue;
	}
}
