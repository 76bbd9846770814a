/*
 * Drives the material animation components through single frames and reads back what lands in the
 * renderer's material: curve vectors written as colours, texture scale and offset or floats by
 * each control item's property type, a texture sequence blended by phase, and a colour set by the
 * distance between two objects.
 */
using UnityEngine;
using Xunit;

// The material animators write their animated values into the renderer's materials each frame.
public class MaterialAnimatorTests : SceneTest
{
	/// <summary>
	/// Each row expects the curve's channels where its property type writes and the material's
	/// starting colour (0.5 grey, alpha 0.9) elsewhere, so rgb keeps alpha 0.9 and alpha-only keeps
	/// the 0.5 grey.
	/// </summary>
	[Theory]
	[InlineData(0, 0.1f, 0.2f, 0.3f, 0.4f)]   // rgba
	[InlineData(1, 0.1f, 0.2f, 0.3f, 0.9f)]   // rgb keeps the material's alpha
	[InlineData(2, 0.5f, 0.5f, 0.5f, 0.4f)]   // alpha keeps the material's colour
	public void AniMatWritesCurveColours(int propertyType, float r, float g, float b, float a)
	{
		GameObject quad = GameObject.CreatePrimitive(PrimitiveType.Quad);
		quad.GetComponent<Renderer>().material.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f, 0.9f));
		AniMat animator = quad.AddComponent<AniMat>();
		// curveID 3 ties this item to AniMatCurve03, the field set below.
		animator.AniMatCurveControlItems = new[] { new MaterialPropertyControlItem { curveID = 3, materialPropertyName = "_Color", materialPropertyTypeActiveItem = propertyType } };
		Frames(1);

		animator.AniMatCurve03 = new Vector4 { x = 0.1f, y = 0.2f, z = 0.3f, w = 0.4f };
		Frames(1);

		Assert.Equal(new Color(r, g, b, a), quad.GetComponent<Renderer>().material.GetColor("_Color"));
	}

	[Fact]
	public void AniMatScalesAndOffsetsTexturesAndSetsFloats()
	{
		GameObject quad = GameObject.CreatePrimitive(PrimitiveType.Quad);
		AniMat animator = quad.AddComponent<AniMat>();
		// Type 3 expects scale from x, y and offset from z, w of its curve; type 6 expects a float
		// from x; the third item is disabled, so _Off is never written and the material lacks that
		// property.
		animator.AniMatCurveControlItems = new[] {
			new MaterialPropertyControlItem { curveID = 0, materialPropertyName = "_MainTex", materialPropertyTypeActiveItem = 3 },
			new MaterialPropertyControlItem { curveID = 1, materialPropertyName = "_Blend", materialPropertyTypeActiveItem = 6 },
			new MaterialPropertyControlItem { curveID = 2, materialPropertyName = "_Off", materialPropertyTypeActiveItem = 6, AniMatCurveEnabled = false } };
		animator.AniMatCurve00 = new Vector4 { x = 2f, y = 3f, z = 0.25f, w = 0.5f };
		animator.AniMatCurve01 = new Vector4 { x = 0.7f, y = 0f, z = 0f, w = 0f };
		animator.AniMatCurve02 = new Vector4 { x = 0.9f, y = 0f, z = 0f, w = 0f };
		Frames(1);

		Material material = quad.GetComponent<Renderer>().material;
		Assert.Equal(new Vector2(2f, 3f), material.GetTextureScale("_MainTex"));
		Assert.Equal(new Vector2(0.25f, 0.5f), material.GetTextureOffset("_MainTex"));
		Assert.Equal(0.7f, material.GetFloat("_Blend"));
		Assert.False(material.HasProperty("_Off"));
	}
	// The blend phase picks the two neighbouring maps of the sequence and the blend between them.
	[Fact]
	public void MegaLerpBlendsNeighbouringMaps()
	{
		GameObject quad = GameObject.CreatePrimitive(PrimitiveType.Quad);
		quad.SetActive(false);
		MegaLerp lerp = quad.AddComponent<MegaLerp>();
		Texture2D[] maps = { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
		Texture2D[] normals = { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
		lerp.diffuseMaps = maps;
		lerp.normalMaps = normals;
		lerp.useNormalMaps = true;
		// Phase 2.25 over three maps is expected to give maps[1] and maps[2] as the pair and its
		// fraction, 0.25, as the blend, with the second normal map following the second diffuse
		// map.
		lerp.lerpPhase = 2.25f;
		quad.SetActive(true);
		Frames(1);

		Material material = quad.GetComponent<Renderer>().sharedMaterial;
		Assert.Same(maps[1], material.GetTexture("_Texture1"));
		Assert.Same(maps[2], material.GetTexture("_Texture2"));
		Assert.Equal(0.25f, material.GetFloat("_Blend"));
		Assert.Same(normals[2], material.GetTexture("_BumpMap2"));
	}

	// With no maps yet, the component does nothing and keeps its blend phase.
	[Fact]
	public void MegaLerpWithoutMapsKeepsItsPhase()
	{
		GameObject quad = GameObject.CreatePrimitive(PrimitiveType.Quad);
		quad.SetActive(false);
		MegaLerp lerp = quad.AddComponent<MegaLerp>();
		lerp.diffuseMaps = new Texture2D[0];
		lerp.normalMaps = new Texture2D[0];
		lerp.lerpPhase = 1.5f;
		quad.SetActive(true);
		Frames(1);

		Assert.DoesNotContain(Debug.messages, m => m.Key == LogType.Exception);
		Assert.Equal(1.5f, lerp.lerpPhase);
	}

	// Every material of the object and its children takes the colour lerped by the distance between two objects.
	[Fact]
	public void ColourFollowsTheDistanceOfTwoObjects()
	{
		GameObject parent = GameObject.CreatePrimitive(PrimitiveType.Quad);
		GameObject child = GameObject.CreatePrimitive(PrimitiveType.Quad);
		child.transform.parent = parent.transform;
		Transform b = Make("b").transform;
		b.position = new Vector3(0f, 30f, 0f);
		LerpColorByObjectsDistance lerp = parent.AddComponent<LerpColorByObjectsDistance>();
		lerp.transformA = Make("a").transform;
		lerp.transformB = b;
		// a stays at the origin and b is 30 away, so (30 - 10) / (50 - 10) = 0.5, the grey that
		// the asserts expect on parent and child alike.
		lerp.minDistance = 10f;
		lerp.maxDistance = 50f;
		lerp.includeChildren = true;
		Frames(1);

		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), parent.GetComponent<Renderer>().material.color);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), child.GetComponent<Renderer>().material.color);
	}
}
