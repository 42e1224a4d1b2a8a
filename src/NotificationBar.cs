/*
 * A persistent notification bar that shows a message for two seconds, then slides down and
 * disables itself. Only the first instance registers in GameGlobals.
 */
using UnityEngine;

public class NotificationBar : MonoBehaviour
{
	const float waitDuration = 2.0f;
	
	public Color textColor;
	
	public GUIText guiMessage;
	public GUITexture bar;
	
	Transform barTransform;
	Vector3 pos;
	
	bool hiding;
	float waitStartTime;

	void Awake()
	{
		guiMessage.text = string.Empty;
        guiMessage.material.color = textColor;
		
		barTransform = transform;
		// This keeps the bar alive across scene loads.
		DontDestroyOnLoad( this );
		
		if( GameGlobals.notificationBar == null )
			GameGlobals.notificationBar = this;
	}
	
	void Start () { }
	
	void Update ()
	{
		
		if( hiding )
		{
			pos = barTransform.position;
			// The bar drops 0.2 units per second, so from y=0 it reaches -1 in about 5 seconds.
			pos.y -= 0.2f * Time.deltaTime;
			barTransform.position = pos;
			
			// Hide(true) disables the component, which stops Update until the next Show.
			if( pos.y <= -1.0f )
				Hide( true );
		}
		else if( Time.time - waitStartTime >= waitDuration )
			Hide( false );
	}
	
	public void ShowText( string text )
	{
		guiMessage.text = text;
		Show();
	}
	
	public void Show()
	{	
		hiding = false;
		// Show puts the bar back at its start position at x=0.5, y=0.
		pos.x = 0.5f;
		pos.y = 0.0f;
		pos.z = 0.0f;
		barTransform.position = pos;
		
		// The wait timer restarts here, so each ShowText call gives the new text a full two
		// seconds before it slides away.
		waitStartTime = Time.time;
		
		guiMessage.enabled = true;
		bar.enabled = true;
		
		enabled = true;
	}
	
	public void Hide( bool immediate )
	{
		if( immediate )
		{
			guiMessage.enabled = false;
			bar.enabled = false;
			
			enabled = false;
		}
		else
		{
			hiding = true;
		}
	}
}
