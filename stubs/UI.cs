// Stand-in for Unity's UI (UnityEngine.UI), not the engine: Image, Text, Button and Slider with state, no drawing.
using System.Collections;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;

        // Moves the alpha to the target over the duration.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            StopAllCoroutines();
            StartCoroutine(Fade(alpha, duration, ignoreTimeScale));
        }

        IEnumerator Fade(float alpha, float duration, bool ignoreTimeScale)
        {
            float start = color.a, t = 0;
            while (t < duration)
            {
                t += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                Color c = color;
                c.a = start + (alpha - start) * Mathf.Clamp01(t / duration);
                color = c;
                if (t < duration) yield return null;
            }
        }
    }

    public class Image : Graphic
    {
        float fill = 1;
        public Sprite sprite { get; set; }
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    // A click is the host calling the method the scene wires to the button.
    public class Button : Selectable { }

    public class Slider : Selectable
    {
        public float value { get; set; }
    }
}
