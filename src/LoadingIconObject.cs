/*
 * A spinning loading indicator that registers itself in GameGlobals during Awake and hides itself
 * in Start.
 */
using UnityEngine;

public class LoadingIconObject : MonoBehaviour
{
	public Renderer iconRenderer;
	
	Transform objectTransform;
	bool visible;
	
	public bool Visible { get { return visible; } }
	
	void Awake()
	{
		useGUILayout = false;
		objectTransform = transform;
		GameGlobals.loadingIcon = this;
		// This is set true so that the Hide call in Start gets past its guard and actually
		// disables the icon.
		visible = true;
	}
	
	void Start()
	{
		Hide();
	}
	
	public void SetParentCamera( Camera parent )
	{
		Vector3 pos = parent.transform.position;
		// The icon is offset along world z by the near-plane distance plus one, then parented so
		// it follows the camera.
		pos.z += parent.near + 1.0f;
		
		objectTransform.position = pos;
		
		objectTransform.parent = parent.transform;
	}
	
	void Update ()
	{
		objectTransform.Rotate( 0.0f, 0.0f, -200.0f * Time.deltaTime );
	}
	
	public void Hide()
	{
		if( !visible )
			return;
		
		iconRenderer.enabled = false;
		// Disabling the component also stops the Update rotation while the icon is hidden.
		enabled = false;
		
		visible = false;
	}
	public void Show()
	{
		if( visible )
			return;
		
		iconRenderer.enabled = true;
		enabled = true;
		
		visible = true;
	}
}
