using UnityEngine;
using UnityEngine.UI;

public class Fade : MonoBehaviour
{
    [SerializeField] private Image imageFade;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void FadeIn()
    {
        imageFade.CrossFadeAlpha(0, 1, false);
    }
    public void FadeOut()
    {
        imageFade.CrossFadeAlpha(1, 1, false);
    }
}
