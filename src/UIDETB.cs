/*
 * Runs a scratch-off or paint-in puzzle on an Image. InitTex builds a working texture from the
 * sprite and feeds it to the material's _RendTex property. While the required bag item is
 * selected, pressing and moving the pointer stamps a brush that copies source pixels in Draw mode
 * or clears their alpha in Eraser mode. On release, the working texture's total alpha is compared
 * with the source total. Passing m_CompleteRate saves the operation, uses the item, invokes a
 * matching mission method and calls Complete.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// UI擦除或描绘！
/// </summary>
public class UIDETB : OperationBase, IPointerDownHandler, IPointerUpHandler
{
    public enum DrawShape { Diamond, Circle }

    public enum DrawType { Eraser, Draw }

    protected delegate void DrawShapeDelegate(Vector2 position);

    protected delegate void DrawTypeDelegate(ref int x, ref int y, Color color);

    public DrawType m_DrawType;
    public DrawShape m_DrawShape = DrawShape.Circle;
    /// <summary>
    /// Brush diameter in texture pixels; InitTex turns the default 80 into an m_radius of 40 and an
    /// m_sqrRadius of 1600.
    /// </summary>
    public int m_BrushScale = 80;
    public float m_CompleteRate = 0.75f;

    protected Image m_Image;
    protected Texture2D m_regionTex;
    protected Texture2D m_nowTex;
    protected RectTransform m_trans;
    protected Canvas m_canvas;
    protected bool m_isEnter;
    protected int m_radius;
    protected int m_halfRadius;
    protected int m_sqrRadius;
    protected float m_maxAlpha;
    protected Vector2 m_Ratio;
    protected Vector2 m_halfSizedelta;
    protected Vector2 m_startPos = Vector2.zero;
    protected Vector2 m_endPos = Vector2.zero;
    protected DrawShapeDelegate m_DrawShapeMethod;
    protected DrawTypeDelegate m_DrawTypeMethod;
    protected Window_Bag m_Bag;

    public override void Init()
    {
        m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        //view touched
        if (m_Value == 1)
        {
            Complete();
        }
        else
        {
            InitTex();
        }
    }

    public virtual void OnPointerDown(PointerEventData data)
    {
        if (m_Bag.IsSelect(m_NeedItemName))
        {
            // Update continues the stroke from this first stamped point for as long as m_isEnter
            // stays set.
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(m_trans, Input.mousePosition, m_canvas.worldCamera, out m_startPos))
            {
                m_DrawShapeMethod(m_startPos);
                m_isEnter = true;
            }
        }
        else if (!string.IsNullOrEmpty(m_FloatingTextId))
        {
            UIRoot.Instance.ShowTop(m_FloatingTextId);
        }
    }

    public virtual void OnPointerUp(PointerEventData data)
    {
        if (!m_Bag.IsSelect(m_NeedItemName))
        {
            return;
        }

        m_isEnter = false;
        // The summed alpha divided by m_maxAlpha is the painted share. With m_maxAlpha at 10000
        // and a sum of 8000, the share of 0.8 passes the default 0.75 in Draw mode. Eraser mode
        // instead needs the share to fall below 1 - 0.75 = 0.25.
        float alpha = 0;
        for (int x = 0; x < m_nowTex.width; x++)
        {
            for (int y = 0; y < m_nowTex.height; y++)
            {
                alpha += m_nowTex.GetPixel(x, y).a;
            }
        }
        
        if (m_DrawType == DrawType.Draw)
        {
            if (alpha / m_maxAlpha > m_CompleteRate)
            {
                GameDataManager.SaveOperationData(m_OperationName);
                m_Bag.UseItem(m_ItemDestroy);

                // GetMethod looks for a public method named exactly like the operation on the
                // current mission, which is then called without arguments. If no such method
                // exists, the call is skipped.
                var method = MissionManager.Instance.m_MissionNow.GetType().GetMethod(m_OperationName);
                if (method != null)
                {
                    method.Invoke(MissionManager.Instance.m_MissionNow, null);
                }
                Complete();
            }
        }
        else if (alpha / m_maxAlpha < (1 - m_CompleteRate))
        {
            GameDataManager.SaveOperationData(m_OperationName);
            m_Bag.UseItem(m_ItemDestroy);
            var method = MissionManager.Instance.m_MissionNow.GetType().GetMethod(m_OperationName);
            if (method != null)
            {
                method.Invoke(MissionManager.Instance.m_MissionNow, null);
            }
            Complete();
        }
    }

    public virtual void Complete()
    {
        // Complete can run from Init without InitTex, so the image and source texture are fetched
        // here as well.
        if (!m_Image)
        {
            m_Image = GetComponent<Image>();
        }

        if (!m_regionTex)
        {
            m_regionTex = m_Image.sprite.texture;
        }
        m_Image.raycastTarget = false;
        enabled = false;

        // Draw mode ends by showing the whole source texture, and Eraser mode ends by hiding the
        // image.
        if (m_DrawType == DrawType.Draw)
        {
            m_Image.material.SetTexture("_RendTex", m_regionTex);
        }
        else
        {
            m_Image.enabled = false;
        }
    }

    public void InitTex()
    {
        m_radius = m_BrushScale / 2;
        m_halfRadius = m_radius / 2;
        m_sqrRadius = m_radius * m_radius;
        m_trans = transform as RectTransform;
        m_halfSizedelta = m_trans.sizeDelta/2;
        m_canvas = UIRoot.Instance.m_Canvas;

        if (m_DrawShape == DrawShape.Circle)
        {
            m_DrawShapeMethod = DrawCircle;
        }
        else
        {
            m_DrawShapeMethod = DrawDiamond;
        }

        DrawTypeDelegate fillMethod;
        if (m_DrawType == DrawType.Draw)
        {
            m_DrawTypeMethod = Draw;
            fillMethod = Eraser;

        }
        else
        {
            m_DrawTypeMethod = Eraser;
            fillMethod = Draw;
        }

        if (!m_Image)
        {
            m_Image = GetComponent<Image>();
        }

        if (!m_regionTex)
        {
            m_regionTex = m_Image.sprite.texture;
        }
        

        //设置比率
        m_Ratio = new Vector2(m_regionTex.width / m_trans.sizeDelta.x,m_regionTex.height / m_trans.sizeDelta.y);

        // GetPixel on the source texture requires that texture to be readable.
        m_nowTex = new Texture2D(m_regionTex.width, m_regionTex.height, TextureFormat.RGBA32, false);
        for (int x = 0; x < m_regionTex.width; x++)
        {
            for (int y = 0; y < m_regionTex.height; y++)
            {
                Color pixel = m_regionTex.GetPixel(x, y);
                m_maxAlpha += pixel.a;
                // The fill is the opposite of the brush, so the brush has something to change.
                // Draw mode starts from the source with its alpha cleared, and Eraser mode starts
                // from a full copy of the source.
                fillMethod(ref x, ref y, pixel);
            }
        }

        m_nowTex.Apply();
        m_Image.material.SetTexture("_RendTex", m_nowTex);
    }

    protected void Update()
    {
        if(m_isEnter)
        {
            if(RectTransformUtility.ScreenPointToLocalPointInRectangle(m_trans, Input.mousePosition, m_canvas.worldCamera, out m_endPos))
            {
                m_DrawShapeMethod(m_endPos);
                Vector2 mid = (m_startPos + m_endPos) / 2;
                //补足两点的空缺，如果时间差较久的滑动可以考虑补多个点
                m_DrawShapeMethod( mid);
            }
            m_startPos = m_endPos;
        }
    }

    #region Private Method

    private void DrawCircle(Vector2 position)
    {
        // Adding half the rect size moves a centred local position to a bottom-left origin before
        // scaling. With a 256-unit rect and a ratio of 2, local (-128, 0) becomes pixel (0, 256).
        int X = (int)((position.x + m_halfSizedelta.x) * m_Ratio.x);
        int Y = (int)((position.y + m_halfSizedelta.y) * m_Ratio.y); 
        int width = m_nowTex.width - 1;

        for (int x = -m_radius; x <= m_radius; x++)
        {
            int tempX = X + x;

            // Columns run left to right, so the first column at or past the last one ends the
            // stamp, while columns at 0 or below are skipped.
            if (tempX >= width)
            {
                break;
            }

            if (tempX <= 0)
            {
                continue;
            }

            for (int y = -m_radius; y <= m_radius; y++)
            {
                // Only offsets strictly inside the radius are stamped, which gives a disc.
                if (x * x + y * y<m_sqrRadius)
                {
                    int tempY = Y + y;

                    if (tempY >= m_nowTex.height)
                    {
                        break;
                    }

                    if (tempY <= 0)
                    {
                        continue;
                    }

                    m_DrawTypeMethod(ref tempX, ref tempY, m_regionTex.GetPixel(tempX, tempY));
                }
            }
        }

        m_nowTex.Apply();
        m_Image.material.SetTexture("_RendTex", m_nowTex);
    }

    private void DrawDiamond(Vector2 position)
    {
        int X = (int)((position.x + m_halfSizedelta.x) * m_Ratio.x);
        int Y = (int)((position.y + m_halfSizedelta.y ) * m_Ratio.y);
        int width = m_nowTex.width - 1;

        // Every pixel of the square 2*m_radius+1 wide around the point is visited, with no
        // distance test.
        for (int x = X - m_radius; x <= X + m_radius; x++)
        {
            for (int y = Y - m_radius; y <= Y + m_radius; y++)
            {
                // At the right or top edge this breaks only the inner loop; each later column
                // reaches the same check and breaks again.
                if (x >= width || y >= m_nowTex.height)
                {
                    break;
                }
                if (x <= 0 || y <= 0)
                {
                    continue;
                }
                m_DrawTypeMethod(ref x, ref y, m_regionTex.GetPixel(x, y));
            }
        }
        m_nowTex.Apply();

        m_Image.material.SetTexture("_RendTex", m_nowTex);
    }

    private void Draw(ref int x, ref int y, Color color)
    {
        m_nowTex.SetPixel(x, y, color);
    }

    private void Eraser(ref int x, ref int y, Color color)
    {
        // The source colour is kept but its alpha is set to zero, making the pixel fully
        // transparent.
        color.a = 0;
        m_nowTex.SetPixel(x, y, color);
    }
    #endregion
}
