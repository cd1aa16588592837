/*
 * Implements the TextBase contract on a Unity TextMesh that initialize adds to the instance's
 * GameObject. The requested font, character height, line gap, anchors, alignment, position and
 * display priority are kept in fields and pushed to the TextMesh, MeshRenderer and Transform by
 * the private apply methods. Each setter re-runs the apply steps that depend on its field. Static
 * tables built once map each AnchorX/AnchorY pair and each Alignment to Unity's TextAnchor and
 * TextAlignment. Scale, rotation, colour, visibility and content are not cached and are read
 * straight from the components, so initialize must run before any setter or getter.
 */
using System.Collections.Generic;
using UnityEngine;



namespace Common {
public class SimpleText : TextBase
{
    // ----------------------------------------------------------------
    // public methods : from TextBase.



    public override void
    setFont(FontBase font)
    {
        m_Font = font;

        // With no FontBase the TextMesh goes back to the font it had when initialize created it.
        // The renderer material follows the chosen font, and stays null if that font object is
        // null.
        Font fontObject = (m_Font != null) ? m_Font.getFontObject() : m_DefaultFontObject;
        m_TextMesh.font         = fontObject;
        m_MeshRenderer.material = (fontObject != null) ? fontObject.material : null;

        // Character size is applied before line spacing because applyTextLineSpacing divides by
        // the characterSize just written.
        applyTextCharacterSize();
        applyTextLineSpacing();
        applyLocalPosition();
    }



    public override FontBase
    getFont()
    {
        return m_Font;
    }



    public override void
    setCharacterHeight(float height)
    {
        m_CharacterHeight = height;

        applyTextCharacterSize();
        applyTextLineSpacing();
        applyLocalPosition();
    }



    public override float
    getCharacterHeight()
    {
        return m_CharacterHeight;
    }



    public override void
    setNextLineSpace(float nextLineSpace)
    {
        m_NextLineSpace = nextLineSpace;

        applyTextLineSpacing();
    }



    public override float
    getNextLineSpace()
    {
        return m_NextLineSpace;
    }



    public override void
    setAnchorX(AnchorX anchorX)
    {
        m_AnchorX = anchorX;

        applyTextAnchor();
    }



    public override AnchorX
    getAnchorX()
    {
        return m_AnchorX;
    }



    public override void
    setAnchorY(AnchorY anchorY)
    {
        m_AnchorY = anchorY;

        applyTextAnchor();
        applyLocalPosition();
    }



    public override AnchorY
    getAnchorY()
    {
        return m_AnchorY;
    }



    public override void
    setAlignment(Alignment alignment)
    {
        m_Alignment = alignment;

        applyTextAlignment();
    }



    public override Alignment
    getAlignment()
    {
        return m_Alignment;
    }



    public override void
    setContent(string content)
    {
        m_TextMesh.text = content;
    }



    public override string
    getContent()
    {
        return m_TextMesh.text;
    }



    public override void
    setPosition(Vector2 position)
    {
        m_Position = position;

        applyLocalPosition();
    }



    public override Vector2
    getPosition()
    {
        return m_Position;
    }



    public override void
    setScale(Vector2 scale)
    {
        // Z scale is fixed at 1; getScale drops z when localScale converts to Vector2.
        m_Transform.localScale = new Vector3(scale.x, scale.y, 1.0f);
    }



    public override Vector2
    getScale()
    {
        return m_Transform.localScale;
    }



    public override void
    setRotation(float rotation)
    {
        // Only z changes; x and y are written back as they were. The % wraps 370 to 10 but keeps
        // the sign, so -30 stays -30.
        m_Transform.localEulerAngles = new Vector3(m_Transform.localEulerAngles.x,
                                                   m_Transform.localEulerAngles.y,
                                                   rotation % 360.0f);
    }



    public override float
    getRotation()
    {
        return m_Transform.localEulerAngles.z;
    }



    public override void
    setColor(Color color)
    {
        m_TextMesh.color = color;
    }



    public override Color
    getColor()
    {
        return m_TextMesh.color;
    }



    public override void
    setVisible(bool visible)
    {
        m_MeshRenderer.enabled = visible;
    }



    public override bool
    getVisible()
    {
        return m_MeshRenderer.enabled;
    }



