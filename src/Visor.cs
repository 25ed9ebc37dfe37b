using UnityEngine;

public class Visor : MonoBehaviour
{
    public float mouseSensitivity = 100f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
