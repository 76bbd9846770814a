/*
 * Switches GameObjects and Behaviours on or off, or destroys them, depending on the platform the
 * app runs on and the current quality level. DoBehaving runs in Awake and again in every Update,
 * so the enabled and active states are reapplied each frame. For every entry in platforms that
 * equals Application.platform, the chosen effect is applied to each non-null behaviour, then to
 * each listed GameObject, plus this object when isThisGameObjectAffected is set. With enable the
 * target is on only when IsQualityMatch(qualityFilter[i]) holds, with disable it is on only when
 * it does not, and with destroy the target is removed with DestroyImmediate. qualityFilter is
 * indexed in parallel with platforms.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;




[Serializable]
public class PlatformDependentBehaviour : MonoBehaviour
{
	/// <summary>
	/// An empty list, the default, means DoBehaving matches nothing and changes nothing.
	/// </summary>
	public RuntimePlatform[] platforms = new RuntimePlatform[0];
	
	public GameObject[] affectedGameObjects = new GameObject[1];
	
	public Behaviour[] affectedBehaviours = new Behaviour[1];
	
	public PlatformDependentBehaviourEffect effect = PlatformDependentBehaviourEffect.disable;
	
	/// <summary>
	/// qualityFilter[i] is the quality rule for platforms[i]. It must hold an entry for every index
	/// that matches, whenever enable or disable reaches a non-null target.
	/// </summary>
	public PlatformDependentBehaviourQuality[] qualityFilter;
	
	/// <summary>
	/// When true, this object is added to the affected GameObjects. With enable or disable it can
	/// deactivate itself, after which Unity stops calling its Update.
	/// </summary>
	public bool isThisGameObjectAffected = true;



	public virtual void Awake()
	{
		DoBehaving();
	}

	public virtual void Update()
	{
		// Reapplying every frame overrides any other code that changes the same enabled or active
		// flags.
		DoBehaving();
	}

	public virtual void DoBehaving()
	{
		int i = 0;
		RuntimePlatform[] mPlatform = platforms;
		int mPlatformLength = mPlatform.Length;
		Behaviour[] mAffectedBehaviour;
		int mAffectedBehaviourLength;
		GameObject[] mSecondGroup;
		
		for (; i < mPlatformLength; i++)
		{
			// If the same platform appears more than once, each matching entry is applied in turn,
			// so the last one decides the final state.
			if (Application.platform == mPlatform[i])
			{
				int j = 0;
				mAffectedBehaviour = affectedBehaviours;
				mAffectedBehaviourLength = mAffectedBehaviour.Length;
				
				for (; j < mAffectedBehaviourLength; j++)
				{
					if (mAffectedBehaviour[j])
					{
						PlatformDependentBehaviourEffect mEffect = effect;
						
						if (mEffect == PlatformDependentBehaviourEffect.enable)
						{
							// Example: effect enable, filter high. At quality level 5 the
							// behaviour is enabled; at level 3 it is disabled.
							mAffectedBehaviour[j].enabled = IsQualityMatch(qualityFilter[i]);
						}
						else if (mEffect == PlatformDependentBehaviourEffect.disable)
						{
							mAffectedBehaviour[j].enabled = !IsQualityMatch(qualityFilter[i]);
						}
						else if (mEffect == PlatformDependentBehaviourEffect.destroy)
						{
							// A destroyed component then tests false, so later passes skip its
							// slot.
							DestroyImmediate(mAffectedBehaviour[j]);
						}
					}
				}
				
				mSecondGroup = affectedGameObjects;
				
				//add 'this' gameobject to the list of affected gameObjects
				if (isThisGameObjectAffected)
				{
					// Builds a new array holding the listed objects followed by this object.
					// affectedGameObjects itself is not changed, so this object is not added again
					// on the next call.
					mSecondGroup = ((GameObject[])(RuntimeServices.AddArrays(typeof(GameObject), ((Array)(mSecondGroup)), ((Array)(new GameObject[]{gameObject})))));
				}
				
				int k = 0;
				GameObject[] mAffectedGameObject = mSecondGroup;
				int mAffectedGameObjectLength = mAffectedGameObject.Length;
				
				for (; k < mAffectedGameObjectLength; k++)
				{
					if (mAffectedGameObject[k])
					{
						PlatformDependentBehaviourEffect mEffect2 = effect;
						
						if (mEffect2 == PlatformDependentBehaviourEffect.enable)
						{
							mAffectedGameObject[k].SetActive(IsQualityMatch(qualityFilter[i]));
						}
						else if (mEffect2 == PlatformDependentBehaviourEffect.disable)
						{
							mAffectedGameObject[k].SetActive(!IsQualityMatch(qualityFilter[i]));
						}
						else if (mEffect2 == PlatformDependentBehaviourEffect.destroy)
						{
							DestroyImmediate(mAffectedGameObject[k]);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Maps each quality category to the levels it accepts: low to 1, medium to 3, high to 5,
	/// mediumAndLow to 1 or 3, and mediumAndHigh to 3 or 5. Any other level fails every listed
	/// category, and a category value not listed here leaves the answer true.
	/// </summary>
	public virtual bool IsQualityMatch(PlatformDependentBehaviourQuality q)
	{
		bool mAnswer = true;
		PlatformDependentBehaviourQuality mPlatformDependentBehaviourQuality = q;
		
		if (mPlatformDependentBehaviourQuality == PlatformDependentBehaviourQuality.mediumAndHigh)
		{
			bool mCompare = QualitySettings.GetQualityLevel() == 5;
			
			if (!(mCompare))
			{
				mCompare = QualitySettings.GetQualityLevel() == 3;
			}
			mAnswer = mCompare;
		}
		else if (mPlatformDependentBehaviourQuality == PlatformDependentBehaviourQuality.mediumAndLow)
		{
			bool mCompare2 = QualitySettings.GetQualityLevel() == 1;
			
			if (!(mCompare2))
			{
				mCompare2 = QualitySettings.GetQualityLevel() == 3;
			}
			mAnswer = mCompare2;
		}
		else if (mPlatformDependentBehaviourQuality == PlatformDependentBehaviourQuality.medium)
		{
			mAnswer = QualitySettings.GetQualityLevel() == 3;
		}
		else if (mPlatformDependentBehaviourQuality == PlatformDependentBehaviourQuality.high)
		{
			mAnswer = QualitySettings.GetQualityLevel() == 5;
		}
		else if (mPlatformDependentBehaviourQuality == PlatformDependentBehaviourQuality.low)
		{
			mAnswer = QualitySettings.GetQualityLevel() == 1;
		}
		return mAnswer;
	}

	public virtual void Main()
	{}

}