    public override void
    setLayoutDisplayPriority(ushort priority)
    {
        // Clamps the value into LayoutManager's MIN..MAX range before the sorting order is
        // recomputed from it.
        m_LayoutDisplayPriority = System.Math.Min(
            System.Math.Max(priority, LayoutManager.LAYOUT_DISPLAY_PRIORITY_MIN),
            LayoutManager.LAYOUT_DISPLAY_PRIORITY_MAX);

        applySortingOrder();
    }



    public override ushort
    getLayoutDisplayPriority()
    {
        return m_LayoutDisplayPriority;
    }



    // ----------------------------------------------------------------
    // SimpleText methods.


    public TextMesh
    getTextMesh()
    {
        return m_TextMesh;
    }



    public MeshRenderer
    getMeshRenderer()
    {
        return m_MeshRenderer;
    }



    public Transform
    getTransform()
    {
        return m_Transform;
    }



    // ----------------------------------------------------------------
    // public methods : from GameObjectInstance.


    public override void
    initialize()
    {
        base.initialize();

        // GetComponent below relies on the MeshRenderer that Unity puts on the GameObject along
        // with a TextMesh.
        m_TextMesh            = gameObject.AddComponent<TextMesh>();
        // Remembered so that setFont(null) can restore the built-in font.
        m_DefaultFontObject   = m_TextMesh.font;
        m_MeshRenderer        = gameObject.GetComponent<MeshRenderer>();
        m_Transform           = gameObject.transform;
        m_Transform.localRotation = Quaternion.identity;
        m_Transform.localScale    = Vector3.one;

        // Pushes every field default to the new components: height 32, gap 4, Left/Top anchor,
        // left alignment, zero position and priority 1.
        applySortingOrder();
        applyTextCharacterSize();
        applyTextLineSpacing();
        applyTextAnchor();
        applyTextAlignment();
        applyLocalPosition();
    }



    // ----------------------------------------------------------------
    // private methods



    private void
    applySortingOrder()
    {
        m_MeshRenderer.sortingOrder = LayoutManager.calculateLayoutGameObjectSortingOrder(gameObject, m_LayoutDisplayPriority);
    }



    private void
    applyTextCharacterSize()
    {
        // This height converts the requested character height into TextMesh.characterSize. The
        // built-in font's size is clamped to at least 1, and 1 is used when there is no font at
        // all.
        int fontHeight = ((m_Font != null)
                        ? m_Font.getFontHeight()
                        : (m_TextMesh.font != null)
                          ? System.Math.Max(m_TextMesh.font.fontSize, 1)
                          : 1);
        // Example: height 32 with a font height of 16 gives characterSize (32 × 10) / 16 = 20.
        m_TextMesh.characterSize = (m_CharacterHeight * 10.0f) / fontHeight;
    }



    private void
    applyTextLineSpacing()
    {
        int fontLineHeight = ((m_Font != null)
                            ? m_Font.getFontLineHeight()
                            : (m_TextMesh.font != null)
                              ? System.Math.Max(m_TextMesh.font.lineHeight, 1)
                              : 1);
        // Divides the line pitch by the height of one font line at the current characterSize. With
        // height 32, gap 4, characterSize 20 and line height 16, lineSpacing = 36 / (2 × 16) =
        // 1.125.
        m_TextMesh.lineSpacing = (m_CharacterHeight + m_NextLineSpace) / ((m_TextMesh.characterSize / 10.0f) * fontLineHeight);
    }



    private void
    applyTextAnchor()
    {
        // A pair with no table entry is skipped and the previous anchor stays.
        uint key = makeTextAnchorMapKey(m_AnchorX, m_AnchorY);
        if (s_TextAnchorMap.ContainsKey(key))
        {
            m_TextMesh.anchor = s_TextAnchorMap[key];
        }
    }



    private void
    applyTextAlignment()
    {
        if (s_TextAlignmentMap.ContainsKey(m_Alignment))
        {
            m_TextMesh.alignment = s_TextAlignmentMap[m_Alignment];
        }
    }



