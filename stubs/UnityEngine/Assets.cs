// Stands in for the Unity engine: blank asset placeholders holding their names (Texture, Texture2D, Sprite, Material, Shader, Font, TextAsset, AudioClip); nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] m_Pixels;
		public TextureFormat format { get; private set; }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height; this.format = format;
			m_Pixels = new Color[Math.Max(0, width * height)];
		}
		/// <summary>
		/// Out-of-range coordinates give clear here, where Unity clamps or repeats them by
		/// wrapMode.
		/// </summary>
		public Color GetPixel(int x, int y) => x >= 0 && y >= 0 && x < width && y < height ? m_Pixels[y * width + x] : Color.clear;
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = c; }
		public Color[] GetPixels() => (Color[])m_Pixels.Clone();
		/// <summary>
		/// An array of the wrong length is silently ignored here, while Unity reports an error.
		/// </summary>
		public void SetPixels(Color[] colors) { if (colors.Length == m_Pixels.Length) Array.Copy(colors, m_Pixels, colors.Length); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public bool Resize(int w, int h) { width = w; height = h; m_Pixels = new Color[w * h]; return true; }
	}

	/// <summary>
	/// rect and pivot are never set in this stub, so bounds is always zero-sized.
	/// </summary>
	public class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
		public Rect rect { get; private set; }
		public Rect textureRect => rect;
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;
		public Bounds bounds => new Bounds(new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0f), new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			// Any name yields a shader and never null, unlike Unity, which returns null for a
			// shader it cannot find.
			if (!s_Shaders.TryGetValue(name, out var s) || s == null) s_Shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source) { shader = source.shader; name = source.name; m_Props = new Dictionary<string, object>(source.m_Props); }
		internal Material() { }
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		/// <summary>
		/// True only for properties set on this material, while Unity asks the shader.
		/// </summary>
		public bool HasProperty(string name) => m_Props.ContainsKey(name);
		public Color GetColor(string name) => m_Props.TryGetValue(name, out var v) && v is Color c ? c : Color.white;
		public void SetColor(string name, Color value) => m_Props[name] = value;
		public float GetFloat(string name) => m_Props.TryGetValue(name, out var v) && v is float f ? f : 0f;
		public void SetFloat(string name, float value) => m_Props[name] = value;
		public int GetInt(string name) => (int)GetFloat(name);
		public void SetInt(string name, int value) => SetFloat(name, value);
		public Vector4 GetVector(string name) => m_Props.TryGetValue(name, out var v) && v is Vector4 f ? f : Vector4.zero;
		public void SetVector(string name, Vector4 value) => m_Props[name] = value;
		public Matrix4x4 GetMatrix(string name) => m_Props.TryGetValue(name, out var v) && v is Matrix4x4 m ? m : Matrix4x4.identity;
		public void SetMatrix(string name, Matrix4x4 value) => m_Props[name] = value;
		public Texture GetTexture(string name) => m_Props.TryGetValue(name, out var v) ? v as Texture : null;
		public void SetTexture(string name, Texture value) => m_Props[name] = value;
	}

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
		public Material material { get; set; }
		public bool dynamic => true;
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public string text { get { int s = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0; return Encoding.UTF8.GetString(m_Bytes, s, m_Bytes.Length - s); } }
		public byte[] bytes => m_Bytes;
		public override string ToString() => text;
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
		public int samples { get; internal set; }
		public int channels { get; internal set; } = 1;
		public int frequency { get; internal set; } = 44100;
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			var o = (ScriptableObject)Activator.CreateInstance(type, true);
			o.name = "";
			var m = Engine.FindMethod(type, "Awake", 0);
			if (m != null) m.Invoke(o, null);
			m = Engine.FindMethod(type, "OnEnable", 0);
			if (m != null) m.Invoke(o, null);
			return o;
		}
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
	}
}
