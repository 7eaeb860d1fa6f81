/*
 * Holds atlas build settings: the source textures, the output atlas and material, the padding and
 * the target size. The size is limited to powers of two from 32 to 4096.
 */
using UnityEngine;

public class GeekSpriteManager : MonoBehaviour {
    /// <summary>
    /// Each value equals its pixel size, so casting to int gives the atlas dimension.
    /// </summary>
    public enum TextureSize {
        Size_32 = 32,
        Size_64 = 64,
        Size_128 = 128,
        Size_256 = 256,
        Size_512 = 512,
        Size_1024 = 1024,
        Size_2048 = 2048,
        Size_4096 = 4096,
    }

    private const float VERT_SCALE = 0.002f;
    public bool outputQualitySet = false;

    public Texture2D[] textures;

    public Texture2D atlas;
    public Material material;
    public int padding = 5;
    public GeekSpriteManager.TextureSize atlasSize = TextureSize.Size_2048;
}
