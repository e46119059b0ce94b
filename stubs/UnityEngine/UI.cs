// Stand-in for Unity's UI (UnityEngine.UI): images, texts, sliders and buttons as plain state;
// CrossFadeAlpha fades the alpha over scaled time while the object is active.
namespace UnityEngine.UI
{
    public class CanvasRenderer
    {
        readonly Graphic graphic;
        internal CanvasRenderer(Graphic graphic) { this.graphic = graphic; }
        public float GetAlpha() => graphic.alpha;
    }

    public class Graphic : MonoBehaviour
    {
        internal float alpha = 1f;
        float fromAlpha, toAlpha, fadeTime, fadeLength;

        public CanvasRenderer canvasRenderer => new CanvasRenderer(this);

        /// <summary>Ends at once when the length is 0 or the object is inactive.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fromAlpha = this.alpha;
            toAlpha = alpha;
            fadeTime = 0f;
            fadeLength = gameObject.activeInHierarchy ? duration : 0f;
            if (fadeLength <= 0f) this.alpha = alpha;
        }

        void Update()
        {
            if (fadeTime >= fadeLength) return;
            fadeTime += Time.deltaTime;
            alpha = fromAlpha + (toAlpha - fromAlpha) * Mathf.Clamp01(fadeTime / fadeLength);
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}
