using UnityEngine;

public class fadeReset : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Animator>().SetBool("isFading", false);
    }
}
