/*
 * Abstract contract for text objects managed by TextManager. It defines the anchor and alignment
 * enums and get/set pairs for font, character height, line gap, anchors, alignment, content,
 * position, scale, rotation, colour, visibility and layout display priority. How these reach the
 * screen is left to subclasses such as SimpleText.
 */
using UnityEngine;



namespace Common {
public abstract class TextBase : GameObjectInstance
{
    // ----------------------------------------------------------------
    // public enum



    public enum AnchorX : byte
    {
        /// <summary>
        /// AnchorX and AnchorY each fit in one byte, which SimpleText relies on when it packs a
        /// pair into one uint key.
        /// </summary>
        Left   = 0x00,
        Center = 0x01,
        Right  = 0x02
    };


    public enum AnchorY : byte
    {
        Top    = 0x00,
        Middle = 0x01,
        Bottom = 0x02
    };


    /// <summary>
    /// Alignment is separate from anchoring: the anchors pick the text's reference point, and
    /// alignment arranges lines against one another.
    /// </summary>
    public enum Alignment  : int
    {
        Left   = 0x00,
        Center = 0x01,
        Right  = 0x02,
    };


    // ----------------------------------------------------------------
    // public methods


    public abstract void setFont(FontBase font);



    public abstract FontBase getFont();



    public abstract void setCharacterHeight(float height);



    public abstract float getCharacterHeight();



    public abstract void setNextLineSpace(float nextLineSpace);



    public abstract float getNextLineSpace();



    public abstract void setAnchorX(AnchorX anchorX);



    public abstract AnchorX getAnchorX();



    public abstract void setAnchorY(AnchorY anchorY);



    public abstract AnchorY getAnchorY();



    public abstract void setAlignment(Alignment alignment);



    public abstract Alignment getAlignment();



    public abstract void setContent(string content);



    public abstract string getContent();



    public abstract void setPosition(Vector2 position);



    public abstract Vector2 getPosition();



    public abstract void setScale(Vector2 scale);



    public abstract Vector2 getScale();



    public abstract void setRotation(float rotation);



    public abstract float getRotation();



    public abstract void setColor(Color color);



    public abstract Color getColor();



    public abstract void setVisible(bool visible);



    public abstract bool getVisible();



    /// <summary>
    /// SimpleText clamps this value to LayoutManager's priority range.
    /// </summary>
    public abstract void setLayoutDisplayPriority(ushort priority);



    public abstract ushort getLayoutDisplayPriority();



    // ----------------------------------------------------------------
    // public methods : from GameObjectInstance.


    public TextManager
    getTextManager()
    {
        // Null when the owning instance manager is not a TextManager.
        return getInstanceManager() as TextManager;
    }



    public override void initialize()
    {
        base.initialize();
    }



    public override void release()
    {
        base.release();
    }
}



} // namespace Common.
