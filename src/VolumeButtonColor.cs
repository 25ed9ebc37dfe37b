/*
 * Colours a volume step button each frame: it reads the mixer parameter named for its type from
 * the parent Options and shows yellow when its own value is at or below the current level, white
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeButtonColor : MonoBehaviour
{

    private Options options;

    [SerializeField] private audioEnum type;
    [SerializeField] private float value;
    private Image image;

    public enum audioEnum
    {
        MASTER,
        MUSIC,
        CHARACTER,
        SFX
    }


    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
        options = transform.GetComponentInParent<Options>();
    }

    // Update is called once per frame
    void Update()
    {
        string s = "";

        switch (type)
        {
            
            case audioEnum.MASTER:
                s = "Master";
                break;
            case audioEnum.MUSIC:
                s = "Music";
                break;
            case audioEnum.CHARACTER:
                s = "Player";
                break;
            case audioEnum.SFX:
                s = "SFX";
                break;
            default:
                return;
        }

        // Example: value -20 with Music at -10 gives yellow, and with Music at -30 gives white. If
        // the parameter cannot be read, the colour stays as it was.
        if (options.audioMixer.GetFloat(s, out float currentValue))
        {
            if (value <= currentValue)
            {
                image.color = Color.yellow;
            }
            else
            {
                image.color = Color.white;
            }
            
        }

        

    }
}
