/*
 * Base for spells with a short and a long cast that report success; maxCooldown defaults to three.
 */
using UnityEngine;

public abstract class Spell: MonoBehaviour
{
    public GameObject spellEffect;
    public float maxCooldown = 3;
    protected Controller2 playerController;

    public abstract bool ShortSpell();
    public abstract bool LongSpell();
}
