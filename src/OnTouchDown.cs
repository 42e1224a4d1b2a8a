/*
 * Turns touches that begin this frame into raycasts from the main camera and sends OnMouseDown to
 * whatever they hit. When there are no touches, a Fire1 press is used instead.
 */
using UnityEngine;

public class OnTouchDown : MonoBehaviour {
	
	RaycastHit hit;
	Ray ray;
	
	void Awake() 
	{
		hit = new RaycastHit();
	}
	
	void Update()
	{
		if( Input.touchCount > 0 )	
		{
			for( int i = 0; i < Input.touchCount; ++i )
			{
				// Each touch in the Began phase casts its own ray, so several fingers can hit
				// several objects in one frame.
				if( Input.GetTouch( i ).phase.Equals( TouchPhase.Began ) )
				{
                ray = Camera.main.ScreenPointToRay( Input.GetTouch(i).position );
					if ( Physics.Raycast(ray, out hit) ) 
						hit.transform.gameObject.SendMessage ("OnMouseDown");
				}
			}
		}
		else
		{			
			if( VirtualPad.GetButtonDown( "Fire1" ) )
			{
                // The ray starts from the virtual mouse cursor's position.
                ray = Camera.main.ScreenPointToRay( GameGlobals.mouseCursor.pos );
				if ( Physics.Raycast(ray, out hit) ) 
					hit.transform.gameObject.SendMessage ("OnMouseDown");
			}
		}
	}
}
