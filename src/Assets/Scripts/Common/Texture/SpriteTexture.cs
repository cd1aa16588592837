/*
 * Holds a texture's sprites as two arrays: the array a subclass passes to setSpriteObjectArray,
 * kept by reference, and a shallow working copy that every lookup reads and every edit writes.
 * Subclasses fill the arrays and report readiness through isSpriteSetupCompleted, and callers then
 * look sprites up by index or by name. Changing a sprite's rect or pivot puts a rebuilt Sprite
 * from editSpriteObject into the working slot only, so the original array keeps the unedited
 * sprites. releaseSprite, which release calls before the base release, drops both arrays, and
 * every getter then falls back to its empty default.
 */
using System;
using UnityEngine;      // Object, GameObject, Texture2D, Sprite関連で使用.

namespace Common
{
        public abstract class SpriteTexture : TextureBase
        {
                // ユーザー指定のSprite配列.
                private Sprite[] m_OriginalSpriteObjectArray = null;

                // 作業用Sprite配列.
                private Sprite[] m_WorkSpriteObjectArray = null;

                //=========================================================================
                /**
                 * SpriteTextureが設定されているか?
                 * @return [設定されている==true/設定されていない==false]
                 */
                //=========================================================================
                public abstract bool isSpriteSetupCompleted();

                //=========================================================================
                /**
                 * コンストラクタ
                 */
                //=========================================================================
                protected SpriteTexture()
                {
                }

                //=========================================================================
                /**
                 * SpriteTextureを解放する
                 */
                //=========================================================================
                public virtual void releaseSprite()
                {
                        // 無効化しておく.
                        m_OriginalSpriteObjectArray = null;
                        // Clearing both references makes getSpritePatternCount return 0 and every
                        // index-based getter return its default; this method only drops references
                        // and does not destroy the Sprite objects.
                        m_WorkSpriteObjectArray     = null;
                }

                //=========================================================================
                /**
                 * Sprite配列を指定してSpriteの枚数を取得する
                 * @return Spriteの枚数
                 */
                //=========================================================================
                public virtual uint getSpritePatternCount()
                {
                        // Counts the working array; a null array, whether never set or released,
                        // counts as zero.
                        return (uint)(m_WorkSpriteObjectArray != null ? m_WorkSpriteObjectArray.Length : 0);
                }

                //=========================================================================
                /**
                 * 指定した名前に対応するのSpriteパターン番号を取得する
                 * @param patternName    パターン名
                 * @return 指定した名前に対応するパターン番号(見つからなかった場合は「null」が返ります)
                 */
                //=========================================================================
                public virtual uint? findSpritePattern(string patternName)
                {
                        // Linear search that returns the first index whose sprite name equals
                        // patternName under ordinal, case-sensitive string.Equals; with duplicate
                        // names the lower index wins.
                        if(m_WorkSpriteObjectArray != null)
                        {
                                for(uint i=0; i<m_WorkSpriteObjectArray.Length; i++)
                                {
                                        Sprite s = m_WorkSpriteObjectArray[i];
                                        if(s.name.Equals(patternName) == true)
                                        {
                                                return i;
                                        }
                                }
                        }
			// Also reached when the array is null, so null means either no match or no sprites at
			// all.
			return null;
                }

                //=========================================================================
                /**
                 * 指定したパターン番号に対応するSpriteを取得する
                 * @return 指定したパターン番号に対応するSprite(範囲外の場合はnull)
                 */
                //=========================================================================
                public virtual Sprite getSpriteObject(uint patternIndex)
                {
                        // An index past the end is clamped to the last sprite rather than
                        // rejected, e.g. index 7 on a 3-element array returns element 2; only a
                        // null or empty array yields null.
                        return m_WorkSpriteObjectArray != null && m_WorkSpriteObjectArray.Length > 0 ? m_WorkSpriteObjectArray[Math.Min(patternIndex, m_WorkSpriteObjectArray.Length - 1)] : null;
                }

