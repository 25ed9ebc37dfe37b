using System.Collections.Generic;
using UnityEngine;

// The older movers on a player of the example's level, holding what their inspectors would give.
public static class PlayerScene
{
    // Controller in Controller2's place, given the same fields.
    public static Controller Controller(Controller2 player)
    {
        player.enabled = false;
        Controller old = player.gameObject.AddComponent<Controller>();
        foreach (string f in new[] { "layerMask", "selectedSpear", "spawnPointShot", "playerAnim", "stepRayUpper", "stepRayLower", "spellCooldownUI" })
            Host.Set(old, f, Host.Get<object>(player, f));
        return old;
    }

    // A PlayerComportement3 player: CharacterController, feet check, PlayerAnim, ActivateOnKeypress and a spear.
    public static PlayerComportement3 Comportement(Vector3 at)
    {
        GameObject body = Level.Make("Knight", null, at);
        body.AddComponent<CharacterController>();
        body.AddComponent<Animator>();
        PlayerComportement3 p = body.AddComponent<PlayerComportement3>();
        p.playerAnim = body.AddComponent<PlayerAnim>();
        p.activateOnKeypress = body.AddComponent<ActivateOnKeypress>();
        p.mainCamera = p.myCam = Camera.main;
        p.groundCheck = Level.Make("Feet", body.transform, Vector3.down).transform;
        p.groundMask = LayerMask.GetMask("Ground");
        p.spawnPointShot = Level.Make("Shot", body.transform, Vector3.forward);
        p.selectedSpear = Level.Make("Spear", body.transform, Vector3.right);
        Level.Box(p.selectedSpear, new Vector3(0.2f, 0.2f, 1.6f), default, true);
        p.selectedSpear.AddComponent<Spear>().TrailSpear = p.selectedSpear.AddComponent<ParticleSystem>();
        p.spells = new Spell[0];
        p.enemiesClose = new List<GameObject>();
        return p;
    }
}
