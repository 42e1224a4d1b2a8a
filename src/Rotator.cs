/*
 * Spins its object every frame by axisSpeed degrees per second about each local axis, and switches
 * itself off while no camera renders it.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    public Vector3 axisSpeed;
    
    private Transform objTransform;
    
    void Awake()
    {
        objTransform = transform;
    }
    
    void Update()
    {
        objTransform.Rotate(axisSpeed.x*Time.deltaTime, axisSpeed.y*Time.deltaTime, axisSpeed.z*Time.deltaTime);
    }

    void OnBecameVisible()
    {
        enabled = true;
    }

    void OnBecameInvisible()
    {
        enabled = false;
    }
}