    private void
    applyLocalPosition()
    {
        Vector2 localPosition = m_Position;
        // This shift applies only with a FontBase whose isFontObjectHeightInfoEnable returns
        // false. The position moves up by half the character height for Middle and by the full
        // height for Bottom, and Top is left as is. For example, position y 0 with height 32 and
        // Bottom gives y = 32.
        if (   (m_Font != null)
            && (m_Font.isFontObjectHeightInfoEnable() == false))
        {
            float characterHeight = getCharacterHeight();
            AnchorY anchorY = getAnchorY();

            if (anchorY == AnchorY.Middle)
            {
                localPosition.y += characterHeight * 0.5f;
            }
            else if (anchorY == AnchorY.Bottom)
            {
                localPosition.y += characterHeight;
            }
        }

        m_Transform.localPosition = localPosition;
    }



    private static uint
    makeTextAnchorMapKey(AnchorX anchorX, AnchorY anchorY)
    {
        // Puts AnchorY above bit 8 and AnchorX in the low byte. Center/Bottom gives (2 << 8) | 1 =
        // 0x201, so each of the nine pairs gets its own key.
        return (((uint)anchorY) << 8 | ((uint)anchorX) << 0);
    }



    // ----------------------------------------------------------------
    // private members.



    private ushort            m_LayoutDisplayPriority = 1;
    /// <summary>
    /// Requested character height. It drives characterSize, lineSpacing and the Middle/Bottom
    /// position shift.
    /// </summary>
    private float             m_CharacterHeight = 32.0f;
    /// <summary>
    /// Extra gap between lines, added on top of the character height.
    /// </summary>
    private float             m_NextLineSpace   =  4.0f;
    /// <summary>
    /// Requested position, before applyLocalPosition adds the anchor-based shift.
    /// </summary>
    private Vector2           m_Position        = Vector2.zero;
    private TextMesh          m_TextMesh        = null;
    private Font              m_DefaultFontObject;
    private FontBase          m_Font            = null;
    private MeshRenderer      m_MeshRenderer    = null;
    private Transform         m_Transform       = null;
    private AnchorX           m_AnchorX         = AnchorX.Left;
    private AnchorY           m_AnchorY         = AnchorY.Top;
    private Alignment         m_Alignment       = Alignment.Left;



    private static Dictionary<uint, TextAnchor>  s_TextAnchorMap     = null;
    private static Dictionary<Alignment, TextAlignment> s_TextAlignmentMap = null;



    /// <summary>
    /// Fills both lookup tables once, before any SimpleText can use them.
    /// </summary>
    static SimpleText()
    {

        s_TextAnchorMap = new Dictionary<uint, TextAnchor>();
        s_TextAlignmentMap = new Dictionary<Alignment, TextAlignment>();


        s_TextAnchorMap[makeTextAnchorMapKey(AnchorX.Left,   AnchorY.Top)]    = TextAnchor.UpperLeft;
        s_TextAnchorMap[makeTextAnchorMapKey(AnchorX.Center, AnchorY.Top)]    = TextAnchor.UpperCenter;
        s_TextAnchorMap[makeTextAnchorMapKey(AnchorX.Right,  AnchorY.Top)]    = TextAnchor.UpperRight;

        s_TextAnchorMap[makeTextAnchorMapKey(AnchorX.Left,   AnchorY.Middle)] = TextAnchor.MiddleLeft;
        s_TextAnchorMap[makeTextAnchorMapKey(AnchorX.Center, AnchorY.Middle)] = TextAnchor.MiddleCenter;
        s_TextAnchorMap[makeTextAnchorMapKey(AnchorX.Right,  AnchorY.Middle)] = TextAnchor.MiddleRight;

        s_TextAnchorMap[makeTextAnchorMapKey(AnchorX.Left,   AnchorY.Bottom)] = TextAnchor.LowerLeft;
        s_TextAnchorMap[makeTextAnchorMapKey(AnchorX.Center, AnchorY.Bottom)] = TextAnchor.LowerCenter;
        s_TextAnchorMap[makeTextAnchorMapKey(AnchorX.Right,  AnchorY.Bottom)] = TextAnchor.LowerRight;


        s_TextAlignmentMap[Alignment.Left]   = TextAlignment.Left;
        s_TextAlignmentMap[Alignment.Center] = TextAlignment.Center;
        s_TextAlignmentMap[Alignment.Right]  = TextAlignment.Right;
    }
}



} // namespace Common.
