// Stand-in for the Unity engine: renderers, meshes, materials, textures, text, lights, particles, cameras and audio.
// Nothing is drawn and nothing is heard; they hold the values that the scripts set and read back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum PrimitiveType { Cube }

	public enum TextAlignment { Center }

	public enum TextAnchor { UpperCenter, MiddleCenter }

	public class Renderer : Component
	{
		public bool enabled = true;
		private bool ownMaterial;
		public Material[] sharedMaterials = new Material[0];

		public Material sharedMaterial
		{
			get { return sharedMaterials.FirstOrDefault(); }
			set { sharedMaterials = new[] { value }; }
		}

		// The renderer gets a material of its own on first use.
		public Material material
		{
			get
			{
				if (!ownMaterial)
				{
					Material[] own = sharedMaterials.Length > 0 ? (Material[])sharedMaterials.Clone() : new Material[1];
					own[0] = own[0] == null ? new Material((Shader)null) : new Material(own[0]);
					sharedMaterials = own;
					ownMaterial = true;
				}
				return sharedMaterials[0];
			}
		}

		/// <summary>
		/// The box is centred on the transform's position and sized by its own localScale, ignoring
		/// rotation, parent scale and any mesh; Unity's bounds enclose the rendered mesh in world
		/// space.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }

		internal override Component Clone()
		{
			Renderer copy = (Renderer)base.Clone();
			copy.ownMaterial = false;
			return copy;
		}
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
		public bool updateWhenOffscreen;
	}

	public struct BoneWeight
	{
		public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public BoneWeight[] boneWeights = new BoneWeight[0];
		public Matrix4x4[] bindposes = new Matrix4x4[0];
		public int subMeshCount = 1;
		public int vertexCount { get { return vertices.Length; } }

		// Appends each instance's vertices, moved by its matrix, and its uvs, in order, into one submesh.
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			// mergeSubMeshes is ignored and subMeshCount is left as it was, while Unity makes one
			// submesh per instance when it is false.
			vertices = combine.SelectMany(c => c.mesh.vertices.Select(v => useMatrices ? c.transform.MultiplyPoint(v) : v)).ToArray();
			uv = combine.SelectMany(c => c.mesh.uv).ToArray();
		}

		/// <summary>
		/// Does nothing in this stub; Unity recomputes the mesh's bounding volume from its
		/// vertices.
		/// </summary>
		public void RecalculateBounds() { }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Always returns a new shader with the given name; Unity returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = new Color(1, 1, 1);
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public int renderQueue = 2000;

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			renderQueue = source.renderQueue;
		}

		// "_Color" and "_MainTex" are the colour and main texture; other properties are not kept.
		public void SetColor(string propertyName, Color value) { if (propertyName == "_Color") color = value; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { if (propertyName == "_MainTex") mainTextureOffset = offset; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		// The textures are laid side by side; each gets its rectangle in 0..1 space.
		public Rect[] PackTextures(Texture2D[] textures, int padding)
		{
			width = textures.Sum(t => t.width + padding);
			height = textures.Max(t => t.height);
			List<Rect> rectangles = new List<Rect>();
			float x = 0;
			foreach (Texture2D texture in textures)
			{
				rectangles.Add(new Rect(x / width, 0, (float)texture.width / width, (float)texture.height / height));
				x += texture.width + padding;
			}
			return rectangles.ToArray();
		}
	}

	public class MovieTexture : Texture
	{
		internal float length;
		private double end = -1;
		public bool isPlaying { get { return Engine.time < end; } }
		public void Play() { end = Engine.time + length; }
	}

	public class Font : Object { }

	public class GUISkin : Object { }

	public class GUIText : Behaviour
	{
		public string text = "";
		public Material material = new Material((Shader)null);
		public Color color;
		public Font font;
		public TextAlignment alignment;
		public TextAnchor anchor;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static bool showCursor = true;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main
		{
			get { return Engine.objects.Where(o => o.tag == "MainCamera").SelectMany(o => o.GetComponents<Camera>()).FirstOrDefault(c => c.enabled); }
		}

		// A ray from the camera through the screen point, with the camera's field of view.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float scale = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float x = (position.x / Screen.width * 2 - 1) * scale * Screen.width / Screen.height;
			float y = (position.y / Screen.height * 2 - 1) * scale;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public float volume = 1, pitch = 1;
		private double end;

		public bool isPlaying { get { return Engine.time < end; } }

		public void Play() { PlayOneShot(clip); }

		public void PlayOneShot(AudioClip clip, float volumeScale = 1)
		{
			if (clip != null) end = Math.Max(end, Engine.time + clip.length / pitch);
		}
	}
}