                //=========================================================================
                /**
                 * Spriteの配列を取得する
                 */
                //=========================================================================
                public Sprite[] getSpriteObjectArray()
                {
                        // Returns the live working array, not a copy, so writes by the caller
                        // change what every getter sees.
                        return m_WorkSpriteObjectArray;
                }

                //=========================================================================
                /**
                 * originalSpriteの配列を取得する
                 */
                //=========================================================================
                public Sprite[] getOriginalSpriteObjectArray()
                {
                        // Returns the caller-supplied array as given, without the rect and pivot
                        // edits applied to the working copy.
                        return m_OriginalSpriteObjectArray;
                }

                //=========================================================================
                /**
                 * 指定したパターン番号に対応するのSpriteに張られているテクスチャを返す.
                 * @return Spriteに張られているテクスチャ(範囲外の場合はnull)
                 */
                //=========================================================================
                public Texture getSpriteObjectTexture(uint patternIndex)
                {
                        Texture tex = null;

			// Unlike getSpriteObject, an out-of-range index is not clamped here: it, a null array
			// or a null slot all give null.
			if(m_WorkSpriteObjectArray != null && patternIndex < m_WorkSpriteObjectArray.Length)
			{
				Sprite s = m_WorkSpriteObjectArray[patternIndex];
				if(s != null)
				{
					tex = s.texture;
				}
			}

                        return tex;
                }

                //=========================================================================
                //=========================================================================
                public void setSpriteTextureRect(uint patternIndex, Rect textureRect)
                {
			if(m_WorkSpriteObjectArray != null && patternIndex < m_WorkSpriteObjectArray.Length)
			{
				Sprite s = m_WorkSpriteObjectArray[patternIndex];
				if(s != null)
				{
					// textureRect is in texture pixels, as Sprite.rect and Sprite.Create use; only
					// the working slot is replaced, so getOriginalSpriteObjectArray still returns
					// the unedited sprite.
					m_WorkSpriteObjectArray[patternIndex] = editSpriteObject(m_WorkSpriteObjectArray[patternIndex], textureRect, null);
				}
			}
                }

                //=========================================================================
                //=========================================================================
                public Rect getSpriteTextureRect(uint patternIndex)
                {
                        // Fallback for a null array, an out-of-range index or a null slot; a found
                        // sprite's rect is in texture pixels, not normalized.
                        Rect r = new Rect(0f, 0f, 1f, 1f);
			if(m_WorkSpriteObjectArray != null && patternIndex < m_WorkSpriteObjectArray.Length)
			{
				Sprite s = m_WorkSpriteObjectArray[patternIndex];
				if(s != null)
				{
					r = s.rect;
				}
			}
                        return r;
                }

                //=========================================================================
                //=========================================================================
                public void setSpriteNormalizedPivot(uint patternIndex, Vector2 normalizedPivot)
                {
			if(m_WorkSpriteObjectArray != null && patternIndex < m_WorkSpriteObjectArray.Length)
			{
				Sprite s = m_WorkSpriteObjectArray[patternIndex];
				if(s != null)
				{
					// normalizedPivot is a 0..1 fraction of the sprite rect, e.g. (0.5, 0.5) is
					// the center, and it reaches Sprite.Create unchanged.
					m_WorkSpriteObjectArray[patternIndex] = editSpriteObject(m_WorkSpriteObjectArray[patternIndex], null, normalizedPivot);
				}
			}
                }

                //=========================================================================
                //=========================================================================
                public Vector2 getSpriteNormalizedPivot(uint patternIndex)
                {
                        // Falls back to (0, 0), the bottom-left corner, when no sprite is found.
                        Vector2 p = Vector2.zero;
			if(m_WorkSpriteObjectArray != null && patternIndex < m_WorkSpriteObjectArray.Length)
			{
				Sprite s = m_WorkSpriteObjectArray[patternIndex];
				if(s != null)
				{
					// Sprite.pivot is in pixels, so it is converted back to the normalized form
					// the setter accepts.
					p = getNormalizedPivotFromSpriteObject(s);
				}
			}
                        return p;
                }

