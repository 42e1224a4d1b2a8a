/*
 * Base for menu elements. Menu3D.Start sets owner; Show and Hide do nothing here.
 */
using UnityEngine;

public class MenuItem3D : MonoBehaviour
{
	[HideInInspector]
	public Menu3D owner;

	public MenuItem3D() {}
	public MenuItem3D(System.UIntPtr dummy) : base(dummy) {}
	
	public virtual void Hide() {}
	public virtual void Show() {}
}
