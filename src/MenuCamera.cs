/*
 * Moves the camera sideways on a slow sine wave while keeping it aimed at target. Its height eases
 * toward the negative of x, and it adds a slowly eased roll about z.
 */
using UnityEngine;

public class MenuCamera : MonoBehaviour
{
	public Transform target;
	
	private Transform cameraTransform;
	private Vector3 cameraPos;
	private Vector3 rotation;
	private float zRotation;

	// Use this for initialization
	void Start()
	{
		cameraTransform = transform;
		cameraPos = cameraTransform.position;
	}
	
	// Update is called once per frame
	void Update()
	{
		cameraPos.x += Mathf.Sin(Time.timeSinceLevelLoad) * 0.005f;
		cameraPos.y = Mathf.Lerp(cameraPos.y, -cameraPos.x, 0.5f * Time.deltaTime);
		cameraTransform.position = cameraPos;
		cameraTransform.LookAt(target);
		
		zRotation -= Mathf.Sin(Time.timeSinceLevelLoad) * 0.005f;
		// LookAt has already set x and y for the aim, so only z is replaced, adding the roll
		// without changing the look direction.
		rotation.x = cameraTransform.eulerAngles.x;
		rotation.y = cameraTransform.eulerAngles.y;
		rotation.z = Mathf.Lerp(rotation.z, zRotation, 1.0f * Time.deltaTime);
		cameraTransform.eulerAngles = rotation;
	}
}
