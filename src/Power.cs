using UnityEngine;

// The class power a player picks in the loadout (GameManager.Trap/Wall/Laser).
public enum Power
{
    trap,
    shield,
    laser
}
