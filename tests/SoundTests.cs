/*
 * Checks sound and effect components by simulating input and physics, then reading what each
 * AudioSource played, its volume and object transforms. Covered are footsteps, the jump and death
 * sounds, the ball's roll and knock, rotating props, flame damage, the torch sound and hit
 * knockback. The helpers count clips by name prefix, walk with Z for a set time and build unit
 * boxes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests : Grotte
{
    /// <summary>
    /// Counts plays on the AudioManager's player source whose clip name starts with the prefix, so
    /// numbered variants of a clip all count.
    /// </summary>
    static int Played(string clip) { return Host.Played(AudioManager.instance.playerSoundSource).Count(c => c.name.StartsWith(clip)); }

    static void Walk(float seconds, float rest = 0)
    {
        Host.Hold(KeyCode.Z);
        Host.RunSeconds(seconds);
        Host.Release(KeyCode.Z);
        Host.RunSeconds(rest);
    }

    static GameObject Block(string name, Vector3 at, string tag = "Untagged")
    {
        GameObject go = Level.Make(name, null, at);
        go.tag = tag;
        Level.Box(go, Vector3.one);
        return go;
    }

    [Fact]
    public void StepsFollowTheWalkAndTheSprintWithOneJumpAndOneDeathCry()
    {
        Host.Hold(KeyCode.Z);
        Host.RunSeconds(1.75f);
        // If steps come at a fixed interval, 3 steps in 1.75 s put that interval between about
        // 0.44 and 0.58 s. The 1.1 s sprint plus the 0.2 s after release then adds 4 more, so
        // sprint steps come faster.
        Assert.Equal(3, Played("Footstep"));
        Host.Hold(KeyCode.LeftShift);
        Host.RunSeconds(1.1f);
        Host.Release(KeyCode.LeftShift);
        Host.Release(KeyCode.Z);
        Host.RunSeconds(0.2f);
        Assert.Equal(7, Played("Footstep"));
        Host.Press(KeyCode.Space);
        Host.RunSeconds(2);
        Assert.Equal(1, Played("Jump"));
        // 20 damage is expected to kill the player, since exactly one Death clip follows.
        PlayerManager.instance.TakeDamage(20);
        Host.RunSeconds(1);
        Assert.Equal(1, Played("Death"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void StandingStillRestartsTheStepInterval()
    {
        // Two 0.4 s walks add up to 0.8 s, past one walking interval as derived above. No step at
        // all therefore means the 0.2 s pause restarts the step timer.
        Walk(0.4f, 0.2f);
        Walk(0.4f);
        Assert.Equal(0, Played("Footstep"));
    }

    [Fact]
    public void TheRollFollowsTheBallsSpeedAndItKnocksOnAWallButNotOnTheGroundOrWhenSlow()
    {
        // Tagged so the balls' steady contact with the ground does not count as a knock, as the
        // slow ball's empty knock list shows.
        GameObject.Find("Ground").tag = "Ground";
        var sources = new AudioSource[4];
        Host.Build(() =>
        {
            for (int i = 0; i < 2; i++)
            {
                GameObject ball = Level.Make("Bille", null, new Vector3(5 * i, 0.5f, 27));
                Level.Sphere(ball, 0.5f, false);
                // Ball 0 starts at 1.2 × (1, 0, 1), about 1.70 units/s, and ball 1 at 0.5 × (1, 0,
                // 1), about 0.71. sources holds each ball's roll source and then its knock source,
                // so even indices are rolls.
                ball.AddComponent<Rigidbody>().velocity = new Vector3(1, 0, 1) * (1.2f - 0.7f * i);
                BilleSound sound = ball.AddComponent<BilleSound>();
                Host.Set(sound, "audioSourceRoll", sources[2 * i] = ball.AddComponent<AudioSource>());
                Host.Set(sound, "audioSourceFall", sources[2 * i + 1] = Level.Make("Fall", ball.transform).AddComponent<AudioSource>());
                sources[2 * i].clip = Level.Clip("Roll");
                sources[2 * i].loop = true;
                sources[2 * i].Play();
                sources[2 * i + 1].clip = Level.Clip("Knock");
            }
        });
        Host.RunSeconds(1);
        Assert.Equal(0.95f, sources[0].volume, 2);
        Assert.Empty(Host.Played(sources[1]));
        // By 5 s the fast ball has knocked once and its roll has stopped, with the volume left at
        // 0.7. The slow ball still rolls and has not knocked.
        Host.RunSeconds(4);
        Assert.False(sources[0].isPlaying);
        Assert.Single(Host.Played(sources[1]));
        Assert.Equal(0.7f, sources[0].volume, 2);
        Assert.True(sources[2].isPlaying);
        Assert.Empty(Host.Played(sources[3]));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PropsSpinTheirFlamesHurtAndTheTorchSoundFollowsItsFire()
    {
        GameObject spin = null, wheel = null, flames = null;
        Host.Build(() =>
        {
            (spin = Level.Make("Crystal", null, new Vector3(-6, 1, 0))).AddComponent<RotateAnimation>();
            (wheel = Level.Make("FireWheel", null, new Vector3(-6, 1, 6))).AddComponent<FireWheel>();
            (flames = Level.Make("Flames", wheel.transform, new Vector3(2, 0, 0))).AddComponent<ParticleSystem>();
            flames.AddComponent<FireDamage>();
        });
        TurnOnFire torch = GameObject.Find("Torch").GetComponent<TurnOnFire>();
        AudioSource sound = torch.GetComponent<AudioSource>();
        Host.RunSeconds(1);
        // After 1 s the crystal has turned 140° and the wheel 10°, that is 140 and 10 degrees per
        // second.
        Assert.Equal(140, spin.transform.eulerAngles.y, 1);
        Assert.Equal(10, wheel.transform.eulerAngles.y, 1);
        // A flame hit on the wall changes nothing, while a hit on the player leaves it at 18
        // health.
        Host.ParticleCollision(flames, GameObject.Find("Wall"));
        Host.ParticleCollision(flames, Player.gameObject);
        Assert.Equal(18, PlayerManager.instance.healthPoint);
        Assert.StartsWith("Fire", sound.clip.name);
        Assert.Equal(0, sound.volume);
        // Each time true is assigned, the torch switches state. The volume rises 0.6 per second up
        // to a cap of 1 while the torch is lit, then falls at the same rate once it is out, from 1
        // to 0.4.
        torch.interaction = true;
        Host.RunSeconds(1);
        Assert.True(torch.fireFX.isPlaying);
        Assert.Equal(0.6f, sound.volume, 2);
        Host.RunSeconds(1);
        Assert.Equal(1, sound.volume);
        torch.interaction = true;
        Host.RunSeconds(1);
        Assert.False(torch.fireFX.isPlaying);
        Assert.Equal(0.4f, sound.volume, 2);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void HitFeedBackPushesBackWhatTheWeaponHits()
    {
        Rigidbody body = null;
        GameObject post = null;
        Host.Build(() =>
        {
            // The dummy moves along +z at 2 toward the Weapon block 2 units ahead. With unit boxes
            // the faces meet after about 0.5 s, so at 0.3 s its speed is unchanged and by 1 s it
            // has been pushed back to −1.
            body = Block("Dummy", new Vector3(-10, 0.5f, 0)).AddComponent<Rigidbody>();
            body.gameObject.AddComponent<HitFeedBack>();
            body.velocity = new Vector3(0, 0, 2);
            Block("Weapon", new Vector3(-10, 0.5f, 2), "Weapon");
            (post = Block("Post", new Vector3(-14, 0.5f, 0))).AddComponent<HitFeedBack>();
            // The post has no Rigidbody, yet after the moving Blade reaches it, the post ends at z
            // −1.
            Block("Blade", new Vector3(-14, 0.5f, -2), "Weapon").AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 2);
        });
        Host.RunSeconds(0.3f);
        Assert.Equal(2, body.velocity.z, 2);
        Host.RunSeconds(0.7f);
        Assert.Equal(-1, body.velocity.z, 2);
        Assert.Equal(-1, post.transform.position.z, 2);
        Assert.Empty(Host.Errors);
    }
}
