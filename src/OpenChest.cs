using UnityEngine;

public class OpenChest : MonoBehaviour
{
    [SerializeField]
    private GameObject lid;
    [SerializeField]
    private GameObject[] loots;
    private bool open = false;
    private float t = 0;

    // Update is called once per frame
    void Update()
    {
        if (open)
        {
            t += Time.deltaTime;
            // The lid turns 60 degrees a second, so it reaches 72 degrees in 1.2 s.
            lid.transform.Rotate(Vector3.left * 60 * Time.deltaTime, Space.Self);
            if (t > 1.2f)
            {
                foreach (var loot in loots)
                {
                    // Every loot spawns at the same point, 0.1 above the chest origin.
                    Vector3 pos = transform.position + new Vector3(0, 0.1f, 0);
                    Quaternion rot = transform.rotation;
                    Instantiate(loot, pos, rot);
                }
                // Removes only this component, so the loot spawns once and the opened chest stays.
                Destroy(this);
            }
        }
    }

    public void SetOpen()
    {
        open = true;
    }
}
