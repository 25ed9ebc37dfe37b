using UnityEngine;

public class HitFeedBack : MonoBehaviour
{
    //the tag of the weaspon lance to trigger the effect
    [SerializeField] private string HitTag = "Weapon";

    //used for the effect time
    private float currentRate;

    //the material lance
    private Material material;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        //if the timer is beginning
        if (currentRate > 0)
        {
            currentRate -= Time.deltaTime;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        //if the colliding element is the lance is the weapon of the player
        if (collision.collider.CompareTag(HitTag))
        {
            //1 sec
            currentRate = 1;

            //if the object have a rigidbody
            if (GetComponent<Rigidbody>() != null)
            {
                //give him a force
                GetComponent<Rigidbody>().velocity += Vector3.back;
            }
            //if it don't have a rigidbody
            else
            {
                //translate the object
                transform.Translate(Vector3.back);
            }
        }
    }
}
