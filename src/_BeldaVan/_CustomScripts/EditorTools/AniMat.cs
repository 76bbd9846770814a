/*
 * Drives material properties from 32 public Vector4 fields. Each frame, and in the editor while
 * gizmos draw, the fields are copied into AniMatCurveArray. Then each enabled
 * MaterialPropertyControlItem writes the slot it points at into one named property of one material
 * on this object's Renderer. The copy has to come first so the write sees current values, which is
 * why Update and OnDrawGizmos call the two methods in that order.
 */
using System;

/// <summary>
/// One binding from a curve slot to a material property. curveID indexes AniMatCurveArray (0 to
/// 31), materialID indexes the Renderer's materials, materialPropertyName names the shader
/// property, and materialPropertyTypeActiveItem selects write mode 0 to 6 in UpdatePropertyValues.
/// Items with AniMatCurveEnabled false are skipped.
/// </summary>
[Serializable]
public class MaterialPropertyControlItem
{
	public int curveID;
    public int materialID;
    public string AniMatCurveComment = string.Empty;
	public string materialPropertyName = string.Empty;
	public bool AniMatCurveEnabled = true;
	public string materialPropertyType = string.Empty;
	public int materialPropertyPropActiveItem;
	public int materialPropertyTypeActiveItem;
}

[Serializable]
public class AniMat : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Sizes AniMatCurveArray to exactly 32 to match AniMatCurve00 to AniMatCurve31. Serialized
	/// inspector values are applied after construction and can replace these defaults.
	/// </summary>
	public AniMat()
	{
		AniMatCurveArray = new UnityEngine.Vector4[32];
		AniMatCurveCount = 32;
		AniMatCurveControlItems = new MaterialPropertyControlItem[0];
	}

	public virtual void Awake()
	{
		UpdateMaterialPropertyArray();
		
	}
	public virtual void OnEnable()
	{
		UpdateMaterialPropertyArray();
	}
	public virtual void Update()
	{
		UpdateMaterialPropertyArray();
		UpdatePropertyValues();
	}
	/// <summary>
	/// Lets material changes show in the Scene view, but only while the component is enabled.
	/// </summary>
	public virtual void OnDrawGizmos()
	{

		if(enabled)
		{
			UpdateMaterialPropertyArray();
			UpdatePropertyValues();
		}

	}

	/// <summary>
	/// Renderer.materials gives this renderer its own material instances, so the writes do not
	/// touch the shared material assets. The object needs a Renderer, and every item's materialID
	/// and curveID must be valid indices.
	/// </summary>
	public virtual void UpdatePropertyValues()
	{
		
		UnityEngine.Material[] materials = null;
		materials = gameObject.GetComponent<UnityEngine.Renderer>().materials;

		UnityEngine.Color __tmpActiveAlpha;
		
		for(int i = 0; i < AniMatCurveControlItems.Length; i++)
		{
			//only animate active curves
			if(!AniMatCurveControlItems[i].AniMatCurveEnabled) continue;			
			
			int curveID = AniMatCurveControlItems[i].curveID;

			// Modes: 0 writes all four components as RGBA; 1 writes RGB and keeps the existing
			// alpha; 2 keeps RGB and writes alpha from w; 3 writes texture scale from x,y and
			// offset from z,w; 4 writes scale only; 5 writes offset only, still from z,w; 6 writes
			// a float from x. Any other value writes nothing.
			int shaderPropertyType = AniMatCurveControlItems[i].materialPropertyTypeActiveItem;
				if(shaderPropertyType==0) //color rgba
				{
					materials[AniMatCurveControlItems[i].materialID].SetColor( AniMatCurveControlItems[i].materialPropertyName, new UnityEngine.Color(AniMatCurveArray[curveID].x, AniMatCurveArray[curveID].y, AniMatCurveArray[curveID].z, AniMatCurveArray[curveID].w) );
				}
				else if(shaderPropertyType==1) //color rgb
				{
					// The current color is read first so the channel that is not animated survives
					// the write.
					__tmpActiveAlpha = materials[AniMatCurveControlItems[i].materialID].GetColor( AniMatCurveControlItems[i].materialPropertyName );
					materials[AniMatCurveControlItems[i].materialID].SetColor( AniMatCurveControlItems[i].materialPropertyName, new UnityEngine.Color(AniMatCurveArray[curveID].x, AniMatCurveArray[curveID].y, AniMatCurveArray[curveID].z, __tmpActiveAlpha.a) );
				}
				else if(shaderPropertyType==2) //color alpha
				{
					__tmpActiveAlpha = materials[AniMatCurveControlItems[i].materialID].GetColor( AniMatCurveControlItems[i].materialPropertyName );
					materials[AniMatCurveControlItems[i].materialID].SetColor( AniMatCurveControlItems[i].materialPropertyName, new UnityEngine.Color(__tmpActiveAlpha.r, __tmpActiveAlpha.g, __tmpActiveAlpha.b, AniMatCurveArray[curveID].w) );
				}
				else if(shaderPropertyType==3) //textureScaleOffset
				{
					materials[AniMatCurveControlItems[i].materialID].SetTextureScale( AniMatCurveControlItems[i].materialPropertyName, new UnityEngine.Vector2(AniMatCurveArray[curveID].x, AniMatCurveArray[curveID].y) );
					materials[AniMatCurveControlItems[i].materialID].SetTextureOffset( AniMatCurveControlItems[i].materialPropertyName,  new UnityEngine.Vector2(AniMatCurveArray[curveID].z, AniMatCurveArray[curveID].w) );
				}
				else if(shaderPropertyType==4) //textureScale
				{
					materials[AniMatCurveControlItems[i].materialID].SetTextureScale( AniMatCurveControlItems[i].materialPropertyName, new UnityEngine.Vector2(AniMatCurveArray[curveID].x, AniMatCurveArray[curveID].y) );
				}
				else if(shaderPropertyType==5) //textureOffset
				{
					materials[AniMatCurveControlItems[i].materialID].SetTextureOffset( AniMatCurveControlItems[i].materialPropertyName,  new UnityEngine.Vector2(AniMatCurveArray[curveID].z, AniMatCurveArray[curveID].w) );
				}
				else if(shaderPropertyType==6) //float
				{
					materials[AniMatCurveControlItems[i].materialID].SetFloat( AniMatCurveControlItems[i].materialPropertyName,  AniMatCurveArray[curveID].x );
				}
		}

	}

	/// <summary>
	/// Copies by fixed index, so AniMatCurveNN always lands in slot NN.
	/// </summary>
	public virtual void UpdateMaterialPropertyArray()
	{
		AniMatCurveArray[0]=AniMatCurve00;
		AniMatCurveArray[1]=AniMatCurve01;
		AniMatCurveArray[2]=AniMatCurve02;
		AniMatCurveArray[3]=AniMatCurve03;
		AniMatCurveArray[4]=AniMatCurve04;
		AniMatCurveArray[5]=AniMatCurve05;
		AniMatCurveArray[6]=AniMatCurve06;
		AniMatCurveArray[7]=AniMatCurve07;
		AniMatCurveArray[8]=AniMatCurve08;
		AniMatCurveArray[9]=AniMatCurve09;
		AniMatCurveArray[10]=AniMatCurve10;
		AniMatCurveArray[11]=AniMatCurve11;
		AniMatCurveArray[12]=AniMatCurve12;
		AniMatCurveArray[13]=AniMatCurve13;
		AniMatCurveArray[14]=AniMatCurve14;
		AniMatCurveArray[15]=AniMatCurve15;
		AniMatCurveArray[16]=AniMatCurve16;
		AniMatCurveArray[17]=AniMatCurve17;
		AniMatCurveArray[18]=AniMatCurve18;
		AniMatCurveArray[19]=AniMatCurve19;
		AniMatCurveArray[20]=AniMatCurve20;
		AniMatCurveArray[21]=AniMatCurve21;
		AniMatCurveArray[22]=AniMatCurve22;
		AniMatCurveArray[23]=AniMatCurve23;
		AniMatCurveArray[24]=AniMatCurve24;
		AniMatCurveArray[25]=AniMatCurve25;
		AniMatCurveArray[26]=AniMatCurve26;
		AniMatCurveArray[27]=AniMatCurve27;
		AniMatCurveArray[28]=AniMatCurve28;
		AniMatCurveArray[29]=AniMatCurve29;
		AniMatCurveArray[30]=AniMatCurve30;
		AniMatCurveArray[31]=AniMatCurve31;

	}

	/// <summary>
	/// Rebuilds the list without the item at position i and keeps the order of the rest. An
	/// out-of-range i leaves every item in place.
	/// </summary>
	public virtual void RemoveItemFromList(int i)
	{
		MaterialPropertyControlItem[] _matCurveControlItemTMP = new MaterialPropertyControlItem[0];
		
		for(int __i = 0; __i < AniMatCurveControlItems.Length; __i++)
		{
			if(__i != i)
			{
				_matCurveControlItemTMP = (MaterialPropertyControlItem[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(MaterialPropertyControlItem), ((System.Array)(_matCurveControlItemTMP) ), ((System.Array)(new MaterialPropertyControlItem[]{AniMatCurveControlItems[__i]}) )) ;
			}
		}
		
		AniMatCurveControlItems = _matCurveControlItemTMP;
	}
	

	public UnityEngine.Vector4 AniMatCurve00;
	public UnityEngine.Vector4 AniMatCurve01;
	public UnityEngine.Vector4 AniMatCurve02;
	public UnityEngine.Vector4 AniMatCurve03;
	public UnityEngine.Vector4 AniMatCurve04;
	public UnityEngine.Vector4 AniMatCurve05;
	public UnityEngine.Vector4 AniMatCurve06;
	public UnityEngine.Vector4 AniMatCurve07;
	public UnityEngine.Vector4 AniMatCurve08;
	public UnityEngine.Vector4 AniMatCurve09;
	public UnityEngine.Vector4 AniMatCurve10;
	public UnityEngine.Vector4 AniMatCurve11;
	public UnityEngine.Vector4 AniMatCurve12;
	public UnityEngine.Vector4 AniMatCurve13;
	public UnityEngine.Vector4 AniMatCurve14;
	public UnityEngine.Vector4 AniMatCurve15;
	public UnityEngine.Vector4 AniMatCurve16;
	public UnityEngine.Vector4 AniMatCurve17;
	public UnityEngine.Vector4 AniMatCurve18;
	public UnityEngine.Vector4 AniMatCurve19;
	public UnityEngine.Vector4 AniMatCurve20;
	public UnityEngine.Vector4 AniMatCurve21;
	public UnityEngine.Vector4 AniMatCurve22;
	public UnityEngine.Vector4 AniMatCurve23;
	public UnityEngine.Vector4 AniMatCurve24;
	public UnityEngine.Vector4 AniMatCurve25;
	public UnityEngine.Vector4 AniMatCurve26;
	public UnityEngine.Vector4 AniMatCurve27;
	public UnityEngine.Vector4 AniMatCurve28;
	public UnityEngine.Vector4 AniMatCurve29;
	public UnityEngine.Vector4 AniMatCurve30;
	public UnityEngine.Vector4 AniMatCurve31;

	public UnityEngine.Vector4[] AniMatCurveArray;
	public int AniMatCurveCount;
	public MaterialPropertyControlItem[] AniMatCurveControlItems;
	public virtual void Main()
	{

	}
}
