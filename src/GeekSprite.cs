/*
 * Builds this object's quad mesh from the referenced sprite's QuadData and a SpriteConfigData,
 * then notifies listeners. RegenerateMesh is the central path: it tiles the quad tilesX by tilesY,
 * contracts and optionally mirrors UVs per quad, shifts vertices for the chosen alignment, writes
 * the corner colors and raises OnSpriteRegenerated. SwapSprite, ClearMesh and Awake all route into
 * it. currentQuadData is read back from the live mesh and cached until the next regeneration, so
 * listeners see the new geometry.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
[RequireComponent(typeof (MeshFilter))]
[RequireComponent(typeof (MeshRenderer))]
public class GeekSprite : MonoBehaviour {
    public const float DEPTH_ALTERATION = 0.0f;

    public GeekSpriteReference sprite;
    
    /// <summary>
    /// Cache behind currentQuadData, cleared in RaiseRegenerationEvent so the next read rebuilds it
    /// from the new mesh.
    /// </summary>
    private QuadData _currentQuadData;
    private MeshFilter _meshFilter;
    private MeshRenderer _meshRenderer;

    public event Action OnSpriteRegenerated;

    public SpriteConfigData config = new SpriteConfigData();

    public bool showEditorDetails = true;

    public QuadData originalQuadData {
        get { return sprite == null ? null : sprite.data; }
    }
    public QuadData currentQuadData {
        // Built lazily from the shared mesh, and stale until RaiseRegenerationEvent clears it.
        get { return _currentQuadData == null ? _currentQuadData = new QuadData(meshFilter.sharedMesh) : _currentQuadData; }
    }

    public MeshFilter meshFilter {
        get { return _meshFilter == null ? _meshFilter = GetComponent<MeshFilter>() : _meshFilter; }
    }
    public MeshRenderer meshRenderer {
        get { return _meshRenderer == null ? _meshRenderer = GetComponent<MeshRenderer>() : _meshRenderer; }
    }

    void Awake() {
        // As preprocessing isn't run in editor mode on prefabs, we need to regenerate sprite:
        if (!Application.isPlaying || !gameObject.isStatic) {
            RegenerateMesh();
        }
    }

    public void ClearMesh() {
        // Dropping the shared mesh first means the editor path in RegenerateMesh creates a fresh
        // Mesh rather than reusing the old one.
        meshFilter.sharedMesh = null;
        RegenerateMesh();
    }

    void OnDestroy() {
        if (Application.isPlaying) {
            // In play mode the mesh came through meshFilter.mesh, which yields an instance owned
            // by this renderer, so it is destroyed along with the component.
            Destroy(meshFilter.mesh);
            meshFilter.mesh = null;
        }
    }

    public void RaiseRegenerationEvent() {
        // The cache is cleared before handlers run, so any handler that reads currentQuadData gets
        // the new geometry.
        _currentQuadData = null;
        if (OnSpriteRegenerated != null) {
            OnSpriteRegenerated();
        }
    }

    public void SwapSprite(GeekSpriteReference newSprite, SpriteConfigData newConfig) {
        // The call does nothing when no sprite is set yet or when the new reference does not
        // resolve to a collection and sprite.
        if (sprite == null || !newSprite.IsValid())
            return;

        config = newConfig;
        sprite = newSprite;
        // The material always follows the new sprite's collection, replacing whatever material was
        // set before.
        meshRenderer.sharedMaterial = sprite.collection.defaultMaterial;
        RegenerateMesh();
    }

    public void SwapSprite(GeekSpriteReference newSprite) {
        // Keeps the current config and only changes which sprite is shown.
        SwapSprite(newSprite, config);
    }

    public void RegenerateMesh() {
        if (sprite == null)
            return;

        // An existing material is kept, and only a missing one is filled from the collection
        // default.
        if (meshRenderer.sharedMaterial == null) {
            meshRenderer.sharedMaterial = sprite.collection.defaultMaterial;
        }

        // Each tile needs 4 vertices and 6 triangle indices; e.g. 2×3 tiles gives 24 vertices and
        // 36 indices.
        Vector3[] newVerts = new Vector3[config.totalVerts];
        Vector2[] newUVs = new Vector2[config.totalVerts];
        int[] newIndicies = new int[config.totalTri];
        Color[] newColors = new Color[config.totalVerts];

        float tileX = 0.0f;
        float tileY = 0.0f;

        // Play mode edits this renderer's own mesh instance, while the editor reuses the shared
        // mesh or creates one if there is none.
        Mesh newMesh = Application.isPlaying ? meshFilter.mesh : (meshFilter.sharedMesh == null ? new Mesh() : meshFilter.sharedMesh);

        int count = 0;
        // Tiles run down each column (y inner) before moving right, and count*4 is where each
        // tile's four vertices start in the arrays.
        for (int x = 0; x < config.tilesX; x++) {
            for (int y = 0; y < config.tilesY; y++) {
                originalQuadData.PushTo(ref newVerts, ref newUVs, ref newIndicies, ref newColors, new Vector3(tileX, -tileY, x%2 == (y%2 == 0 ? 0 : 1) ? 0 : 0), count * 4, config.scaleX * config.scale, config.scaleY * config.scale);
                count++;
                // Rows step downward, since y is negated, by scaled height minus paddingY; e.g.
                // height 1, scale 2, paddingY 0.1 moves each row 1.9 lower.
                tileY += (originalQuadData.meshHeight * (config.scaleY * config.scale)) - config.paddingY;
            }
            tileY = 0.0f;
            // Columns step right by scaled width plus paddingX; e.g. width 1, scale 2, paddingX
            // 0.1 gives 2.1 per column.
            tileX += (originalQuadData.meshWidth * (config.scaleX * config.scale)) + config.paddingX;
        }
    
        // Contraction is expressed in texels, so a material with a main texture is required; e.g.
        // a 512-wide texture makes stepX 1/512.
        var texture = meshRenderer.sharedMaterial.mainTexture;
        float stepX = 1.0f / texture.width;
        float stepY = 1.0f / texture.height;

        // One pass per quad (four UVs). The contraction signs pull each corner inward, treating
        // the UVs as top-left, top-right, bottom-right, bottom-left.
        for (int i = 0; i < newUVs.Length; i += 4) {
            // Contract for pixel perfection
            newUVs[i] += new Vector2(stepX * config.contractUVLeft, stepY * -config.contractUVTop);
            newUVs[i + 1] += new Vector2(stepX * -config.contractUVRight, stepY * -config.contractUVTop);
            newUVs[i + 2] += new Vector2(stepX * -config.contractUVRight, stepY * config.contractUVBottom);
            newUVs[i + 3] += new Vector2(stepX * config.contractUVLeft, stepY * config.contractUVBottom);

            // swapUVX alone mirrors every quad horizontally, and tileUVX alone mirrors only
            // even-numbered quads (i % 8 == 0). With both set, the odd quads are mirrored, so
            // neighbours alternate in either case.
            if (((config.swapUVX && (!config.tileUVX || i % 8 != 0))) || (!config.swapUVX && config.tileUVX && i % 8 == 0)) {
                Vector2 temp = newUVs[i];
                newUVs[i] = newUVs[i + 1];
                newUVs[i + 1] = temp;
                temp = newUVs[i + 3];
                newUVs[i + 3] = newUVs[i + 2];
                newUVs[i + 2] = temp;
            }

            // This is the same rule vertically, swapping the top and bottom UV pairs instead of
            // left and right.
            if (((config.swapUVY && (!config.tileUVY || i % 8 != 0))) || (!config.swapUVY && config.tileUVY && i % 8 == 0)) {
                Vector2 temp = newUVs[i];
                newUVs[i] = newUVs[i + 3];
                newUVs[i + 3] = temp;
                temp = newUVs[i + 1];
                newUVs[i + 1] = newUVs[i + 2];
                newUVs[i + 2] = temp;
            }
        }

        // Clearing first lets the vertex count change without the old triangles referencing
        // missing vertices.
        newMesh.Clear();
        newMesh.vertices = newVerts;
        newMesh.uv = newUVs;
        // The colors written here are default placeholders that UpdateColors overwrites below.
        newMesh.colors = newColors;
        newMesh.triangles = newIndicies;

        // BOTTOM_LEFT keeps the vertices as built. Other modes shift by the full mesh extent read
        // back through QuadData; e.g. CENTER on a 4×2 mesh moves every vertex by (-2, -1).
        if (config.alignType != SpriteConfigData.Align.BOTTOM_LEFT) {
            QuadData data = new QuadData(newMesh);

            for (int i = 0; i < newVerts.Length; i++) {
                if (config.alignType == SpriteConfigData.Align.CENTER) {
                    newVerts[i] = new Vector3(newVerts[i].x - (data.meshWidth / 2.0f), newVerts[i].y - (data.meshHeight / 2.0f), newVerts[i].z);
                } else if (config.alignType == SpriteConfigData.Align.BOTTOM_CENTER) {
                    newVerts[i] = new Vector3(newVerts[i].x - (data.meshWidth / 2.0f), newVerts[i].y, newVerts[i].z);
                } else if (config.alignType == SpriteConfigData.Align.BOTTOM_RIGHT) {
                    newVerts[i] = new Vector3(newVerts[i].x - (data.meshWidth), newVerts[i].y, newVerts[i].z);
                } else if (config.alignType == SpriteConfigData.Align.LEFT_CENTER) {
                    newVerts[i] = new Vector3(newVerts[i].x, newVerts[i].y - (data.meshHeight / 2.0f), newVerts[i].z);
                } else if (config.alignType == SpriteConfigData.Align.RIGHT_CENTER) {
                    newVerts[i] = new Vector3(newVerts[i].x - (data.meshWidth), newVerts[i].y - (data.meshHeight / 2.0f), newVerts[i].z);
                } else if (config.alignType == SpriteConfigData.Align.TOP_CENTER) {
                    newVerts[i] = new Vector3(newVerts[i].x - (data.meshWidth / 2.0f), newVerts[i].y - (data.meshHeight), newVerts[i].z);
                } else if (config.alignType == SpriteConfigData.Align.TOP_LEFT) {
                    newVerts[i] = new Vector3(newVerts[i].x, newVerts[i].y - (data.meshHeight), newVerts[i].z);
                } else if (config.alignType == SpriteConfigData.Align.TOP_RIGHT) {
                    newVerts[i] = new Vector3(newVerts[i].x - (data.meshWidth), newVerts[i].y - (data.meshHeight), newVerts[i].z);
                }
            }

            // Mesh.vertices copies the array, so the shifted vertices must be assigned again.
            newMesh.vertices = newVerts;
        }

        newMesh.Optimize();
        newMesh.RecalculateNormals();
        newMesh.RecalculateBounds();
        meshFilter.mesh = newMesh;
        // Colors are written after the mesh is assigned, because UpdateColors reads
        // meshFilter.sharedMesh.
        UpdateColors();
        RaiseRegenerationEvent();
    }

    /// <summary>
    /// Each vertex gets config.colors[i % 4], so every quad repeats the same four corner colors.
    /// This requires at least four colors and does nothing when there is no shared mesh.
    /// </summary>
    public void UpdateColors() {
        Mesh mesh = meshFilter.sharedMesh;
        if (mesh == null) {
            return;
        }

        Color[] newColors = new Color[config.totalVerts];

        for (int i = 0; i < newColors.Length; i++) {
            newColors[i] = config.colors[i % 4];
        }

        mesh.colors = newColors;
    }
}
