/*
 * A group of sprites and animations that share one atlas and default material, stored in the
 * sprite index and looked up by GUID or name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class GeekSpriteCollection {
    public string niceName;
    public string managerGUID;
    public Material defaultMaterial;
    public Texture2D atlas;
    public List<GeekSpriteData> sprites = new List<GeekSpriteData>();
    public List<GeekSpriteAnimation> animations = new List<GeekSpriteAnimation>();

    /// <summary>
    /// Linear search where either the texture GUID or the name can match. The first match is
    /// returned, or null if none matches.
    /// </summary>
    public GeekSpriteData GetSprite(string id) {
        foreach (GeekSpriteData data in sprites) {
            if (data.textureGUID == id || data.name == id) {
                return data;
            }
        }
        return null;
    }
}
