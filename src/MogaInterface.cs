/*
 * Keeps one instance alive across scene loads and exposes it through a static field. It requires a
 * MogaInput component on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(MogaInput))]
public class MogaInterface : MonoBehaviour
{
	private static MogaInterface singleton;

	void Awake()
	{
		DontDestroyOnLoad(this);
		
		singleton = this;
	}

	// Use this for initialization
	void Start()
	{
		MapInput();
	}
	
	private void MapInput()
	{
	}
	
	public static bool ControllerConnected()
	{
		return false;
	}
}
