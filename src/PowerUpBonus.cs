/*
 * Holds a weapon; setting BonusWeapon also shows that weapon's icon texture.
 */
using UnityEngine;

public class PowerUpBonus : BonusRing {
	
	private	Weapon	weapon;

	public Weapon BonusWeapon {
		set {
			weapon = value;
			// Updating icon texture
			iconRenderer.material.mainTexture	= weapon.iconTexture;
		}
		get {
			return weapon;
		}
	}
}
