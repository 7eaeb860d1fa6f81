// Stand-in for UnityEngine: Texture, Texture2D (pixels kept in memory, a plain row packer), RenderTexture
// and their format and filter enums.
using System;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1 }
    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture : Object
    {
        public int width, height;
        public FilterMode filterMode = FilterMode.Bilinear;
        public int anisoLevel = 1;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }

        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
        public void Compress(bool highQuality) { }  // pixels stay as they are

        // Lays the textures left to right in rows no wider than maximumAtlasSize, padding pixels apart;
        // this texture becomes the atlas, just big enough, and each texture's place comes back in 0..1 units.
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
        {
            var at = new (int x, int y)[textures.Length];
            int x = 0, y = 0, rowHeight = 0, w = 0;
            for (int i = 0; i < textures.Length; i++)
            {
                Texture2D t = textures[i];
                if (x > 0 && x + t.width > maximumAtlasSize) { x = 0; y += rowHeight + padding; rowHeight = 0; }
                at[i] = (x, y);
                w = Math.Max(w, x + t.width);
                rowHeight = Math.Max(rowHeight, t.height);
                x += t.width + padding;
            }
            width = Math.Max(w, 1);
            height = Math.Max(y + rowHeight, 1);
            pixels = new Color[width * height];
            var rects = new Rect[textures.Length];
            for (int i = 0; i < textures.Length; i++)
            {
                Texture2D t = textures[i];
                for (int r = 0; r < t.height; r++)
                    Array.Copy(t.pixels, r * t.width, pixels, (at[i].y + r) * width + at[i].x, t.width);
                rects[i] = new Rect((float)at[i].x / width, (float)at[i].y / height, (float)t.width / width, (float)t.height / height);
            }
            return rects;
        }
    }

    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTextureFormat format;
        public bool useMipMap;
        public void Release() { }  // nothing is held outside the object
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width; this.height = height; this.depth = depth; this.format = format;
        }
    }
}
