/*
 * Public methods with no parameters that turn on melee damage, play spear and boss effects, toggle
 * the boss body-slam object and pick random attack and boss sounds. Start finds the player and
 * boss once. In a scene without a boss, reading its AudioSource throws, the catch returns, and
 * boss and audioSourceBoss stay null.
 */
using UnityEngine;

public class EventFunctions : MonoBehaviour
{
    private Controller2 player;
    private BossComportment boss;
    private AudioSource audioSourceBoss;

    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Controller2>();
        try
        {
            boss = FindObjectOfType<BossComportment>();
            audioSourceBoss = boss.GetComponent<AudioSource>();
        }
        catch (System.NullReferenceException)
        {
            return;
        }  
    }

    public void CallCanDamage()
    {
        player.selectedSpear.GetComponent<Spear>().canDamage(true);
        // Integer Random.Range excludes the upper bound, so this picks index 0 or 1. The same rule
        // gives two choices in PlaySoundAttackBoss and three in PlaySoundHitBoss.
        int random = Random.Range(0, 2);
        AudioManager.instance.playerSoundSource.PlayOneShot(AudioManager.instance.playerSounds.attackSounds[random]);
    }

    public void BossBodySlamT()
    {
        boss.bodySlam.SetActive(true);
    }

    public void BossBodySlamF()
    {
        boss.bodySlam.SetActive(false);
    }

    public void PlayWaveFX()
    {
        player.selectedSpear.GetComponent<Spear>().WaveAttack.Play();
    }

    public void PlayTrailFX()
    {
        player.selectedSpear.GetComponent<Spear>().SpearAttack.Play();
    }

    public void PlayWaveBossFX()
    {
        boss.InstantiateWaveFX();
    }

    public void PlaySoundJumpBoss()
    {
        // bossSounds is used by fixed index: 0 for the jump, 1 and 2 for attacks, and 3 to 5 for
        // hits.
        audioSourceBoss.clip = boss.bossSounds[0];
        audioSourceBoss.Play();
    }

    public void PlaySoundAttackBoss()
    {
        int random = Random.Range(0, 2);
        if(random == 0)
        {
            audioSourceBoss.clip = boss.bossSounds[1];
            audioSourceBoss.Play();
        }
        else if(random == 1)
        {
            audioSourceBoss.clip = boss.bossSounds[2];
            audioSourceBoss.Play();
        }
    }

    public void PlaySoundHitBoss()
    {
        int random = Random.Range(0, 3);
        if (random == 0)
        {
            audioSourceBoss.clip = boss.bossSounds[3];
            audioSourceBoss.Play();
        }
        else if (random == 1)
        {
            audioSourceBoss.clip = boss.bossSounds[4];
            audioSourceBoss.Play();
        }
        else
        {
            audioSourceBoss.clip = boss.bossSounds[5];
            audioSourceBoss.Play();
        }
            
    }
}
