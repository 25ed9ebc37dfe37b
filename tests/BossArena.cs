/*
 * Builds the boss arena on top of the shared level. It adds a music source, a gate object with a
 * trigger box, a disabled cinematic camera and a grid, and a boss with its weapon, body-slam
 * sphere, hit box and behaviour. Private fields of the gate and boss scripts are filled through
 * Host.Set by name, so each string must match a field of that script. Level.Build runs first, and
 * the last line finds an object named Transition by name, so that object must exist by then.
 */
using UnityEngine;

// The level with the boss's arena to the player's left, as the boss scene holds it.
public static class BossArena
{
    public static void Build()
    {
        Level.Build();
        GameObject music = Level.Make("Music");
        music.AddComponent<AudioSource>();
        GameObject entry = Level.Make("BarreauxBoss", null, new Vector3(-8, 1, 0));
        Level.Box(entry, new Vector3(2, 4, 6), default, true);
        entry.AddComponent<AudioSource>();
        Camera cinematic = Level.Make("CinematicCamera", null, new Vector3(-15, 5, 0)).AddComponent<Camera>();
        // The cinematic camera starts disabled; the boss tests expect it to be the current camera
        // only while the entry cinematic runs.
        cinematic.enabled = false;
        BarreauxBoss gate = entry.AddComponent<BarreauxBoss>();
        Host.Set(gate, "Grid", Level.Make("Grid", null, new Vector3(-7, 2, 0)));
        Host.Set(gate, "cinematicCamera", cinematic);
        Host.Set(gate, "audioSource", music.GetComponent<AudioSource>());
        Host.Set(gate, "bossMusic", Level.Clip("BossMusic"));

        GameObject boss = Level.Make("Boss", null, new Vector3(-20, 0, 0));
        // The boss is built facing -90 degrees on y; the entry test expects it to face 90 once the
        // cinematic ends.
        boss.transform.rotation = Quaternion.Euler(0, -90, 0);
        boss.AddComponent<Rigidbody>().isKinematic = true;
        boss.AddComponent<UnityEngine.AI.NavMeshAgent>().stoppingDistance = 1.5f;
        boss.AddComponent<AudioSource>();
        GameObject weapon = Level.Make("Weapon", boss.transform, new Vector3(0, 1, 1.5f));
        // The weapon's trigger box starts disabled; the attack test expects it enabled only during
        // pattern 1 and disabled again in recovery.
        Level.Box(weapon, new Vector3(3, 2, 3), default, true).enabled = false;
        weapon.AddComponent<BossWeapon>();
        // BodySlam starts inactive; the BossBodySlamT and BossBodySlamF animation events switch it
        // on and off.
        GameObject slam = Level.Inactive("BodySlam", boss.transform);
        Level.Sphere(slam, 3).gameObject.AddComponent<BodySlam>();
        GameObject hitBox = Level.Make("HitBox", boss.transform);
        hitBox.tag = "BossHitBox";
        Level.Box(hitBox, new Vector3(2, 3, 2), new Vector3(0, 1.5f, 0), true);
        hitBox.AddComponent<BossHitBox>();
        BossComportment b = boss.AddComponent<BossComportment>();
        // Seven clips, Boss0 to Boss6: the tests expect Boss0 for a jump, Boss1 or Boss2 for an
        // attack, Boss3 to Boss5 for a hit and Boss6 on death.
        b.bossSounds = Level.Clips("Boss", 7);
        b.seismeFX = Level.Effect("SeismeFX").GetComponent<ParticleSystem>();
        b.bodySlam = slam;
        Host.Set(b, "bossAnim", boss.AddComponent<Animator>());
        Host.Set(b, "weapon", weapon);
        Host.Set(b, "fade", GameObject.Find("Transition").GetComponent<Animator>());
    }
}
