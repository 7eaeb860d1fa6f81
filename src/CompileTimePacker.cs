/*
 * Builds one texture atlas from prefabs, run from the component's context menu. Each prefab in
 * packItems is instantiated, and every MeshRenderer whose shared material uses targetMaterial's
 * shader is recorded with its main texture. The distinct textures are packed into the atlas, which
 * becomes targetMaterial's main texture. Each recorded renderer is then switched to
 * targetMaterial, and its mesh UVs are squeezed into the rectangle its texture received.
 * buildTextureList joins the two halves by giving each record the index its texture has in
 * PackTextures' result.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompileTimePacker : MonoBehaviour {
	

	public GameObject[] packItems;
	public Texture2D texture;
	public Material targetMaterial;
	public int textureSize = 1024;
	public TextureFormat texureFormat = TextureFormat.ARGB32;
	public bool createInstanceTest = true;
	
	[ContextMenu("Pack")]
	public void Fix(){
		

		texture = new Texture2D(textureSize,textureSize);
		List<TextureDetails> textureList = new List<TextureDetails>();

		for (int i =  0; i < packItems.Length; i++) {

			GameObject tmp = Instantiate(packItems[i]) as GameObject;
			MeshRenderer[] rens = tmp.GetComponentsInChildren<MeshRenderer>();
			Debug.LogWarning(tmp.name+" has "+rens.Length+" Renderers");
			
			foreach(MeshRenderer ren in rens){
				Debug.LogWarning("Checking shader for "+ren.sharedMaterial.shader);
				if(ren.sharedMaterial.shader == targetMaterial.shader) {	
					textureList.Add(new TextureDetails(ren.sharedMaterial.mainTexture as Texture2D,ren,ren.gameObject));
				}
			}
		}
		
		Texture2D[] textures = buildTextureList(textureList);
		// Padding is 3 pixels and the atlas is capped at textureSize; rs[k] is the normalized
		// rectangle for textures[k].
		Rect[] rs = texture.PackTextures(textures, 3, textureSize);
		
		targetMaterial.mainTexture = texture;
		texture.Compress(true);

		foreach(TextureDetails dets in textureList){
			Debug.LogWarning("Created atlas for "+dets.gameObject.name);
			dets.renderer.material = targetMaterial;
			Rect r = rs[dets.altasIndex];
			MeshFilter filter = dets.renderer.GetComponent<MeshFilter>();
			Vector2[] uvs = filter.mesh.uv;
			
			for(int j=0;j<uvs.Length;j++){
				float x = r.x;
				float y = r.y;
				float width = r.width;
				float height = r.height;
				
				// Maps a 0..1 UV into the rectangle: with r = (0.5, 0, 0.5, 0.25), uv (1, 1)
				// becomes (1.0, 0.25) and uv (0, 0) becomes (0.5, 0).
				float newx = x+uvs[j].x*width;
				float newy = y+uvs[j].y*height;
				
				uvs[j] = new Vector2(newx,newy);
			}
			filter.mesh.uv = uvs;
		}
	}

	/// <summary>
	/// Removes duplicates by reference so a texture shared by several renderers is packed once,
	/// then writes each record's atlas index; for records using A, B, A the result is [A, B] and
	/// the indices are 0, 1, 0.
	/// </summary>
	private Texture2D[] buildTextureList(List<TextureDetails> textureList){
		List<Texture2D> textures = new List<Texture2D>();

		for(int i=0;i<textureList.Count;i++){
			if(!textures.Contains(textureList[i].texture))
				textures.Add(textureList[i].texture);
		}

		Texture2D[] usedTextures = new Texture2D[textures.Count];

		for(int i=0;i<usedTextures.Length;i++){
			usedTextures[i] = textures[i];

			for(int j=0;j<textureList.Count;j++)
				if(textureList[j].texture == usedTextures[i])
					textureList[j].altasIndex = i;
		}

		return usedTextures;
	}
	

	private class TextureDetails {
		public Texture2D texture;
		public MeshRenderer renderer;
		public GameObject gameObject;
		public int altasIndex;
		
		public TextureDetails(Texture2D tex,MeshRenderer ren, GameObject game){
			texture = tex;
			renderer = ren;
			gameObject = game;
		}
	}
}
