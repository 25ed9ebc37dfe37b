// The host's part: the scene's event system, last in the scene, which clicks the buttons typed since
// the last frame in its Update, calling what the scene wires to them.
using System.Collections.Generic;
using UnityEngine;

public class EventSystem : MonoBehaviour
{
    public static readonly List<System.Action> clicks = new List<System.Action>();

    void Update()
    {
        foreach (System.Action click in clicks.ToArray()) click();
        clicks.Clear();
    }
}
