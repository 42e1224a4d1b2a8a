/*
 * Plays the game's music on the AudioSource attached to the same object and sets up the pool of
 * every GameSound field. It registers itself in GameGlobals.audioManager during Awake, so static
 * code such as GameGlobals.SetGameState can pause and resume all audio through
 * AudioListener.pause. The caller advances the music and listener fade-outs by calling them once
 * per frame.
 */
using UnityEngine;

public class GameAudioManager : MonoBehaviour 
{
	public AudioClip musicClip;
	public GameSound clickSound;
	public GameSound damageSound;
	public GameSound explosionSound;
	public GameSound scoreBonusSound;
	public GameSound noDamageSound;
	public GameSound playerShootSound;
	public GameSound dangerSound;
	public GameSound playerExplosionSound;
	public GameSound shieldMoveSound;
	public GameSound wooshSound;
	public GameSound boostSound;
	
	private AudioSource audioSource;
	
	private void Awake()
	{
		// AudioListener.volume is global and outlives a scene, so it is reset here in case
		// UpdateListenerFadeOut had brought it to zero earlier.
		AudioListener.volume = 1f;
		GameGlobals.audioManager = this;
		audioSource = GetComponent<AudioSource>();
	}
	
	private void Start()
	{
		clickSound.Initialize();
		damageSound.Initialize();
		explosionSound.Initialize();
		noDamageSound.Initialize();
		scoreBonusSound.Initialize();
		playerShootSound.Initialize();
		dangerSound.Initialize();
		playerExplosionSound.Initialize();
		shieldMoveSound.Initialize();
		wooshSound.Initialize();
		boostSound.Initialize();
		// Music volume is read from settings only when Start runs.
		audioSource.volume = GameSettings.musicVolume;
	}
	
	public void PlayMusic()
	{
		audioSource.clip = musicClip;
		audioSource.Play();
	}
	
	public void StopMusic()
	{
		audioSource.Stop();
	}
	
	public void UpdateListenerFadeOut()
	{
		// Meant to be called every frame. At 1 per second a full volume of 1 reaches zero in one
		// second; at 60 fps each call subtracts about 0.0167, and Max stops it at zero.
		AudioListener.volume = Mathf.Max(0f, AudioListener.volume - (1.0f * Time.deltaTime)); 
	}
	
	public void UpdateMusicFadeOut()
	{
		// Once the volume is zero the write is skipped. The rate is the same as the listener fade.
		if(audioSource.volume > 0f)
			audioSource.volume = Mathf.Max(0f, audioSource.volume - (1.0f * Time.deltaTime)); 
	}
	
	public void PauseAll()
	{
		AudioListener.pause = true;

	}
	
	public void ResumeAll()
	{
		AudioListener.pause = false;
	}
}
