// Stand-in for Unity's rendering, UI, audio and camera types. Nothing is drawn: these keep the
// values the game sets so the host can read them.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public int sortingLayerID;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public static class SortingLayer
    {
        /// <summary>
        /// Gives 0 for every name; Unity gives the named layer's value.
        /// </summary>
        public static int GetLayerValueFromName(string name) => 0;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>
        /// Only stored: no state machine runs, so no transition follows as in Unity.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    // Has no clips, so playing moves nothing; it only records that it plays.
    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Always true; Unity's Play gives false when there is no clip.
        /// </summary>
        public bool Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Canvas : Behaviour { }

    public class RectTransform : Component
    {
        /// <summary>
        /// Fixed; Unity computes it from anchors and parent.
        /// </summary>
        public Rect rect = new Rect(-960, -540, 1920, 1080);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main => Engine.AllObjects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            // Assumes an orthographic, unrotated camera, unlike Unity: with the camera at
            // (0,0,-10) and size 5, the screen corner (1920,1080,10) gives (8.89, 5, 0).
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect, c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2f * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2f * orthographicSize) + 0.5f, p.z - c.z);
        }
    }

    public enum SleepTimeout { NeverSleep = -1, SystemSetting = -2 }

    public static class Screen
    {
        /// <summary>
        /// Fixed, where Unity gives the window's size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static SleepTimeout sleepTimeout = SleepTimeout.SystemSetting;
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState { public Color textColor; }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        // The last label drawn, for the host to read.
        public static string lastLabel;
        /// <summary>
        /// Draws nothing; position and style are ignored.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => lastLabel = text;
    }

    public enum TextureFormat { RGB24 }

    // A blank image; ReadPixels fills it with black, as nothing is drawn here.
    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        byte[] pixels;
        /// <summary>
        /// format and mipChain are ignored; each pixel takes three bytes.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }
        public void ReadPixels(Rect source, int destX, int destY) => Array.Clear(pixels);
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                raw.WriteByte(0);
                raw.Write(pixels, y * width * 3, width * 3);
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new MemoryStream();
            header.Write(BigEndian(width)); header.Write(BigEndian(height));
            header.Write(new byte[] { 8, 2, 0, 0, 0 });
            Chunk(png, "IHDR", header.ToArray());
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte[] BigEndian(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] t = System.Text.Encoding.ASCII.GetBytes(type);
            s.Write(BigEndian(data.Length));
            s.Write(t);
            s.Write(data);
            s.Write(BigEndian((int)Crc(t.Concat(data))));
        }

        static uint Crc(IEnumerable<byte> bytes)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in bytes)
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return c ^ 0xFFFFFFFF;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        /// <summary>
        /// Stays true until Stop; in Unity it turns false when the clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }
        // How many times Play was called, for the host to read.
        public int playCount { get; private set; }
        public void Play() { isPlaying = true; playCount++; }
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
