/*
 * Registers itself in GameGlobals as the menu audio manager and plays musicClip on its AudioSource
 * at the stored music volume. It also offers per-frame fade-outs and a global pause.
 */
using UnityEngine;

public class MenuAudioManager : MonoBehaviour
{	
	public AudioClip musicClip;
	
	public GameSound clickSound;
	
	private AudioSource audioSource;

	void Awake()
	{
		AudioListener.volume = 1;
		
		audioSource = GetComponent<AudioSource>();
		
		GameGlobals.menuAudioManager = this;
	}
	
	// Use this for initialization
	void Start()
	{
		clickSound.Initialize();
		
		ApplyVolumeChanges();
		PlayMusic();
	}
	
	public void ApplyVolumeChanges()
	{
		audioSource.volume = GameSettings.musicVolume;
		
		clickSound.Initialize();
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
		// Called once per frame, this lowers the listener volume by 1 per second, so from full
		// volume it reaches 0 in about one second. Mathf.Max keeps it from going negative.
		AudioListener.volume = Mathf.Max(0f, AudioListener.volume - 1.0f * Time.deltaTime);
	}
	
	public void UpdateMusicFadeOut()
	{
		if (audioSource.volume > 0)
		{
			audioSource.volume = Mathf.Max(0f, audioSource.volume - 1.0f * Time.deltaTime);
		}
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
