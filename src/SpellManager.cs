/*
 * A MonoBehaviour component with an empty body: no fields or methods.
 */
using UnityEngine;

public class SpellManager : MonoBehaviour
{
}
