// Stand-in for Unity's textures and sprites (Texture, Texture2D, TextureFormat, Sprite): not the real engine.
// A texture is an array of pixels (row 0 at the bottom, as in Unity) kept in memory; EncodeToPNG and LoadImage go
// through the BigGustave PNG library. ReadPixels reads the blank frame: nothing is drawn, so every pixel of the
// screen is the main camera's background colour. A sprite is a rectangle of a texture; its world size is its size
// in pixels over pixelsPerUnit.
using BigGustave;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        /// <summary>Made on first use, so large blank textures cost nothing.</summary>
        private Color[] _pixels;

        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }

        public Color GetPixel(int x, int y)
        {
            if (_pixels == null || width == 0 || height == 0) return Opaque(Color.clear);
            return _pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            Pixels()[y * width + x] = Opaque(color);
        }

        public Color[] GetPixels()
        {
            return (Color[])Pixels().Clone();
        }

        public void SetPixels(Color[] colors)
        {
            Color[] pixels = Pixels();
            for (int i = 0; i < pixels.Length && i < colors.Length; i++) pixels[i] = Opaque(colors[i]);
        }

        /// <summary>Nothing to upload: the pixels are already where GetPixel reads them.</summary>
        public void Apply()
        {
        }

        /// <summary>Copies the screen rectangle into the texture at (destX, destY); the screen is the blank frame.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Camera camera = Camera.main;
            Color frame = camera != null ? camera.backgroundColor : Color.black;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, frame);
            }
        }

        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24;
            PngBuilder png = PngBuilder.Create(width, height, alpha);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Color32 c = GetPixel(x, y);
                    png.SetPixel(new Pixel(c.r, c.g, c.b, c.a, false), x, height - 1 - y);
                }
            }
            return png.Save(new PngBuilder.SaveOptions());
        }

        /// <summary>Replaces size and pixels with the PNG's; false when the data is not a PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            Png png;
            try
            {
                png = Png.Open(data, (IChunkVisitor)null);
            }
            catch (System.Exception)
            {
                return false;
            }
            width = png.Width;
            height = png.Height;
            format = png.HasAlphaChannel ? TextureFormat.ARGB32 : TextureFormat.RGB24;
            _pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Pixel p = png.GetPixel(x, height - 1 - y);
                    _pixels[y * width + x] = new Color32(p.R, p.G, p.B, p.A);
                }
            }
            return true;
        }

        private Color[] Pixels()
        {
            if (_pixels == null) _pixels = new Color[width * height];
            return _pixels;
        }

        private Color Opaque(Color c)
        {
            if (format == TextureFormat.RGB24) c.a = 1f;
            return c;
        }
    }

    public class Sprite : Object
    {
        private Sprite()
        {
        }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>In pixels from the rectangle's bottom-left corner.</summary>
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        /// <summary>In local units, about the pivot.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
                Vector3 center = new Vector3((rect.width * 0.5f - pivot.x) / pixelsPerUnit, (rect.height * 0.5f - pivot.y) / pixelsPerUnit, 0f);
                return new Bounds(center, size);
            }
        }

        /// <summary>The pivot is given as a fraction of the rectangle (0.5, 0.5 is its centre).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite
            {
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit
            };
        }
    }
}
