/*
 * Holds one shake effect. Set picks a random unit direction and a fade rate, and Play starts at
 * full strength. Each Update writes shakeVector as a sine wave along that direction, scaled by a
 * strength that falls linearly until Stop clears it. As a struct it is copied by value, so the
 * owner must update its own field.
 */
using UnityEngine;

public struct Shake {
	
	public Vector3	shakeVector;
	private Vector3	shakeDir;
	private float	strength;
	private float	currentStrength;
	private float	shakeFrequency;
	private float	duration;
	private float	fadeSpeed;
	
	private bool	shake;

	
	public void Update() {
		if (shake) {
			
			ComputeShakeVector();
			
			// A shake started at zero strength never fades; it keeps playing with a zero vector
			// until Stop is called.
			if (currentStrength > 0.0f) {
				currentStrength -= fadeSpeed * Time.deltaTime;
				if (currentStrength <= 0.0f) {
					Stop();	
				}
			}
		}
	}
	
	private void ComputeShakeVector() {
		// The phase comes from time since the level loaded, so Play does not restart the wave.
		shakeVector = shakeDir * Mathf.Sin(Time.timeSinceLevelLoad * shakeFrequency) * currentStrength;
	}
	
	public void Set(float strength, float frequency, float duration) {
		shakeDir.x = Random.Range(-1.0f, 1.0f);
		shakeDir.y = Random.Range(-1.0f, 1.0f);
		shakeDir.z = Random.Range(-1.0f, 1.0f);
		shakeDir.Normalize();
		
		this.strength	= currentStrength = strength;
		shakeFrequency	= frequency;
		this.duration	= duration;
		// Example: strength 2 and duration 0.5 give a fade speed of 4 per second, which reaches
		// zero after 0.5 seconds.
		fadeSpeed		= strength / duration;
	}
	
	public void Play() {
		currentStrength	= strength;
		shake			= true;
	}
	
	public void Stop() {
		currentStrength	= 0.0f;
		shakeVector		= Vector3.zero;
		shake 			= false;
	}
	
	public bool IsPlaying() {
		return shake;
	}
	
    public override string ToString()
    {
        return "Vector: " + shakeVector.ToString() + " strength: " + currentStrength + " duration: " + duration;
    }
}
