/*
 * Holds an Inspector-editable text note and has no runtime behaviour.
 */
using UnityEngine;

public class Commentaire : MonoBehaviour
{
    [SerializeField]
    private string commentaire;
}
