// Stand-in for UnityEngine asset types (Texture2D, RenderTexture, Sprite, Material, AudioClip, TextAsset), Resources and GUI.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24,
    }

    public enum RenderTextureFormat
    {
        ARGB32,
    }

    public class Texture : Object
    {
        internal Color[] pixels;

        public int width { get; protected set; }

        public int height { get; protected set; }

        protected void Allocate(int w, int h)
        {
            (width, height) = (w, h);
            pixels = new Color[w * h];
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) => Allocate(width, height);

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) => Allocate(width, height);

        /// <summary>
        /// Only the width and height are read from a PNG or JPEG header and the pixels are left
        /// clear, where Unity decodes the image.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            var size = ImageSize(data);
            if (size == null)
            {
                return false;
            }
            Allocate(size.Value.w, size.Value.h);
            return true;
        }

        static (int w, int h)? ImageSize(byte[] d)
        {
            int Be16(int i) => d[i] << 8 | d[i + 1];
            if (d.Length > 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                return (Be16(16) << 16 | Be16(18), Be16(20) << 16 | Be16(22));
            }
            for (var i = 2; d.Length > 2 && d[0] == 0xFF && d[1] == 0xD8 && i + 9 < d.Length; i += 2 + Be16(i + 2))
            {
                if (d[i + 1] >= 0xC0 && d[i + 1] <= 0xC3)
                {
                    return (Be16(i + 7), Be16(i + 5));
                }
            }
            return null;
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            var from = RenderTexture.active;
            for (var y = 0; y < (int)source.height; y++)
            {
                for (var x = 0; x < (int)source.width; x++)
                {
                    pixels[(destY + y) * width + destX + x] = from.pixels[((int)source.y + y) * from.width + (int)source.x + x];
                }
            }
        }

        /// <summary>
        /// Empty; Unity uploads the pixels to the GPU here.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                for (var y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    for (var x = 0; x < width; x++)
                    {
                        var c = pixels[y * width + x];
                        foreach (var v in new[] { c.r, c.g, c.b, c.a })
                        {
                            z.WriteByte((byte)Math.Clamp((int)Math.Round(v * 255), 0, 255));
                        }
                    }
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
            var header = new byte[13];
            BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(width)).CopyTo(header, 0);
            BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(height)).CopyTo(header, 4);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var body = new byte[4 + data.Length];
            System.Text.Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
            data.CopyTo(body, 4);
            s.Write(BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(data.Length)));
            s.Write(body);
            s.Write(BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(Crc32.Compute(body))));
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        /// <summary>
        /// Pixels exist only after Create, while Unity also creates the texture on first use.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) => (this.width, this.height) = (width, height);

        public bool Create()
        {
            Allocate(width, height);
            return true;
        }

        public void Release() => pixels = null;
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Keeps only the texture's name, dropping the texture, rect and pivot that a Unity sprite
        /// holds.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public void SetFloat(string name, float value) => properties[name] = value;

        public void SetColor(string name, Color value) => properties[name] = value;
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
    }

    public static class Resources
    {
        /// <summary>
        /// Reads path plus .json under Resources in the data folder as the asset's JSON; a missing
        /// file throws, where Unity returns null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            var json = File.ReadAllText(Path.Combine(Application.dataPath, "Resources", path + ".json"));
            var asset = ScriptableObject.Create(typeof(T), so => JsonUtility.FromJsonOverwrite(json, so));
            asset.name = Path.GetFileName(path);
            return (T)(Object)asset;
        }
    }

    public static class GUI
    {
        // True in the OnGUI pass where the player pressed the button with this label.
        public static bool Button(Rect position, string text) => Engine.guiPresses.Remove(text);
    }

    static class Crc32
    {
        static readonly uint[] table = new uint[256];

        static Crc32()
        {
            for (uint n = 0; n < 256; n++)
            {
                var c = n;
                for (var k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
        }

        public static uint Compute(byte[] data)
        {
            var c = 0xFFFFFFFFu;
            foreach (var b in data)
            {
                c = table[(c ^ b) & 0xFF] ^ (c >> 8);
            }
            return c ^ 0xFFFFFFFFu;
        }
    }
}
