/*
 * Wraps named settings so they read as plain float, int or string values. The DefaultedPlayerPref
 * types keep their value in PlayerPrefs under the name prefixed with "GameSettings_" and fall back
 * to their default when that key is absent. The serializable Default types start from their
 * default and let GameSettings' definition data overwrite it by name on each conversion. Implicit
 * operators make both kinds usable wherever the primitive or a string is expected.
 */
using System;
using UnityEngine;


public class DefaultedPlayerPrefFloat {
	public string name;
	public float defaultValue;
	
	public DefaultedPlayerPrefFloat(string name, float defaultValue){
		this.name = name;
		this.defaultValue = defaultValue;
	}
	
	public float current {
		get{ 
			return PlayerPrefs.GetFloat("GameSettings_"+name, defaultValue);
		}
		set {
			PlayerPrefs.SetFloat("GameSettings_"+name, value);
		}
	}
	
	public static implicit operator float(DefaultedPlayerPrefFloat d){
		return d.current;
	}
	
	public static implicit operator String(DefaultedPlayerPrefFloat d){
		return ""+d.current;
	}
	
}

[Serializable]
public class DefaultFloat{
	public string name;
	public float defaultedValue;
	
	public DefaultFloat(){}
	
	public override string ToString ()
	{
		// Returning this goes through the implicit String operator below, which formats the
		// looked-up float.
		return this;
	}
	
	public static implicit operator float(DefaultFloat d){
		float tmp = d.defaultedValue;
		// tmp starts as the default, so the default is what comes back unless Get writes a value
		// for d.name.
		GameSettings.instance.definition.data.Get(d.name,ref tmp);
		return tmp;
	}
	
	public static implicit operator String(DefaultFloat d){
		return ""+((float)d);
	}
}



public class DefaultedPlayerPrefInt {
	public string name;
	public int defaultValue;
	
	public DefaultedPlayerPrefInt(string name, int defaultValue){
		this.name = name;
		this.defaultValue = defaultValue;
	}
	
	
	public int current {
		get{ 
			return PlayerPrefs.GetInt("GameSettings_"+name, defaultValue);
		}
		set {
			PlayerPrefs.SetInt("GameSettings_"+name, value);
		}
	}
	
	/// <summary>
	/// Writes through to PlayerPrefs and returns the same instance, so pref += 2 on a stored 3
	/// leaves 5 saved under the key.
	/// </summary>
	public static DefaultedPlayerPrefInt operator + (DefaultedPlayerPrefInt c1, int c2) {
		c1.current += c2;
		return c1;
	}
	
	public static DefaultedPlayerPrefInt operator - (DefaultedPlayerPrefInt c1, int c2) {
		c1.current -= c2;
		return c1;
	}
	
	public static implicit operator int(DefaultedPlayerPrefInt d){
		return d.current;
	}
	
	public static implicit operator String(DefaultedPlayerPrefInt d){
		return ""+d.current;
	}
	
}

[Serializable]
public class DefaultInt{
	public string name;
	public int defaultedValue;
	
	public DefaultInt(){}
	
	public override string ToString ()
	{
		return this;
	}
	
	public static implicit operator int(DefaultInt d){
		int tmp = d.defaultedValue;
		// An empty name skips the settings lookup and yields the default.
		if(d.name.Length == 0)
			return tmp;
		GameSettings.instance.definition.data.Get(d.name,ref tmp);
		return tmp;
	}
	
	public static implicit operator String(DefaultInt d){
		return ""+((int)d);
	}
}




public class DefaultedPlayerPrefString {
	public string name;
	public string defaultValue;
	
	public DefaultedPlayerPrefString(string name, string defaultValue){
		this.name = name;
		this.defaultValue = defaultValue;
	}
	
	public string current {
		get{ 
			return PlayerPrefs.GetString("GameSettings_"+name, defaultValue);
		}
		set {
			PlayerPrefs.SetString("GameSettings_"+name, value);
		}
	}

	public static implicit operator String(DefaultedPlayerPrefString d){
		return d.current;
	}
}

[Serializable]
public class DefaultString{
	public string name;
	public string defaultedValue;
	
	public DefaultString(){}
	
	public static implicit operator String(DefaultString d){
		string tmp = d.defaultedValue;
		GameSettings.instance.definition.data.Get(d.name,ref tmp);
		return tmp;
	}
}
