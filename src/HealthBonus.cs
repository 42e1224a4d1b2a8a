/*
 * A bonus ring that also carries a health amount, 10 by default.
 */
using UnityEngine;

public class HealthBonus : BonusRing
{
    public float healthPoints = 10;
}
