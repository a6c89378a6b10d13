// Stands in for UnityEngine.UI's Graphic, MaskableGraphic, Image and Text: what they hold (colour,
// sprite, text, raycast target); no drawing. Text measures its preferred size from the font size.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;
        [SerializeField] private Material m_Material;
        [NonSerialized] private Material m_InstanceMaterial;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        // The graphic's own material (a default one made on first use, as Unity's default UI material).
        public virtual Material material
        {
            get
            {
                if (m_Material != null)
                {
                    return m_Material;
                }
                return m_InstanceMaterial ?? (m_InstanceMaterial = new Material(Shader.Find("UI/Default")));
            }
            set { m_Material = value; }
        }

        public virtual void SetNativeSize() { }

        // True when a pointer at this screen point would hit it (InputSimulator's raycast).
        public virtual bool Raycast(Vector2 screenPoint)
        {
            return IsActive() && raycastTarget && GroupsBlock() && RectTransformUtility.RectangleContainsScreenPoint(rectTransform, screenPoint, null);
        }

        // False when a CanvasGroup above turns raycasts off.
        private bool GroupsBlock()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled)
                    {
                        continue;
                    }
                    if (!g.blocksRaycasts)
                    {
                        return false;
                    }
                    if (g.ignoreParentGroups)
                    {
                        return true;
                    }
                }
            }
            return true;
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public float alphaHitTestMinimumThreshold { get; set; }

        // Size of the sprite in pixels (canvas and sprite both at 100 pixels per unit).
        public override void SetNativeSize()
        {
            Sprite s = m_Sprite;
            if (s != null && rectTransform != null)
            {
                rectTransform.sizeDelta = new Vector2(s.rect.width, s.rect.height);
            }
        }

        public override bool Raycast(Vector2 screenPoint)
        {
            return base.Raycast(screenPoint) && (alphaHitTestMinimumThreshold <= 0f || AlphaAt(screenPoint) >= alphaHitTestMinimumThreshold);
        }

        // The sprite's alpha under a screen point (the sprite stretched over the rect).
        private float AlphaAt(Vector2 screenPoint)
        {
            Sprite s = m_Sprite;
            Vector2 local;
            if (s == null || s.texture == null || !RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPoint, null, out local))
            {
                return 1f;
            }
            Rect r = rectTransform.rect;
            if (r.width <= 0f || r.height <= 0f)
            {
                return 1f;
            }
            Rect tr = s.textureRect;
            float u = Mathf.Clamp01((local.x - r.x) / r.width), v = Mathf.Clamp01((local.y - r.y) / r.height);
            int x = Mathf.Clamp((int)(tr.x + u * tr.width), 0, s.texture.width - 1);
            int y = Mathf.Clamp((int)(tr.y + v * tr.height), 0, s.texture.height - 1);
            return s.texture.GetPixel(x, y).a;
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_FontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        // Width of the longest line: half the font size a Latin character, the full size a wide one.
        public float preferredWidth
        {
            get
            {
                float best = 0f;
                foreach (string line in m_Text.Split('\n'))
                {
                    float w = 0f;
                    foreach (char c in line)
                    {
                        w += c < 0x2E80 ? m_FontSize * 0.5f : m_FontSize;
                    }
                    best = Mathf.Max(best, w);
                }
                return best;
            }
        }
    }
}
