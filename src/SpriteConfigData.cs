/*
 * Per-sprite layout settings read by GeekSprite.RegenerateMesh and UpdateColors. They cover tiling
 * and padding, scales, UV mirroring and contraction in texels, alignment and four corner colors,
 * and the vertex and index counts derive from the tile counts.
 */
using UnityEngine;
using System;

[Serializable]
public class SpriteConfigData {
    /// <summary>
    /// BOTTOM_LEFT leaves the vertices as built, and every other value shifts them by the mesh's
    /// width and/or height.
    /// </summary>
    public enum Align {
        BOTTOM_RIGHT,
        BOTTOM_CENTER,
        BOTTOM_LEFT,
        TOP_RIGHT,
        TOP_LEFT,
        TOP_CENTER,
        LEFT_CENTER,
        RIGHT_CENTER,
        CENTER
    }

    public enum ColorType {
        SOLID,
        GRADIENT_VERTICAL,
        GRADIENT_HORIZONTAL,
        GRADIENT_ADVANCED
    }

    /// <summary>
    /// The swap flags mirror every quad, while the tile flags alternate mirroring between
    /// neighbouring quads.
    /// </summary>
    public bool swapUVX = false;
    public bool swapUVY = false;
    public bool tileUVX = false;
    public bool tileUVY = false;
    public float paddingX = 0.0f;
    public float paddingY = 0.0f;
    /// <summary>
    /// This multiplies both scaleX and scaleY when sizing each tile and its step.
    /// </summary>
    public float scale = 1.0f;
    public float scaleX = 1.0f;
    public float scaleY = 1.0f;
    public int tilesX = 1;
    public int tilesY = 1;
    /// <summary>
    /// Applied per vertex as colors[i % 4], so at least four entries are needed.
    /// </summary>
    public Color[] colors = new Color[] {Color.white, Color.white, Color.white, Color.white};
    public ColorType colorType = ColorType.SOLID;
    public bool pixelPerfectTexture = false;
    public Align alignType = Align.CENTER;

    /// <summary>
    /// These are measured in texels of the material's main texture and pull each quad's UVs inward.
    /// </summary>
    public float contractUVLeft = 0.0f;
    public float contractUVRight = 0.0f;
    public float contractUVTop = 0.0f;
    public float contractUVBottom = 0.0f;

    /// <summary>
    /// For example, 3×2 tiles gives 24 vertices and 36 triangle indices.
    /// </summary>
    public int totalVerts { get { return 4 * (tilesX * tilesY); } }
    public int totalTri { get { return 6 * (tilesX * tilesY); } }
}
