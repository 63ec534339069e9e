// Stand-in for the Unity engine's rendering types: cameras, renderers, textures, sprites, materials, shaders and PNG conversion (plain .NET replacement; not the engine).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox,
        SolidColor
    }

    public enum RenderingPath
    {
        Forward
    }

    public enum TextureFormat
    {
        ARGB32
    }

    public enum TextureWrapMode
    {
        Clamp,
        Mirror
    }

    public enum RenderTextureFormat
    {
        ARGB32
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public class Camera : Behaviour
    {
        public bool allowHDR = true;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public int cullingMask = -1;
        public RenderingPath renderingPath = RenderingPath.Forward;
    }

    public class Skybox : Behaviour
    {
        public Material material;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Sprite : Object
    {
        private Sprite()
        {
        }

        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // The pivot and pixelsPerUnit are ignored, whereas Unity uses them for the sprite's
            // geometry.
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class Texture : Object
    {
        protected int mWidth;
        protected int mHeight;

        public TextureWrapMode wrapMode;

        protected Texture()
        {
        }

        public virtual int width
        {
            get { return mWidth; }
        }

        public virtual int height
        {
            get { return mHeight; }
        }
    }

    public class Texture2D : Texture
    {
        private Color[] mPixels;

        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            // The format and mipChain arguments are ignored, so the texture behaves the same
            // whatever format is asked for.
            Resize(width, height);
        }

        internal void Resize(int width, int height)
        {
            mWidth = width;
            mHeight = height;
            mPixels = new Color[width * height];
        }

        // Rows run from the bottom of the image up.
        public Color[] GetPixels()
        {
            return (Color[])mPixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length < mPixels.Length)
            {
                throw new ArgumentException("SetPixels needs width * height colors.");
            }
            Array.Copy(colors, mPixels, mPixels.Length);
        }

        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }
    }

    public class RenderTexture : Texture
    {
        private RenderTexture(int width, int height)
        {
            mWidth = width;
            mHeight = height;
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            // Unity reuses textures from a pool here, but this stub always returns a new one, and
            // ReleaseTemporary does nothing.
            return new RenderTexture(width, height);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, int> sPropertyIds = new Dictionary<string, int>();

        private Shader()
        {
        }

        // Every name finds a shader; the same name gives the same object.
        public static Shader Find(string name)
        {
            // Unity returns null when no shader of that name is available, but this stub never
            // does, so a missing shader goes unnoticed.
            lock (sShaders)
            {
                Shader shader;
                if (!sShaders.TryGetValue(name, out shader))
                {
                    shader = new Shader();
                    shader.name = name;
                    sShaders[name] = shader;
                }
                return shader;
            }
        }

        public static int PropertyToID(string name)
        {
            lock (sPropertyIds)
            {
                int id;
                if (!sPropertyIds.TryGetValue(name, out id))
                {
                    id = sPropertyIds.Count + 1;
                    sPropertyIds[name] = id;
                }
                return id;
            }
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<int, Texture> mTextures = new Dictionary<int, Texture>();
        private readonly Dictionary<int, Vector4> mVectors = new Dictionary<int, Vector4>();

        /// <summary>
        /// The shader is ignored and not kept on the material, unlike in Unity.
        /// </summary>
        public Material(Shader shader)
        {
        }

        public Texture GetTexture(string name)
        {
            return GetTexture(Shader.PropertyToID(name));
        }

        private Texture GetTexture(int nameID)
        {
            Texture texture;
            return mTextures.TryGetValue(nameID, out texture) ? texture : null;
        }

        public void SetTexture(string name, Texture value)
        {
            SetTexture(Shader.PropertyToID(name), value);
        }

        public void SetTexture(int nameID, Texture value)
        {
            mTextures[nameID] = value;
        }

        public Vector4 GetVector(string name)
        {
            return GetVector(Shader.PropertyToID(name));
        }

        public Vector4 GetVector(int nameID)
        {
            Vector4 value;
            return mVectors.TryGetValue(nameID, out value) ? value : new Vector4();
        }

        public void SetVector(string name, Vector4 value)
        {
            SetVector(Shader.PropertyToID(name), value);
        }

        public void SetVector(int nameID, Vector4 value)
        {
            mVectors[nameID] = value;
        }
    }

    public static class ImageConversion
    {
        private static readonly byte[] sPngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        // Reads only the size from the PNG header; the pixels are left blank.
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            // Unity also decodes the pixels and accepts JPG data, but here anything other than a
            // PNG header returns false.
            if (tex == null || data == null || data.Length < 24)
            {
                return false;
            }
            for (int i = 0; i < sPngSignature.Length; i++)
            {
                if (data[i] != sPngSignature[i])
                {
                    return false;
                }
            }
            if (data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R')
            {
                return false;
            }
            int width = ReadInt(data, 16);
            int height = ReadInt(data, 20);
            if (width <= 0 || height <= 0)
            {
                return false;
            }
            tex.Resize(width, height);
            return true;
        }

        // Writes an 8-bit RGBA PNG of the texture's pixels.
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            int width = tex.width;
            int height = tex.height;
            Color[] pixels = tex.GetPixels();
            MemoryStream raw = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + width * 4];
                for (int y = height - 1; y >= 0; y--)
                {
                    for (int x = 0; x < width; x++)
                    {
                        Color c = pixels[y * width + x];
                        row[1 + x * 4] = ToByte(c.r);
                        row[2 + x * 4] = ToByte(c.g);
                        row[3 + x * 4] = ToByte(c.b);
                        row[4 + x * 4] = ToByte(c.a);
                    }
                    zlib.Write(row, 0, row.Length);
                }
            }
            byte[] header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            MemoryStream png = new MemoryStream();
            png.Write(sPngSignature, 0, sPngSignature.Length);
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static byte ToByte(float f)
        {
            return (byte)Math.Round(Mathf.Clamp01(f) * 255f);
        }

        private static int ReadInt(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }

        private static void WriteInt(byte[] data, int offset, int value)
        {
            data[offset] = (byte)(value >> 24);
            data[offset + 1] = (byte)(value >> 16);
            data[offset + 2] = (byte)(value >> 8);
            data[offset + 3] = (byte)value;
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] chunk = new byte[12 + data.Length];
            WriteInt(chunk, 0, data.Length);
            for (int i = 0; i < 4; i++)
            {
                chunk[4 + i] = (byte)type[i];
            }
            Array.Copy(data, 0, chunk, 8, data.Length);
            WriteInt(chunk, 8 + data.Length, (int)Crc32.Compute(chunk, 4, 4 + data.Length));
            stream.Write(chunk, 0, chunk.Length);
        }
    }

    internal static class Crc32
    {
        private static readonly uint[] sTable = BuildTable();

        private static uint[] BuildTable()
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }

        public static uint Compute(byte[] data, int offset, int count)
        {
            uint crc = 0xFFFFFFFFu;
            for (int i = offset; i < offset + count; i++)
            {
                crc = sTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            }
            return crc ^ 0xFFFFFFFFu;
        }
    }
}
