// Stand-in for the Unity engine's UI components (plain .NET replacement; not the engine).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        private static Material sDefaultMaterial;

        private Material mMaterial;

        public virtual bool raycastTarget { get; set; } = true;

        public virtual Color color { get; set; } = Color.white;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        // The one default material shared by all graphics.
        public virtual Material defaultMaterial
        {
            get
            {
                if (sDefaultMaterial == null)
                {
                    sDefaultMaterial = new Material(Shader.Find("UI/Default"));
                }
                return sDefaultMaterial;
            }
        }

        // Without a material of its own, a graphic uses the default material.
        public virtual Material material
        {
            get
            {
                if (mMaterial != null)
                {
                    return mMaterial;
                }
                return defaultMaterial;
            }
            set
            {
                mMaterial = value;
            }
        }

        /// <summary>
        /// Always null in this stub, while Unity's Graphic returns its shared white texture.
        /// </summary>
        public virtual Texture mainTexture
        {
            get { return null; }
        }

        public virtual void SetNativeSize()
        {
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        private float mFillAmount = 1f;

        public Sprite sprite;

        public float fillAmount
        {
            get { return mFillAmount; }
            set { mFillAmount = Mathf.Clamp01(value); }
        }

        public override Material material
        {
            get { return base.material; }
            set { base.material = value; }
        }

        /// <summary>
        /// Without a sprite this gives null, while Unity falls back to the material's main texture
        /// or its white texture.
        /// </summary>
        public override Texture mainTexture
        {
            get { return sprite != null ? sprite.texture : null; }
        }

        // Sizes the rect to the sprite's rect.
        public override void SetNativeSize()
        {
            if (sprite != null)
            {
                rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    }

    // Measures are plain estimates: each character is half the font size wide, each line as
    // tall as the font size; no wrapping.
    public class Text : MaskableGraphic
    {
        private string mText = string.Empty;

        public Font font;
        public int fontSize = 14;
        public TextAnchor alignment;

        public virtual string text
        {
            get { return mText; }
            set { mText = value ?? string.Empty; }
        }

        public virtual float preferredWidth
        {
            get { return TextGenerator.LongestLine(mText) * fontSize * TextGenerator.CharWidthPerFontSize; }
        }

        public virtual float preferredHeight
        {
            get { return mText.Length == 0 ? 0f : mText.Split('\n').Length * (float)fontSize; }
        }
    }

    public class Selectable : UIBehaviour
    {
    }

    // A pointer click invokes onClick while the button is active and enabled.
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        // Readonly, so an Instantiate copy gets its own, empty event.
        private readonly ButtonClickedEvent mOnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return mOnClick; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled)
            {
                onClick.Invoke();
            }
        }
    }

    public class ContentSizeFitter : UIBehaviour
    {
        /// <summary>
        /// Only Unconstrained exists here; Unity also has MinSize and PreferredSize.
        /// </summary>
        public enum FitMode
        {
            Unconstrained
        }

        public FitMode horizontalFit;
    }

    public abstract class HorizontalOrVerticalLayoutGroup : UIBehaviour
    {
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Empty in this stub, so no layout is recalculated; Unity rebuilds the layout under the
        /// root at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public bool vertical = true;
        public float verticalNormalizedPosition = 1f;
    }
}
