/*
 * Keeps a fixed pool of AudioSource instances for each sound, so the same clip can play up to
 * maxSources times at once. Initialize must run before any play call, because the pool array is
 * created only there, and it can run again to reapply volume, pitch and clip. Play reuses the
 * first idle source and restarts source 0 when all are busy. PlayIndex returns the index of the
 * source it used, so the caller can move or stop that one instance.
 */
using UnityEngine;

[System.Serializable]
public class GameSound
{
	public float volume = 1f;
	public float pitch = 1f;
	public AudioSource audioSourcePrefab;
	public int maxSources;
	public AudioClip clip;
	public bool randomPitch;
	public float minPitch;
	public float maxPitch;
	private AudioSource[] audioSources;

	public void Initialize()
	{
		if(audioSources == null)
		{
			// Play falls back to source 0, so it needs maxSources to be at least 1.
			audioSources = new AudioSource[maxSources];
		}
		
		for(int i = 0; i < audioSources.Length; ++i)
		{
			if(audioSources[i] == null)
			{
				audioSources[i] = Object.Instantiate(audioSourcePrefab, Vector3.zero, Quaternion.identity) as AudioSource;
			}
			// The effective volume is the sound's own volume times the global setting, for example
			// 0.5 × 1 = 0.5. It is 0 when sound is switched off in the options.
			audioSources[i].volume = this.volume * GameSettings.soundVolume;
			audioSources[i].pitch = this.pitch;
			audioSources[i].clip = this.clip;
		}
	}
	
	public void ApplyChanges()
	{
		for(int i = 0; i < audioSources.Length; ++i)
		{
			audioSources[i].clip = this.clip;
			// Scaled by the global sound volume, as in Initialize.
			audioSources[i].volume = this.volume * GameSettings.soundVolume;
			audioSources[i].pitch = this.pitch;
		}
	}
	
	public void Play(Vector3 position)
	{
		for(int i = 0; i < audioSources.Length; ++i)
		{
			if(!audioSources[i].isPlaying)
			{
				if(randomPitch)
				{
					// The random pitch overwrites the fixed pitch on this source and stays until
					// ApplyChanges or Initialize sets it back.
					audioSources[i].pitch = Random.Range(minPitch,maxPitch);
				}
				
				audioSources[i].transform.position = position;
				audioSources[i].Play();
				return;
			}
		}
		// force play on the first source
		audioSources[0].transform.position = position;
		audioSources[0].Play();
	}
	
	public int PlayIndex(Vector3 position)
	{
		for(int i = 0; i < audioSources.Length; ++i)
		{
			if(!audioSources[i].isPlaying)
			{
				if(randomPitch)
				{
					audioSources[i].pitch = Random.Range(minPitch,maxPitch);
				}
				
				audioSources[i].transform.position = position;
				audioSources[i].Play();
				return i;
			}
		}
		// -1 means every source is busy and nothing played. Callers must not pass it to
		// StopInstance or SetInstancePosition.
		return -1;
	}

	public void StopInstance(int index)
	{
		audioSources[index].Stop();
	}

	public void SetInstancePosition(int index, Vector3 pos)
	{
		audioSources[index].transform.position = pos;
	}
}
