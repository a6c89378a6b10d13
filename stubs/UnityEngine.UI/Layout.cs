// Stands in for UnityEngine.UI's layout and effects: Vertical/HorizontalLayoutGroup (active children
// placed in sibling order by their sizes and the spacing, each LateUpdate), AspectRatioFitter,
// and Shadow/Outline (nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        public TextAnchor childAlignment = TextAnchor.UpperLeft;

        protected override void OnEnable()
        {
            base.OnEnable();
            SetLayout();
        }

        /// <summary>
        /// Unity's layout groups lay out through the canvas layout rebuild rather than every
        /// LateUpdate; here the children are placed on enable and again each frame.
        /// </summary>
        protected virtual void LateUpdate()
        {
            SetLayout();
        }

        // Places the active children now.
        public abstract void SetLayout();

        // 0 = left/bottom, 0.5 = centre, 1 = right/top of the alignment on each axis.
        protected Vector2 AlignFactor()
        {
            int a = (int)childAlignment;
            return new Vector2((a % 3) * 0.5f, 1f - (a / 3) * 0.5f);
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;

        protected void Place(bool vertical)
        {
            RectTransform me = transform as RectTransform;
            if (me == null)
            {
                return;
            }
            Rect r = me.rect;
            Vector2 align = AlignFactor();
            float total = 0f;
            int n = 0;
            for (int i = 0; i < me.childCount; i++)
            {
                RectTransform c = me.GetChild(i) as RectTransform;
                if (c != null && c.gameObject.activeSelf)
                {
                    // Unity's group also applies padding and can resize and expand children; here
                    // each child keeps its own size and only its anchoredPosition changes.
                    total += (n++ > 0 ? spacing : 0f) + (vertical ? c.rect.height : c.rect.width);
                }
            }
            // start of the run: top for a vertical group, left for a horizontal one
            float cursor = vertical ? r.yMax - (r.height - total) * (1f - align.y) : r.xMin + (r.width - total) * align.x;
            for (int i = 0; i < me.childCount; i++)
            {
                RectTransform c = me.GetChild(i) as RectTransform;
                if (c == null || !c.gameObject.activeSelf)
                {
                    continue;
                }
                Rect cr = c.rect;
                Vector2 p = c.anchoredPosition;
                if (vertical)
                {
                    p.y = cursor - (1f - c.pivot.y) * cr.height;
                    p.x = r.xMin + (r.width - cr.width) * align.x + c.pivot.x * cr.width;
                    cursor -= cr.height + spacing;
                }
                else
                {
                    p.x = cursor + c.pivot.x * cr.width;
                    p.y = r.yMin + (r.height - cr.height) * align.y + c.pivot.y * cr.height;
                    cursor += cr.width + spacing;
                }
                if (c.anchoredPosition != p)
                {
                    c.anchoredPosition = p;
                }
            }
        }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        public override void SetLayout()
        {
            Place(true);
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        public override void SetLayout()
        {
            Place(false);
        }
    }

    public class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }

        [SerializeField] private AspectMode m_AspectMode = AspectMode.None;
        [SerializeField] private float m_AspectRatio = 1f;

        public AspectMode aspectMode
        {
            get { return m_AspectMode; }
            set { m_AspectMode = value; SetLayout(); }
        }

        // width / height
        public float aspectRatio
        {
            get { return m_AspectRatio; }
            set { m_AspectRatio = value; SetLayout(); }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetLayout();
        }

        protected virtual void LateUpdate()
        {
            SetLayout();
        }

        private void SetLayout()
        {
            RectTransform rt = transform as RectTransform;
            if (rt == null || !IsActive() || m_AspectRatio <= 0f || float.IsNaN(m_AspectRatio) || float.IsInfinity(m_AspectRatio))
            {
                return;
            }
            Vector2 size = rt.rect.size;
            switch (m_AspectMode)
            {
                case AspectMode.WidthControlsHeight:
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.x / m_AspectRatio);
                    break;
                case AspectMode.HeightControlsWidth:
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.y * m_AspectRatio);
                    break;
                // In these modes Unity's fitter also stretches the anchors over the parent and
                // zeroes the anchored position; this stub only sets the size, keeping the current
                // anchors.
                case AspectMode.FitInParent:
                case AspectMode.EnvelopeParent:
                    RectTransform parent = rt.parent as RectTransform;
                    if (parent == null)
                    {
                        return;
                    }
                    Vector2 ps = parent.rect.size;
                    bool byWidth = (ps.y * m_AspectRatio < ps.x) ^ (m_AspectMode == AspectMode.FitInParent);
                    Vector2 want = byWidth ? new Vector2(ps.x, ps.x / m_AspectRatio) : new Vector2(ps.y * m_AspectRatio, ps.y);
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, want.x);
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, want.y);
                    break;
            }
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
    }

    public class Shadow : BaseMeshEffect
    {
    }

    public class Outline : Shadow
    {
    }
}
