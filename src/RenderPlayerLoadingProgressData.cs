/*
 * Holds the UI references of a loader object (canvas, bar image, category icon, camera) and a
 * table of logo sprites keyed by category type. SetupLogo stores the category and project IDs,
 * asks serializedData for the matching category type, and shows the first fitting sprite in
 * categoryIconImage. In the editor, ticking setupLogo applies the stored IDs once; in play mode
 * Update returns at once. Destroying the component turns every screen autorotation direction back
 * on.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;



[Serializable]
public class RenderPlayerLoadingProgressLogoData
{
	public Sprite sprite;

	public RenderPlayerMenuSyntheticCategoryType categoryType;
}





/// <summary>
/// Render player loading progress data.
/// Place it on the root of the loader object
/// </summary>
[Serializable]
[ExecuteInEditMode]
public class RenderPlayerLoadingProgressData : MonoBehaviour
{
	public Canvas canvas;
	
	public Image progressBarImage;
	
	public Image categoryIconImage;
	
	public kCameraControl cameraControl;
	
	public string mainCategoryId;

	public string subCategoryId;

	public string projectId;

	/// <summary>
	/// Editor trigger: Update runs SetupLogo once from the fields below and then clears it.
	/// </summary>
	public bool setupLogo = false;
	
	public RenderPlayerLoadingProgressLogoData[] logoData = new RenderPlayerLoadingProgressLogoData[0];



	public SerializableRenderPlayerMenuProjectLogoData serializedData;

	public virtual void Awake()
	{

	}
	
	public virtual void OnDestroy()
	{
		// All four orientations are allowed again once the loader is gone.
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = true;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
	}
	
	public virtual void Update()
	{
		if (Application.isPlaying)
		{
			return;
		}
		
		if (setupLogo)
		{
			SetupLogo(mainCategoryId, subCategoryId, projectId);
			setupLogo = false;
		}
	}
	
	/// <summary>
	/// Loosely typed entry point: the first three arguments are coerced to strings through the Boo
	/// runtime and any extra ones are ignored. With fewer than three, only a message is printed and
	/// nothing changes.
	/// </summary>
	public virtual void SetupLogo(params object[] @params)
	{
		if (@params.Length >= 3)
		{
			RenderPlayerLoadingProgressData renderPlayerLoadingProgressData = this;
			object obj = @params[0];
			
			if (!(obj is string))
			{
				obj = RuntimeServices.Coerce(obj, typeof(string));
			}
			
			renderPlayerLoadingProgressData.mainCategoryId = (string)obj;
			RenderPlayerLoadingProgressData renderPlayerLoadingProgressData2 = this;
			object obj2 = @params[1];
			
			if (!(obj2 is string))
			{
				obj2 = RuntimeServices.Coerce(obj2, typeof(string));
			}
			
			renderPlayerLoadingProgressData2.subCategoryId = (string)obj2;
			RenderPlayerLoadingProgressData renderPlayerLoadingProgressData3 = this;
			object obj3 = @params[2];
			
			if (!(obj3 is string))
			{
				obj3 = RuntimeServices.Coerce(obj3, typeof(string));
			}
			
			renderPlayerLoadingProgressData3.projectId = (string)obj3;
			// The fields are strings, so this resolves to the string overload below.
			SetupLogo(mainCategoryId, subCategoryId, projectId);
		}
		else
		{
			print("params.Length < 3");
		}
	}

	public virtual void SetupLogo(string _mainCategoryId, string _subCategoryId, string _projectId)
	{
		mainCategoryId = _mainCategoryId;
		subCategoryId = _subCategoryId;
		projectId = _projectId;
		
		// Without serializedData the IDs are stored but the icon is left as it is.
		if (serializedData)
		{
			RenderPlayerMenuSyntheticCategoryType mType = serializedData.GetCategoryType(mainCategoryId, subCategoryId, projectId);
			
			RenderPlayerLoadingProgressLogoData[] mLogoData = logoData;
			int mLogoDataLength = mLogoData.Length;
			int i;
			i = 0;
			
			for(; i < mLogoDataLength; i++)
			{
				if (mLogoData[i].categoryType == mType)
				{
					// For a non-Custom type the first entry of that type wins. For Custom the
					// sprite name must equal projectId, e.g. projectId "p1" needs a sprite named
					// "p1".
					if (mType != RenderPlayerMenuSyntheticCategoryType.Custom || (mType == RenderPlayerMenuSyntheticCategoryType.Custom && mLogoData[i].sprite != null && mLogoData[i].sprite.name == projectId))
					{
						// A matching entry without a sprite still ends the search and leaves the
						// current icon in place.
						if ((bool)(mLogoData[i].sprite))
						{
							categoryIconImage.sprite = mLogoData[i].sprite;
						}
						break;
					}
				}
			}
		}
	}

	public virtual void Main()
	{}

}
