using System;
using UnityEngine;

/**
* ParticleAndSoundPlayer: plays one of its sounds (the drill of a screw) and its particles with it.
*/
[Serializable]
public class ParticleAndSoundPlayer : MonoBehaviour
{
	public AudioSource[] sounds = new AudioSource[0];
	public ParticleEmitter[] particles = new ParticleEmitter[0];


	public virtual void DoSounds(int _index)
	{
		if (_index >= 0 && _index < sounds.Length && sounds[_index])
			sounds[_index].Play();
		for (int i = 0; i < particles.Length; i++)
			if (particles[i])
				particles[i].Emit();
	}
}
