/*
 * Holds a set of textures assigned on a GameObject and has no behavior of its own.
 */
using UnityEngine;
public class TextureAtlasElement : MonoBehaviour {
	public Texture2D[] textures;
}
