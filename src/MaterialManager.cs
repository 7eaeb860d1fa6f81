/*
 * Defines an ordered quality level and a component that holds material settings for each quality
 * tier. CustomQualityLevel compares by its private rating, so LOW < MED < HIGH < VERY_HIGH (5, 10,
 * 15, 20). MaterialManager.Init gets the shared instance and fills each tier's missing shader and
 * texture from its material. Sort is an editor action that orders only the high tier by material
 * name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public struct CustomQualityLevel{
	private int rating;
	
	private CustomQualityLevel(int rating){
		this.rating = rating;
	}
	
	public static CustomQualityLevel LOW = new CustomQualityLevel(5);
	public static CustomQualityLevel MED = new CustomQualityLevel(10);
	public static CustomQualityLevel HIGH = new CustomQualityLevel(15);
	public static CustomQualityLevel VERY_HIGH = new CustomQualityLevel(20);
	
	public override bool Equals (object obj)
	{
		return base.Equals (obj);
	}
	
	public override int GetHashCode ()
	{
		return base.GetHashCode ();
	}
	
	/// <summary>
	/// Equality and ordering look only at rating, so two levels built from the same value compare
	/// equal.
	/// </summary>
	public static bool operator ==(CustomQualityLevel a, CustomQualityLevel b){
		return a.rating == b.rating;
	}
	
	public static bool operator !=(CustomQualityLevel a, CustomQualityLevel b){
		return a.rating != b.rating;
	}
	
	public static bool operator >(CustomQualityLevel a, CustomQualityLevel b){
		return a.rating > b.rating;
	}
	
	public static bool operator >=(CustomQualityLevel a, CustomQualityLevel b){
		return a.rating >= b.rating;
	}
	
	public static bool operator <(CustomQualityLevel a, CustomQualityLevel b){
		return a.rating < b.rating;
	}
	
	public static bool operator <=(CustomQualityLevel a, CustomQualityLevel b){
		return a.rating <= b.rating;
	}
}

public class MaterialManager : MonoBehaviour {
	
	private static MaterialManager instance {
		get {
			return ResourceScriptManager.GetInstance<MaterialManager>(false);
		}
	}
	
	
	
	[Serializable]
	public class MaterialSetting {
		public Material material;
		public Shader shader;
		public Texture texture;
	}
	
	public MaterialSetting[] lowSettings;
	public MaterialSetting[] medSettings;
	public MaterialSetting[] highSettings;
	public MaterialSetting[] vhighSettings;
	
	
	public List<string> low;
	public List<string> med;
	public List<string> high;
	public List<string> vhigh;
	
	public enum Quality { Low, Medium, High, VeryHigh };
	
	public static void Init(){
		instance.UpdateCurrentSettings();
	}
	
	void UpdateCurrentSettings(){
		UpdateSettings();
	}
	
	[ContextMenu("Update Settings")]
	void UpdateSettings(){
		LoadDefaults(lowSettings);
		LoadDefaults(medSettings);
		LoadDefaults(highSettings);
		LoadDefaults(vhighSettings);
	}
	
	[ContextMenu("Sort")]
	void Sort(){
		Array.Sort(highSettings,(x,y)=>string.Compare(x.material.name,y.material.name));
	}
	
	/// <summary>
	/// Unity treats an unassigned or destroyed Object reference as false, so only empty slots take
	/// the material's shader or main texture, and overrides that are already assigned are kept.
	/// </summary>
	private void LoadDefaults(MaterialSetting[] settings){
		foreach(MaterialSetting setting in settings){
			setting.shader = setting.shader ? setting.shader : setting.material.shader;
			setting.texture = setting.texture ? setting.texture : setting.material.mainTexture;
		}
	}
}
