// Replaces the small JSON class the game used for its cut-scene, skill cut-scene, settings and
// guild-log texts: an org.json-style reader over LitJson's JsonData. An absent key reads as null
// (objects, arrays, strings), 0 (numbers) or false.
using LitJson;

public class JSONObject
{
	JsonData data;

	public JSONObject(string json)
	{
		data = JsonMapper.ToObject(json);
	}

	JSONObject(JsonData data)
	{
		this.data = data;
	}

	JsonData Field(string key)
	{
		if (data == null || data.GetJsonType() != JsonType.Object || !data.ContainsKey(key))
		{
			return null;
		}
		return data[key];
	}

	public string GetString(string key)
	{
		JsonData value = Field(key);
		return value == null ? null : value.ToString();
	}

	public double GetDouble(string key)
	{
		JsonData value = Field(key);
		if (value == null)
		{
			return 0;
		}
		switch (value.GetJsonType())
		{
			case JsonType.Int: return (int) value;
			case JsonType.Long: return (long) value;
			case JsonType.Double: return (double) value;
			default: return 0;
		}
	}

	public int GetInt(string key)
	{
		return (int) GetDouble(key);
	}

	public bool GetBoolean(string key)
	{
		JsonData value = Field(key);
		return value != null && value.GetJsonType() == JsonType.Boolean && (bool) value;
	}

	public JSONObject GetJSONObject(string key)
	{
		JsonData value = Field(key);
		return value == null || value.GetJsonType() != JsonType.Object ? null : new JSONObject(value);
	}

	public JSONObject[] GetJSONArray(string key)
	{
		JsonData value = Field(key);
		if (value == null || value.GetJsonType() != JsonType.Array)
		{
			return null;
		}
		JSONObject[] items = new JSONObject[value.Count];
		for (int i = 0; i < items.Length; i++)
		{
			items[i] = new JSONObject(value[i]);
		}
		return items;
	}

	public string[] GetStringArray(string key)
	{
		JsonData value = Field(key);
		if (value == null || value.GetJsonType() != JsonType.Array)
		{
			return null;
		}
		string[] items = new string[value.Count];
		for (int i = 0; i < items.Length; i++)
		{
			items[i] = value[i] == null ? null : value[i].ToString();
		}
		return items;
	}
}
