// Stand-in for UnityEngine.Renderer, MeshRenderer, MeshFilter and Mesh (Unity engine, not available here): keep their materials and meshes; nothing is drawn.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] sharedMaterialsField = new Material[0];

		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;

		public Material sharedMaterial
		{
			get { return sharedMaterialsField.Length > 0 ? sharedMaterialsField[0] : null; }
			set
			{
				if (sharedMaterialsField.Length == 0) sharedMaterialsField = new Material[1];
				sharedMaterialsField[0] = value;
			}
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])sharedMaterialsField.Clone(); }
			set { sharedMaterialsField = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		// As in Unity: reading material gives this renderer's own copy of the shared material ("name (Instance)"),
		// made on the first read and used as the shared material from then on. Setting it sets the shared material.
		public Material material
		{
			get { return sharedMaterialsField.Length > 0 ? Instance(0) : null; }
			set { sharedMaterial = value; }
		}
		public Material[] materials
		{
			get
			{
				for (int i = 0; i < sharedMaterialsField.Length; i++) Instance(i);
				return sharedMaterials;
			}
			set { sharedMaterials = value; }
		}

		Material Instance(int index)
		{
			Material m = sharedMaterialsField[index];
			if (m == null || m.owner == this) return m;
			var copy = new Material(m) { name = m.name + " (Instance)" };
			copy.owner = this;
			sharedMaterialsField[index] = copy;
			return copy;
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}

	// No geometry here: a mesh is its bounds (in the space of the object that shows it).
	public sealed class Mesh : Object
	{
		public Mesh() { name = ""; }
		public Bounds bounds { get; set; }
	}
}
