using UnityEngine;

public class ActivateOnKeypress : MonoBehaviour
{
    // The key that boosts while it is held; aiming is on the right button.
    [SerializeField] private KeyCode activationKey = KeyCode.Mouse1;

    private bool boosted;

    void Update()
    {
        boosted = Input.GetKey(activationKey);
    }

    public bool returnBoosted()
    {
        return boosted;
    }
}
