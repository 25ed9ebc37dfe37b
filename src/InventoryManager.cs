using UnityEngine;
using UnityEngine.UI;

public class InventoryManager : MonoBehaviour
{
    //the text UI lance
    [SerializeField] private Text textNbPotions;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }
}
