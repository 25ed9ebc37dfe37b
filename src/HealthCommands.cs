using UnityEngine;

public class HealthCommands : MonoBehaviour
{
    //receive the amount of dmg
    public void TakeDamage(int _amount)
    {
        //verify if the hp can go lower
        if (PlayerManager.instance.healthPoint - _amount >= 0)
        {
            //subtract the amount of dmg from the hp
            PlayerManager.instance.healthPoint -= _amount;
        }
        //if not, the hp stops at 0
        else
        {
            PlayerManager.instance.healthPoint = 0;
        }
    }

    //used when potion
    public void Heal(int _amount)
    {
        //if the hp is under the max hp
        if (PlayerManager.instance.healthPoint + _amount <= PlayerManager.instance.maxHealthPoint)
        {
            //the hp increase by the amount in paramter
            PlayerManager.instance.healthPoint += _amount;
        }
        //if not, the hp stops at the max hp
        else
        {
            PlayerManager.instance.healthPoint = PlayerManager.instance.maxHealthPoint;
        }
    }
}
