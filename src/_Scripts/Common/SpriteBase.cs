/*
 * Abstract base for sprites made by SpriteManager. It holds the sprite texture, the current
 * pattern index and an auto-fit flag, and answers pattern queries by forwarding them to the
 * texture. Subclasses supply the transform, collider, color, visibility, flip and display priority
 * accessors, plus refreshSpriteTexture, which setSpriteTexture calls after storing a new texture.
 * With no texture set, the lookups return fixed fallback values instead of reaching the texture.
 */
using UnityEngine;

namespace Common
{
    /// <summary>
    /// スプライト基本クラス
    /// </summary>
    public abstract class SpriteBase : GameObjectInstance
    {
        /// <summary>
        /// Null until setSpriteTexture is called; every texture lookup below checks it first.
        /// </summary>
        private SpriteTexture m_SpriteTexture = null;
        /// <summary>
        /// Not checked against getSpritePatternCount; the texture lookups receive it as it is.
        /// </summary>
        private uint m_SpritePatternIndex;
        private bool m_SpritePatternTextureSizeAutoFit = false;

        public abstract void refreshSpriteTexture();

        public abstract void setPosition(Vector2 position);
        public abstract Vector2 getPosition();

        public abstract void setPositionZ(float positionZ);
        public abstract float getPositionZ();

        public abstract void setScale(Vector2 scale);
        public abstract Vector2 getScale();

        public abstract void setSize(Vector2 size);
        public abstract Vector2 getSize();

        public abstract void setCollider2DOffset(Vector2 offset);
        public abstract Vector2 getCollider2DOffset();

        public abstract void setBoxCollider2DSize(Vector2 size);
        public abstract Vector2 getBoxCollider2DSize();

        public abstract void setRotation(float rotation);
        public abstract float getRotation();

        public abstract void setColor(Color color);
        public abstract Color getColor();

        public abstract void setVisible(bool visible);
        public abstract bool getVisible();

        public abstract void setHorizontalFlip(bool flip);
        public abstract bool getHorizontalFlip();

        public abstract void setVerticalFlip(bool flip);
        public abstract bool getVerticalFlip();

        public abstract void setLayoutDisplayPriority(ushort priority);
        public abstract ushort getLayoutDisplayPriority();

        public virtual void setSpriteTexture(SpriteTexture spriteTexture)
        {
            m_SpriteTexture = spriteTexture;
            // Called after the field is stored, so the subclass refreshes from the new texture;
            // passing null triggers a refresh too.
            refreshSpriteTexture();
        }

        public virtual SpriteTexture getSpriteTexture()
        {
            return m_SpriteTexture;
        }

        public virtual Vector2 getCurrentSpritePatternTextureSize()
        {
            // With no texture the size is Vector2.one, a 1 by 1 size, while the pivot methods
            // return Vector2.zero, the count returns 0 and the pattern and sprite lookups return
            // null.
            return (m_SpriteTexture != null) ? m_SpriteTexture.getSpriteTextureRect(m_SpritePatternIndex).size : Vector2.one;
        }

        public virtual Vector2 getSpritePatternTextureSize(uint patternIndex)
        {
            return (m_SpriteTexture != null) ? m_SpriteTexture.getSpriteTextureRect(patternIndex).size : Vector2.one;
        }

        public Vector2 getCurrentSpritePatternNormalizedPivot()
        {
            return (m_SpriteTexture != null) ? m_SpriteTexture.getSpriteNormalizedPivot(m_SpritePatternIndex) : Vector2.zero;
        }

        public Vector2 getSpritePatternNormalizedPivot(uint patternIndex)
        {
            return (m_SpriteTexture != null) ? m_SpriteTexture.getSpriteNormalizedPivot(patternIndex) : Vector2.zero;
        }

        public virtual uint getSpritePatternCount()
        {
            return (m_SpriteTexture != null) ? m_SpriteTexture.getSpritePatternCount() : 0u;
        }

        public virtual uint? findSpritePattern(string patternName)
        {
            // Null when no texture is set; otherwise the result of the texture's own lookup by
            // name.
            return (m_SpriteTexture != null) ? m_SpriteTexture.findSpritePattern(patternName) : null;
        }

        public virtual void setSpritePatternIndex(uint patternIndex)
        {
            // Only stores the index and does not call refreshSpriteTexture.
            m_SpritePatternIndex = patternIndex;
        }

        public virtual uint getSpritePatternIndex()
        {
            return m_SpritePatternIndex;
        }

        public virtual Sprite getCurrentSpriteObject()
        {
            return (m_SpriteTexture != null) ? m_SpriteTexture.getSpriteObject(m_SpritePatternIndex) : null;
        }

        public virtual Sprite getSpriteObject(uint patternIndex)
        {
            return (m_SpriteTexture != null) ? m_SpriteTexture.getSpriteObject(patternIndex) : null;
        }

        public virtual void setSpritePatternTextureSizeAutoFit(bool autoFit)
        {
            // In this class the flag is only stored and returned.
            m_SpritePatternTextureSizeAutoFit = autoFit;
        }

        public virtual bool getSpritePatternTextureSizeAutoFit()
        {
            return m_SpritePatternTextureSizeAutoFit;
        }

        public SpriteManager getSpriteManager()
        {
            // The as cast gives null when the owning instance manager is not a SpriteManager.
            return getInstanceManager() as SpriteManager;
        }

        public override void initialize()
        {
            // Both overrides only pass through to the base class.
            base.initialize();
        }

        public override void release()
        {
            base.release();
        }
    }
}
