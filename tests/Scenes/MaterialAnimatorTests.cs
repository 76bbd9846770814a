using UnityEngine;
using Xunit;

// scenes.md job 25: the material animator writes its animated curve values into the renderer's materials each frame.
public class MaterialAnimatorTests : SceneTest
{
	[Theory]
	[InlineData(0, 0.1f, 0.2f, 0.3f, 0.4f)]   // rgba
	[InlineData(1, 0.1f, 0.2f, 0.3f, 0.9f)]   // rgb keeps the material's alpha
	[InlineData(2, 0.5f, 0.5f, 0.5f, 0.4f)]   // alpha keeps the material's colour
	public void AniMatWritesCurveColours(int propertyType, float r, float g, float b, float a)
	{
		GameObject quad = GameObject.CreatePrimitive(PrimitiveType.Quad);
		quad.GetComponent<Renderer>().material.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f, 0.9f));
		AniMat animator = quad.AddComponent<AniMat>();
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
}
