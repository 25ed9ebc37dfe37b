/*
 * Heals the player by the given amount, capped at maximum health. It returns false without healing
 * when health is already full, and HealGrass relies on that to keep the pickup.
 */
using UnityEngine;

public class Heal
{
    public static bool healPlayer(int _value)
    {
        if (PlayerManager.instance.healthPoint < PlayerManager.instance.maxHealthPoint)
        {
            PlayerManager.instance.InstantiateHealFX();
            PlayerManager.instance.healthPoint += _value;
            if (PlayerManager.instance.healthPoint > PlayerManager.instance.maxHealthPoint)
            {
                PlayerManager.instance.healthPoint = PlayerManager.instance.maxHealthPoint;
            }
            return true;
        }
        return false;
    }
}