                //=========================================================================
                /**
                 * 初期化
                 */
                //=========================================================================
                public override void initialize()
                {
                        base.initialize();
                }

                //=========================================================================
                /**
                 * 解放
                 */
                //=========================================================================
                public override void release()
                {
                        // 解放したことにする.
                        releaseSprite();

                        // 親の処理実行.
                        base.release();
                }

                //=========================================================================
                /**
                 * Spriteの配列を設定する
                 */
                //=========================================================================
                protected void setSpriteObjectArray(Sprite[] spriteObjectArray)
                {
			// Original配列は参照で保持しておく.
			m_OriginalSpriteObjectArray = spriteObjectArray;

			// 作業用の配列はコピーしたものを使用する.
			m_WorkSpriteObjectArray = m_OriginalSpriteObjectArray != null ? (Sprite[])m_OriginalSpriteObjectArray.Clone() : null;
                }

                //=========================================================================
                //=========================================================================
                private static Sprite editSpriteObject(Sprite spriteObject, Rect? textureRect, Vector2? normalizedPivot)
                {
                        // A null slot passes straight through as null.
                        if(spriteObject == null)
                        {
                                return null;
                        }

                        // Snapshot of every property Sprite.Create needs, so the sprite can be
                        // rebuilt with only rect and pivot changed.
                        Texture2D   currentTexture            = spriteObject.texture;
                        Rect        currentTextureRect        = spriteObject.rect;
                        Vector2     currentNormalizedPivot    = getNormalizedPivotFromSpriteObject(spriteObject);
                        float       currentPixelsPerUnit      = spriteObject.pixelsPerUnit;
                        Vector4     currentBorder             = spriteObject.border;

                        // Texture, pixelsPerUnit and border are always carried over; only a
                        // non-null textureRect or normalizedPivot overrides the current value.
                        Texture2D   setTexture          = currentTexture;
                        Rect        setTextureRect      = textureRect.HasValue         ? textureRect.Value : currentTextureRect;
                        Vector2     setNormalizedPivot  = normalizedPivot.HasValue     ? normalizedPivot.Value : currentNormalizedPivot;
                        float       setPixelsPerUnit    = currentPixelsPerUnit;
                        Vector4     setBorder           = currentBorder;

                        // 全て一致してたら編集不要なのでそのまま返す.
                        if(currentTexture == setTexture && currentTextureRect == setTextureRect && currentNormalizedPivot == setNormalizedPivot && currentPixelsPerUnit == setPixelsPerUnit && currentBorder == setBorder)
                        {
                                // Returning the same instance avoids allocating a new Sprite when
                                // a setter passes the values the sprite already has.
                                return spriteObject;
                        }

                        // Rebuilds with extrude 0 and a tight mesh; neither value is read from the
                        // source sprite.
                        return Sprite.Create(setTexture, setTextureRect, setNormalizedPivot, setPixelsPerUnit, 0, SpriteMeshType.Tight, setBorder);
                }

                //=========================================================================
                //=========================================================================
                private static Vector2 getNormalizedPivotFromSpriteObject(Sprite spriteObject)
                {
                  Vector2 pivot = Vector2.zero;

                  if(spriteObject != null)
                  {
                          // Divides the pixel pivot by the rect size per axis, e.g. pivot (100,
                          // 25) in a 200x100 rect gives (0.5, 0.25); a zero width or height yields
                          // 0 on that axis instead of dividing by zero.
                          pivot = new Vector2(spriteObject.rect.width  > 0f ? (spriteObject.pivot.x / spriteObject.rect.width)  : 0f,
                                              spriteObject.rect.height > 0f ? (spriteObject.pivot.y / spriteObject.rect.height) : 0f);
                  }

                  return pivot;
                }
        }
}
