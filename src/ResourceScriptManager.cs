using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One instance per script type, made on first use from the resource named after the type; null
/// when there is no such resource.
/// </summary>
public static class ResourceScriptManager {
	private static Dictionary<Type, Component> instances = new Dictionary<Type, Component>();

	public static T GetInstance<T>(bool dontDestroyOnLoad) where T : Component {
		Component instance;
		if (instances.TryGetValue(typeof(T), out instance) && instance) {
			return instance as T;
		}
		GameObject prefab = Resources.Load(typeof(T).Name) as GameObject;
		if (prefab == null) {
			return null;
		}
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		go.name = typeof(T).Name;
		if (dontDestroyOnLoad) {
			UnityEngine.Object.DontDestroyOnLoad(go);
		}
		T script = go.GetComponent<T>();
		instances[typeof(T)] = script;
		return script;
	}
}
