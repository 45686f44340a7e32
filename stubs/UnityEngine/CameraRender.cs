// Part of the stand-in for UnityEngine (Unity can't be had here): a camera's render into a texture,
// render textures that hold their pixels, and reading them back into a Texture2D. Nothing is drawn:
// a render leaves the target's pixels the camera's background colour.
namespace UnityEngine
{
    public partial class Camera
    {
        // Renders into targetTexture; the screen's pixels are not kept, so without one nothing changes.
        public void Render()
        {
            if (targetTexture == null) return;
            for (int i = 0; i < targetTexture.pixels.Length; i++) targetTexture.pixels[i] = backgroundColor;
        }
    }

    public partial class RenderTexture
    {
        static RenderTexture activeTexture;
        internal readonly Color[] pixels;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            pixels = new Color[width * height];
        }

        public int depth { get; }

        // The target that ReadPixels reads; a destroyed texture is no longer active.
        public static RenderTexture active
        {
            get => activeTexture ? activeTexture : null;
            set => activeTexture = value;
        }
    }

    public partial class Texture2D
    {
        // Copies the source rectangle of the active render texture (rows from the bottom) to
        // destX, destY; the part outside either texture is left out. Without an active render
        // texture it reads the screen, whose pixels are not kept: nothing is copied.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            var rt = RenderTexture.active;
            if (rt == null) return;
            int x0 = Mathf.RoundToInt(source.x), y0 = Mathf.RoundToInt(source.y);
            for (int y = 0; y < Mathf.RoundToInt(source.height); y++)
                for (int x = 0; x < Mathf.RoundToInt(source.width); x++)
                {
                    int sx = x0 + x, sy = y0 + y, dx = destX + x, dy = destY + y;
                    if (sx < 0 || sy < 0 || sx >= rt.width || sy >= rt.height || dx < 0 || dy < 0 || dx >= width || dy >= height) continue;
                    var c = rt.pixels[sy * rt.width + sx];
                    if (format == TextureFormat.RGB24) c.a = 1f;
                    pixels[dy * width + dx] = c;
                }
        }

        // Uploads the pixels to the graphics card, which the stand-in has not got: the pixels
        // stay where ReadPixels and SetPixel put them.
        public void Apply(bool updateMipmaps = true) { }
    }
}
