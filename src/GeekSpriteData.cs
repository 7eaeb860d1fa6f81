/*
 * Geometry and identity for one sprite: its quad data, a name and texture GUID (either can be used
 * for lookup), and the texture's pixel size.
 */
using UnityEngine;
using System;

[Serializable]
public class GeekSpriteData {
    public QuadData data;
    
    public string name;
    public string textureGUID;

    public int textureWidth;
    public int textureHeight;

    public GeekSpriteData(QuadData data, string name, string textureGUID, int textureWidth, int textureHeight) {
        this.data = data;
        this.name = name;
        this.textureGUID = textureGUID;
        this.textureWidth = textureWidth;
        this.textureHeight = textureHeight;
    }
}
