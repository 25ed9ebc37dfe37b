/*
 * Swaps the spear held under this object on arrow keys, Up to entry 0 of lances and Down to entry
 * 1. Each swap destroys the current one and spawns a fresh copy parented here. Every frame the
 * held copy takes this object's rotation.
 */
using UnityEngine;

public class LanceSelected : MonoBehaviour
{
    public GameObject[] lances;
    public GameObject currentLance;
    int selectLance;
    
    // Start is called before the first frame update
    void Start()
    {
        selectLance = 0;
        currentLance.name = "Spear";
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKey(KeyCode.UpArrow)) {
            Destroy(currentLance);
            selectLance = 0;
            currentLance = Instantiate(lances[selectLance], transform.position, Quaternion.identity);
            currentLance.transform.SetParent(transform);
            currentLance.name = "Spear";
        }
        if(Input.GetKey(KeyCode.DownArrow)) {
            Destroy(currentLance);
            selectLance = 1;
            currentLance = Instantiate(lances[selectLance], transform.position, Quaternion.identity);
            currentLance.transform.SetParent(transform);
            currentLance.name = "Spear";
        }
        currentLance.transform.rotation = this.transform.rotation;
    }

    /// <summary>
    /// Returns the lances index last chosen, 0 or 1.
    /// </summary>
    public int returnSelectLance() {
        return selectLance;
    }
}
