using UnityEngine;

public class trigger : MonoBehaviour
{
    //The story manager affect this value to go ahead in story
    public bool isTriggered;

    //if the player enter in the trigger
    private void OnTriggerEnter(Collider other)
    {
        //if the player
        if (other.CompareTag("Player"))
        {
            if (gameObject.name == "SealedDoor")
            {
                StoryDungeon.GetUI().SetActive(true);
                StoryDungeon.timer = 0f;
                //tell to the player that the door is sealed
                StoryDungeon.TempText("This door is sealed by a meleficious spell.");
            }
            else
            {
                //go to the next state of the story manager
                StoryDungeon.currentState++;

                //chang the text with the actual state ui
                StoryDungeon.ChangeUI();

                //Ddstroy this tringger
                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player") && gameObject.name == "SealedDoor")
        {
            StoryDungeon.timer = 0f;
            StoryDungeon.TempText("You might be able to open\nit from the other way.");
        }
    }


}
