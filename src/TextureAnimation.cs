/*
 * Swaps a material's main texture through frames, advancing one frame each time frameDuration
 * elapses. Whether the component is enabled decides whether it plays. It is also disabled while
 * off screen.
 */
using UnityEngine;

public class TextureAnimation : MonoBehaviour
{
	public	bool			autoPlay 			= true;
	public	Texture2D[]		frames;
	public	float			frameDuration		= 0.2f;
			TextureAnimationStates currentState;
	public	bool			loop				= true;
	public	int				materialIndex; 
			Material		material;
			float			elapsedFrameTime;
			int				currentFrame;

	void Start()
	{
		currentFrame		= 0;
		// materialIndex must be a valid index into this renderer's materials, and frames must be
		// non-empty.
		material 			= renderer.materials[materialIndex];
		material.mainTexture 	= frames[currentFrame];
		if(autoPlay == true)	Play();
		else					Stop();
	}

	void Update()
	{
		// Elapsed time resets to zero rather than carrying over. Each frame therefore lasts at
		// least frameDuration plus one update.
		if(elapsedFrameTime >= frameDuration)
		{
			NextFrame();
			elapsedFrameTime = 0.0f;
		}
		else
		{
			elapsedFrameTime += Time.deltaTime;
		}
	}

	void NextFrame()
	{
		currentFrame ++;
		if(currentFrame >= frames.Length)
		{
			if(loop == true)
			{
				currentFrame = 0;
				material.mainTexture = frames[currentFrame];
			}
			else
			{
				// Without loop, reaching the end stops playback and shows frame 0 again.
				Stop();
			}
		}
		else
		{
			material.mainTexture = frames[currentFrame];
		}
	}

	public void Stop()
	{
		currentState = TextureAnimationStates.STOPPED;
		SetFrame(0);
		// Disabling stops Update, so no further frames advance until Play re-enables it.
		enabled = false;
	}

	public void Play()
	{
		currentState = TextureAnimationStates.PLAYING;
		enabled = true;
	}

	public void SetFrame(int frame)
	{
		material.mainTexture = frames[frame];
	}

	/// <summary>
	/// Visibility callbacks pause updates off screen; becoming visible re-enables only when the
	/// state is PLAYING.
	/// </summary>
	void OnBecameVisible()
	{
		if(currentState == TextureAnimationStates.PLAYING)
		{
			enabled 				= true;
		}
	}

	void OnBecameInvisible()
	{
		enabled = false;
	}
}
