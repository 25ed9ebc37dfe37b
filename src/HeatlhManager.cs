using UnityEngine;
using UnityEngine.UI;

public class HeatlhManager : MonoBehaviour
{
    [SerializeField] private Image[] heartImgs;

    private int lastHealth;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        //if the hp is different to the last hp
        if (lastHealth != PlayerManager.instance.healthPoint)
        {
            int i = 0;
            //for each heart of max health of the player
            for (int j = 0; j < PlayerManager.instance.maxHealthPoint / 4; j++)
            {
                //set the heart as unfilled
                heartImgs[j].fillAmount = 0;
            }
            //reset the lenght,
            //array can't be modified, we have to create an integrer to loop the for
            i = 0;

            //filled each heart of health of the player
            for (; i < PlayerManager.instance.healthPoint / 4; i++)
            {
                heartImgs[i].fillAmount = 1;
            }

            //if the half of the heart is filled
            if (i * 4 != PlayerManager.instance.maxHealthPoint)
            {
                heartImgs[i].fillAmount = (PlayerManager.instance.healthPoint - (i * 4)) / 4.0f;
            }
        }
    }
}
