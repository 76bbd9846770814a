/*
 * Keeps a mesh-shaped particle effect going, in the editor as well as in play. On enable it adds a
 * mesh particle emitter and a particle renderer, by name, if they are missing. Each frame it calls
 * RandomizeUV, which staggers particle lifetimes when the first two particles are found in step.
 * UpdateMesh copies the parent's shared mesh into this object's MeshFilter and clears the emitted
 * particles so they restart from the new shape.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;



[Serializable]
[RequireComponent(typeof(MeshFilter))]
[ExecuteInEditMode]
public class ParticleVegetation : MonoBehaviour
{
	/// <summary>
	/// Forces UpdateMesh to recopy the parent mesh even when it has not changed; it is set back to
	/// false once used.
	/// </summary>
	public bool refresh;

	public virtual void Update()
	{
		ParticleEmitter mParticleEmitter = (object)GetComponent("MeshParticleEmitter") as ParticleEmitter;
		ParticleRenderer mParticleRenderer = (ParticleRenderer)GetComponent(typeof(ParticleRenderer));
		
		RandomizeUV();
	}

	public virtual void OnEnable()
	{
		if (!GetComponent("MeshParticleEmitter"))
		{
			gameObject.AddComponent("MeshParticleEmitter");
		}
		
		if (!GetComponent("ParticleRenderer"))
		{
			gameObject.AddComponent("ParticleRenderer");
		}
	}

	public virtual void OnDisable()
	{
		
	}


	public virtual void RandomizeUV()
	{
		Particle[] mParticles = gameObject.particleEmitter.particles;
		
		// At least two particles are needed for the comparison. Equal remaining energy in the
		// first two is the trigger; after randomizing they almost surely differ, so later frames
		// leave the array alone until the emitter brings them back in step.
		if (mParticles.Length > 1)
		{
			if (mParticles[0].energy == mParticles[1].energy)
			{
				int i = 0;
				Particle[] mParticle = mParticles;
				int mParticleLength = mParticle.Length;
				
				for (; i < mParticleLength; i++)
				{
					// Example: with startEnergy 5, each particle gets a remaining life somewhere
					// in [0.001, 5], so particles expire at staggered times instead of together.
					mParticle[i].energy = UnityEngine.Random.Range(0.001f, mParticle[i].startEnergy);
				}
				
				// Assigning the array back to the emitter is what applies the changed energies.
				gameObject.particleEmitter.particles = mParticles;
			}
		}
	}
	
	//when the parent's mesh changes, this function will update the mesh with the parent's mesh
	public virtual void UpdateMesh()
	{
		Mesh mFirst = ((MeshFilter)gameObject.GetComponent(typeof(MeshFilter))).sharedMesh;
		
		// Requires a parent transform that carries a MeshFilter.
		Mesh mNew = ((MeshFilter)transform.parent.gameObject.GetComponent(typeof(MeshFilter))).sharedMesh;
		
		if (mFirst != mNew || refresh)
		{
			
			refresh = false;
			
			((MeshFilter)gameObject.GetComponent(typeof(MeshFilter))).sharedMesh = mNew;

			((ParticleEmitter)gameObject.GetComponent(typeof(ParticleEmitter))).ClearParticles();
		}
	}

	public virtual void Main()
	{}

}
