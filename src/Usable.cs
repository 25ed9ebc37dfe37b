/*
 * Base for interactables; each subclass decides what Use does and what it returns.
 */
using UnityEngine;

public abstract class Usable: MonoBehaviour
{
    public abstract bool Use();
}
