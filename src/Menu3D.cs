/*
 * Base menu. Start makes this menu the owner of each item, and Show and Hide toggle the component
 * and forward to every item. Subclasses override Initialize and the click handlers.
 */
using UnityEngine;

public class Menu3D : MonoBehaviour
{
	public MenuItem3D[] items;

	public Menu3D() {}
	public Menu3D(System.UIntPtr dummy) : base(dummy) {}

	protected virtual void Start ()
	{
		for( int i = 0; i < items.Length; ++i )
			items[ i ].owner = this;
	}
	
	public virtual void Initialize() {}
	
	public virtual void Hide()
	{
		enabled = false;
		
		for( int i = 0; i < items.Length; ++i )
			items[ i ].Hide();
	}
	
	public virtual void Show()
	{
		enabled = true;
		
		for( int i = 0; i < items.Length; ++i )
			items[ i ].Show();
	}
	
	public virtual void OnButtonClick( Button3D button ) {}
	public virtual void OnCheckBoxClick( CheckBox3D checkBox ) {}
}
