using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerManager : MonoBehaviour
{
    // instance of the script to share value between all script and access the script fome another script
    public static PlayerManager instance;

    //the content of the player belt
    public int nbPotions;

    // the maximum value of potion
    public int maxPotions = 5;

    //the amount of health of the player
    public int healthPoint = 5;
    //the max amount of health
    public int maxHealthPoint = 20;

    //the gameover UI lance
    [SerializeField] private GameObject gameOverObject;

    //the UI of the player
    [SerializeField] private GameObject UI;
    //the potion text
    [SerializeField] private Text potionText;

    //the material of the lance
    [SerializeField] private Material material;

    //the UI of the spell lance
    [SerializeField] private Image spellUI;
    /*The array is in the ace of Player Manager 
    It's because the ui need the script, and the spell ui too
    They need the same array of sprites*/
    public Sprite[] spellIcons;

    //the cooldown uI lance
    [SerializeField] private Image cooldownUI;

    //the fx when player eat herb
    public GameObject HealFX;

    //if the player is dead
    public bool dead;

    //if the player win
    public bool win;

    //refresh rate before taking damage another time
    private float timer;
    private float wTimer;

    private void Awake()
    {
        //if it is the only script
        if (instance == null)
        {
            instance = this;
            //when player dont get dmg don't show damage effect
            material.SetInt("Boolean_D0DB39E", 0);
            DontDestroyOnLoad(gameObject);
            DontDestroyOnLoad(UI);

            //the player is not dead
            dead = false;
            win = false;
        }
        //if not
        else
        {
            //destroy the script and its UI
            Destroy(gameObject);
            Destroy(UI);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (win)
        {
            wTimer += Time.deltaTime;
        }
        if(wTimer >= 10)
        {
            wTimer = 0;
            win = false;
            Destroy(UI);
            Destroy(gameObject);
            Cursor.lockState = CursorLockMode.Confined;
            Cursor.visible = true;
            SceneManager.LoadScene("Credit");
        }

        //if the rate is begining
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }
        //to be able to check the first frame
        if (timer < 0)
        {
            //do nothing
        }
        //while the rate is running
        else if (timer < 0.1f)
        {
            //the player don't get dmg
            material.SetInt("Boolean_D0DB39E", 0);
        }

        //Set the text value with the potion amount
        potionText.text = nbPotions.ToString();
    }

    //when player take damage
    public void TakeDamage(int _dmg)
    {
        //if the rate is over
        if (timer <= 0)
        {
            //the material effect is active
            material.SetInt("Boolean_D0DB39E", 1);

            //retirer les dommages des pvs

            healthPoint -= _dmg;
            timer = 1;

            AudioManager.PlayerSounds playerSounds = AudioManager.instance.playerSounds;

            AudioManager.instance.playerSoundSource.PlayOneShot(playerSounds.hitSounds[UnityEngine.Random.Range(0, playerSounds.hitSounds.Length)]);

            //if the hp goes under or equal zero
            if (healthPoint <= 0)
            {
                //set the animation of the player to dead
                transform.GetChild(2).GetComponent<Controller2>().state = Controller2.PlayerState.DEATH;

                //the player is dead
                dead = true;
                //show the gameover
                gameOverObject.SetActive(true);
                //lauch the white fade
                gameOverObject.GetComponent<GameOver>().Dead();
            }
        }
    }

    public void InstantiateHealFX()
    {
        Vector3 pos = transform.GetChild(2).position;
        pos.y += 1;

        Destroy(Instantiate(HealFX, pos, Quaternion.identity, transform.GetChild(2)), 2);
    }

    public void ChangeSpellUI()
    {
        /* The activeSpell is check to get the current spell
         * the CurrentSPELL == n*/

        /*The current spell plus 1 is
         * the Index = (n + 1);*/

        spellUI.sprite = spellIcons[(int)transform.Find("3rdPersonController").GetComponent<Controller2>().activeSpell + 1];
        cooldownUI.sprite = spellIcons[(int)transform.Find("3rdPersonController").GetComponent<Controller2>().activeSpell + 1];
        
    }
}
