/*
 * Plays keyframe animations and writes the animated values onto sprites, text, models or
 * GameObjects. Each element type (sprite pattern, position, scale, rotation, color, flips) keeps a
 * cursor: the current keyframe index and the time spent in it. progressAnimation moves these
 * cursors, and it is reached through stepAnimation or changeAnimationTime. The element values are
 * interpolated from the current and next keyframe only when they are first read after a move, and
 * are then cached. applyAnimation writes each value as a change: it reads the target's current
 * value through an applier, adds the difference between the new animated value and the last one
 * recorded in an AnimationWork, then records the new value. Call initialize before anything else,
 * because it allocates the per-element work array that the other methods index.
 */
using System;  // Math
using UnityEngine;

namespace Common
{
 public class KeyFrameAnimCtrl : AnimCtrlBase
 {
  /// <summary>
  /// Holds the animated values that applyAnimation last wrote to a target. The next apply uses them
  /// as the baseline for its difference. Because of this, changes that other code makes to the
  /// target between frames are kept rather than overwritten.
  /// </summary>
  public class AnimationWork
  {
   /// <summary>
   /// Starts every channel at its identity value (zero offset, unit scale, white, no flip), so the
   /// first apply adds exactly the first animated value.
   /// </summary>
   public AnimationWork()
   {
    resetLastSpritePatternIndex();
    resetLastPosition();
    resetLastScale();
    resetLastRotation();
    resetLastColor();
    resetLastHorizontalFlip();
    resetLastVerticalFlip();
   }
   /// <summary>
   /// Each reset re-baselines one channel, so the next apply adds the whole current animated value
   /// instead of a difference from a stale one.
   /// </summary>
   public void resetLastSpritePatternIndex()
   {
    lastSpritePatternIndex = 0;
   }
   public void resetLastPosition()
   {
    lastPosition = Vector2.zero;
   }
   public void resetLastScale()
   {
    lastScale = Vector2.one;
   }
   public void resetLastRotation()
   {
    lastRotation = 0.0f;
   }
   public void resetLastColor()
   {
    lastColor = Color.white;
   }
   public void resetLastHorizontalFlip()
   {
    lastHorizontalFlip = false;
   }
   public void resetLastVerticalFlip()
   {
    lastVerticalFlip = false;
   }
   public uint lastSpritePatternIndex { get; set; }
   public Vector2 lastPosition { get; set; }
   public Vector2 lastScale { get; set; }
   public float lastRotation { get; set; }
   public Color lastColor { get; set; }
   public bool lastHorizontalFlip { get; set; }
   public bool lastVerticalFlip { get; set; }
  }
  /// <summary>
  /// Reads and writes each animated property of an untyped target. applyAnimation calls the getter
  /// and then the setter for every property. The implementations below return neutral values and
  /// ignore writes when the target is not of the type they handle.
  /// </summary>
  public interface AnimationApplier
  {
   void setSpritePatternIndex(object targetObject, SpriteTexture spriteTexture, uint spritePatternIndex);
   uint getSpritePatternIndex(object targetObject, SpriteTexture spriteTexture);
   void setPosition(object targetObject, Vector2 position);
   Vector2 getPosition(object targetObject);
   void setScale(object targetObject, Vector2 scale);
   Vector2 getScale(object targetObject);
   void setRotation(object targetObject, float rotation);
   float getRotation(object targetObject);
   void setColor(object targetObject, Color color);
   Color getColor(object targetObject);
   void setHorizontalFlip(object targetObject, bool horizontalFlip);
   bool getHorizontalFlip(object targetObject);
   void setVerticalFlip(object targetObject, bool verticalFlip);
   bool getVerticalFlip(object targetObject);
  }
  public class SpriteAnimationApplier : AnimationApplier
  {
   public SpriteAnimationApplier()
   {
   }
   /// <summary>
   /// Only a SpriteBase target is changed; any other object is silently ignored.
   /// </summary>
   public virtual void setSpritePatternIndex(object targetObject, SpriteTexture spriteTexture, uint spritePatternIndex)
   {
    SpriteBase sprite = targetObject as SpriteBase;
    if (sprite != null) {
     // The texture is swapped before the index is set, so that the pattern index refers to the
     // texture that was passed in. The texture is left alone when it already matches.
     if (sprite.getSpriteTexture() != spriteTexture) {
      sprite.setSpriteTexture(spriteTexture);
     }
     sprite.setSpritePatternIndex(spritePatternIndex);
    }
   }
   /// <summary>
   /// The texture argument is unused here; the index comes straight from the sprite.
   /// </summary>
   public virtual uint getSpritePatternIndex(object targetObject, SpriteTexture spriteTexture)
   {
    uint spritePatternIndex = 0;
    SpriteBase sprite = targetObject as SpriteBase;
    if (sprite != null) {
     spritePatternIndex = sprite.getSpritePatternIndex();
    }
    return spritePatternIndex;
   }
   public virtual void setPosition(object targetObject, Vector2 position)
   {
    SpriteBase sprite = targetObject as SpriteBase;
    if (sprite != null) {
     sprite.setPosition(position);
    }
   }
   public virtual Vector2 getPosition(object targetObject)
   {
    Vector2 position = Vector2.zero;
    SpriteBase sprite = targetObject as SpriteBase;
    if (sprite != null) {
     position = sprite.getPosition();
    }
    return position;
   }
   public virtual void setScale(object targetObject, Vector2 scale)
   {
    SpriteBase sprite = targetObject as SpriteBase;
    if (sprite != null) {
     sprite.setScale(scale);
    }
   }
   public virtual Vector2 getScale(object targetObject)
   {
    Vector2 scale = Vector2.one;
    SpriteBase sprite = targetObject as SpriteBase;
    if (sprite != null) {
     scale = sprite.getScale();
    }
    return scale;
   }
   public virtual void setRotation(object targetObject, float rotation)
   {
    SpriteBase sprite = targetObject as SpriteBase;
    if (sprite != null) {
     sprite.setRotation(rotation);
    }
   }
   public virtual float getRotation(object targetObject)
   {
    float rotation = 0.0f;
    SpriteBase sprite = targetObject as SpriteBase;
    if (sprite != null) {
     rotation = sprite.getRotation();
    }
    return rotation;
   }
   public virtual void setColor(object targetObject, Color color)
   {
    SpriteBase sprite = targetObject as SpriteBase;
    if (sprite != null) {
     sprite.setColor(color);
    }
   }
   public virtual Color getColor(object targetObject)
   {
    Color color = Color.white;
    SpriteBase sprite = targetObject as SpriteBase;
    if (sprite != null) {
     color = sprite.getColor();
    }
    return color;
   }
   public virtual void setHorizontalFlip(object targetObject, bool horizontalFlip)
   {
    SpriteBase sprite = targetObject as SpriteBase;
    if (sprite != null) {
     sprite.setHorizontalFlip(horizontalFlip);
    }
   }
   public virtual bool getHorizontalFlip(object targetObject)
   {
    bool horizontalFlip = false;
    SpriteBase sprite = targetObject as SpriteBase;
    if (sprite != null) {
     horizontalFlip = sprite.getHorizontalFlip();
    }
    return horizontalFlip;
   }
   public virtual void setVerticalFlip(object targetObject, bool verticalFlip)
   {
    SpriteBase sprite = targetObject as SpriteBase;
    if (sprite != null) {
     sprite.setVerticalFlip(verticalFlip);
    }
   }
   public virtual bool getVerticalFlip(object targetObject)
   {
    bool verticalFlip = false;
    SpriteBase sprite = targetObject as SpriteBase;
    if (sprite != null) {
     verticalFlip = sprite.getVerticalFlip();
    }
    return verticalFlip;
   }
  }
  /// <summary>
  /// Text has no sprite pattern and no flips. Those setters do nothing and those getters return 0
  /// or false, so the animation channels for them have no visible effect.
  /// </summary>
  public class TextAnimationApplier : AnimationApplier
  {
   public TextAnimationApplier()
   {
   }
   public virtual void setSpritePatternIndex(object targetObject, SpriteTexture spriteTexture, uint spritePatternIndex)
   {
   }
   public virtual uint getSpritePatternIndex(object targetObject, SpriteTexture spriteTexture)
   {
    return 0;
   }
   public virtual void setPosition(object targetObject, Vector2 position)
   {
    TextBase text = targetObject as TextBase;
    if (text != null) {
     text.setPosition(position);
    }
   }
   public virtual Vector2 getPosition(object targetObject)
   {
    Vector2 position = Vector2.zero;
    TextBase text = targetObject as TextBase;
    if (text != null) {
     position = text.getPosition();
    }
    return position;
   }
   public virtual void setScale(object targetObject, Vector2 scale)
   {
    TextBase text = targetObject as TextBase;
    if (text != null) {
     text.setScale(scale);
    }
   }
   public virtual Vector2 getScale(object targetObject)
   {
    Vector2 scale = Vector2.one;
    TextBase text = targetObject as TextBase;
    if (text != null) {
     scale = text.getScale();
    }
    return scale;
   }
   public virtual void setRotation(object targetObject, float rotation)
   {
    TextBase text = targetObject as TextBase;
    if (text != null) {
     text.setRotation(rotation);
    }
   }
   public virtual float getRotation(object targetObject)
   {
    float rotation = 0.0f;
    TextBase text = targetObject as TextBase;
    if (text != null) {
     rotation = text.getRotation();
    }
    return rotation;
   }
   public virtual void setColor(object targetObject, Color color)
   {
    TextBase text = targetObject as TextBase;
    if (text != null) {
     text.setColor(color);
    }
   }
   public virtual Color getColor(object targetObject)
   {
    Color color = Color.white;
    TextBase text = targetObject as TextBase;
    if (text != null) {
     color = text.getColor();
    }
    return color;
   }
   public virtual void setHorizontalFlip(object targetObject, bool horizontalFlip)
   {
   }
   public virtual bool getHorizontalFlip(object targetObject)
   {
    return false;
   }
   public virtual void setVerticalFlip(object targetObject, bool verticalFlip)
   {
   }
   public virtual bool getVerticalFlip(object targetObject)
   {
    return false;
   }
  }
  /// <summary>
  /// Maps the 2D animation onto a 3D model. Position and scale drive x and y and keep z. Rotation
  /// drives only the z Euler angle.
  /// </summary>
  public class ModelAnimationApplier : AnimationApplier
  {
   public ModelAnimationApplier()
   {
   }
   public virtual void setSpritePatternIndex(object targetObject, SpriteTexture spriteTexture, uint spritePatternIndex)
   {
   }
   public virtual uint getSpritePatternIndex(object targetObject, SpriteTexture spriteTexture)
   {
    return 0;
   }
   public virtual void setPosition(object targetObject, Vector2 position)
   {
    ModelBase model = targetObject as ModelBase;
    if (model != null) {
     // The model's z depth is read back so that a 2D position change never moves it in depth.
     Vector3 modelPosition = model.getPosition();
     model.setPosition(new Vector3(position.x, position.y, modelPosition.z));
    }
   }
   public virtual Vector2 getPosition(object targetObject)
   {
    Vector2 position = Vector2.zero;
    ModelBase model = targetObject as ModelBase;
    if (model != null) {
     // The implicit Vector3-to-Vector2 conversion drops z, which matches what setPosition keeps.
     position = model.getPosition();
    }
    return position;
   }
   public virtual void setScale(object targetObject, Vector2 scale)
   {
    ModelBase model = targetObject as ModelBase;
    if (model != null) {
     Vector3 modelScale = model.getScale();
     model.setScale(new Vector3(scale.x, scale.y, modelScale.z));
    }
   }
   public virtual Vector2 getScale(object targetObject)
   {
    Vector2 scale = Vector2.one;
    ModelBase model = targetObject as ModelBase;
    if (model != null) {
     scale = model.getScale();
    }
    return scale;
   }
   public virtual void setRotation(object targetObject, float rotation)
   {
    ModelBase model = targetObject as ModelBase;
    if (model != null) {
     Vector3 modelRotation = model.getRotation();
     // The x and y rotations are preserved; only the z rotation is animated.
     model.setRotation(new Vector3(modelRotation.x, modelRotation.y, rotation));
    }
   }
   public virtual float getRotation(object targetObject)
   {
    float rotation = 0.0f;
    ModelBase model = targetObject as ModelBase;
    if (model != null) {
     rotation = model.getRotation().z;
    }
    return rotation;
   }
   /// <summary>
   /// Color applies only to SimpleModel targets, and the same color is written to every main color
   /// at once.
   /// </summary>
   public virtual void setColor(object targetObject, Color color)
   {
    SimpleModel model = targetObject as SimpleModel;
    if (model != null) {
     model.setAllMainColor(color);
    }
   }
   /// <summary>
   /// Reads the main color at index 0. The color change is therefore computed against that first
   /// color even though the setter writes to all of them.
   /// </summary>
   public virtual Color getColor(object targetObject)
   {
    Color color = Color.white;
    SimpleModel model = targetObject as SimpleModel;
    if (model != null) {
     color = model.getMainColor(0);
    }
    return color;
   }
   public virtual void setHorizontalFlip(object targetObject, bool horizontalFlip)
   {
   }
   public virtual bool getHorizontalFlip(object targetObject)
   {
    return false;
   }
   public virtual void setVerticalFlip(object targetObject, bool verticalFlip)
   {
   }
   public virtual bool getVerticalFlip(object targetObject)
   {
    return false;
   }
  }
  /// <summary>
  /// Works on the GameObject's local transform. Flips are stored as the sign of localScale x and y,
  /// and the scale and flip methods below cooperate around that sign.
  /// </summary>
  public class GameObjectAnimationApplier : AnimationApplier
  {
   public GameObjectAnimationApplier()
   {
   }
   public virtual void setSpritePatternIndex(object targetObject, SpriteTexture spriteTexture, uint spritePatternIndex)
   {
    GameObject gameObject = targetObject as GameObject;
    if (gameObject != null) {
     // With no texture, a null sprite is passed on to the utility rather than leaving the old
     // sprite in place.
     Sprite sprite = (spriteTexture != null) ? spriteTexture.getSpriteObject(spritePatternIndex) : null;
     GameObjectUtility.changeGameObjectSprite(gameObject, sprite);
    }
   }
   /// <summary>
   /// Finds the current sprite by a linear search through the texture's sprite array. When there is
   /// no texture, no array, or no match, the result is 0.
   /// </summary>
   public virtual uint getSpritePatternIndex(object targetObject, SpriteTexture spriteTexture)
   {
    uint spritePatternIndex = 0;
    GameObject gameObject = targetObject as GameObject;
    if (gameObject != null) {
     Sprite sprite = GameObjectUtility.getGameObjectSprite(gameObject);
     if (spriteTexture != null) {
      Sprite[] spriteArray = spriteTexture.getSpriteObjectArray();
      if (spriteArray != null) {
       for (uint spriteIndex = 0; spriteIndex < spriteArray.Length; spriteIndex++) {
        if (sprite == spriteArray[spriteIndex]) {
         spritePatternIndex = spriteIndex;
         break;
        }
       }
      }
     }
    }
    return spritePatternIndex;
   }
   public virtual void setPosition(object targetObject, Vector2 position)
   {
    GameObject gameObject = targetObject as GameObject;
    if (gameObject != null) {
     Vector3 localPosition = gameObject.transform.localPosition;
     gameObject.transform.localPosition = new Vector3(position.x, position.y, localPosition.z);
    }
   }
   public virtual Vector2 getPosition(object targetObject)
   {
    Vector2 position = Vector2.zero;
    GameObject gameObject = targetObject as GameObject;
    if (gameObject != null) {
     Vector3 localPosition = gameObject.transform.localPosition;
     position = new Vector2(localPosition.x, localPosition.y);
    }
    return position;
   }
   public virtual void setScale(object targetObject, Vector2 scale)
   {
    GameObject gameObject = targetObject as GameObject;
    if (gameObject != null) {
     Vector3 localScale = gameObject.transform.localScale;
     // Keeps the existing sign of each axis so that scale animation does not undo a flip. For
     // example, localScale.x = -2 with an animated scale.x of 3 becomes -3.
     gameObject.transform.localScale = new Vector3((localScale.x < 0.0f ? -scale.x : scale.x), (localScale.y < 0.0f ? -scale.y : scale.y), localScale.z);
    }
   }
   public virtual Vector2 getScale(object targetObject)
   {
    Vector2 scale = Vector2.one;
    GameObject gameObject = targetObject as GameObject;
    if (gameObject != null) {
     Vector3 localScale = gameObject.transform.localScale;
     // Absolute values are returned so that the scale difference in applyAnimation works on
     // magnitudes and ignores the flip sign.
     scale = new Vector2(Math.Abs(localScale.x), Math.Abs(localScale.y));
    }
    return scale;
   }
   public virtual void setRotation(object targetObject, float rotation)
   {
    GameObject gameObject = targetObject as GameObject;
    if (gameObject != null) {
     Vector3 localEulerAngles = gameObject.transform.localEulerAngles;
     gameObject.transform.localEulerAngles = new Vector3(localEulerAngles.x, localEulerAngles.y, rotation);
    }
   }
   public virtual float getRotation(object targetObject)
   {
    float rotation = 0.0f;
    GameObject gameObject = targetObject as GameObject;
    if (gameObject != null) {
     // Unity reports localEulerAngles in the 0 to 360 range, so a rotation set as -30 reads back
     // as 330. Adding a difference to it still lands on the same angle.
     rotation = gameObject.transform.localEulerAngles.z;
    }
    return rotation;
   }
   public virtual void setColor(object targetObject, Color color)
   {
    GameObject gameObject = targetObject as GameObject;
    if (gameObject != null) {
     GameObjectUtility.changeGameObjectColor(gameObject, color);
    }
   }
   public virtual Color getColor(object targetObject)
   {
    Color color = Color.white;
    GameObject gameObject = targetObject as GameObject;
    if (gameObject != null) {
     color = GameObjectUtility.getGameObjectColor(gameObject);
    }
    return color;
   }
   public virtual void setHorizontalFlip(object targetObject, bool horizontalFlip)
   {
    GameObject gameObject = targetObject as GameObject;
    if (gameObject != null) {
     Vector3 localScale = gameObject.transform.localScale;
     // Flipping sets only the sign of x and keeps its magnitude, which is what getScale and
     // setScale rely on.
     gameObject.transform.localScale = new Vector3((horizontalFlip ? -Math.Abs(localScale.x) : Math.Abs(localScale.x)),
                                                   localScale.y,
                                                   localScale.z);
    }
   }
   public virtual bool getHorizontalFlip(object targetObject)
   {
    bool horizontalFlip = false;
    GameObject gameObject = targetObject as GameObject;
    if (gameObject != null) {
     // A horizontal flip is read as a negative x scale. A zero scale reads as not flipped.
     horizontalFlip = (gameObject.transform.localScale.x < 0.0f);
    }
    return horizontalFlip;
   }
   public virtual void setVerticalFlip(object targetObject, bool verticalFlip)
   {
    GameObject gameObject = targetObject as GameObject;
    if (gameObject != null) {
     Vector3 localScale = gameObject.transform.localScale;
     gameObject.transform.localScale = new Vector3(localScale.x,
                                                   (verticalFlip ? -Math.Abs(localScale.y) : Math.Abs(localScale.y)),
                                                   localScale.z);
    }
   }
   public virtual bool getVerticalFlip(object targetObject)
   {
    bool verticalFlip = false;
    GameObject gameObject = targetObject as GameObject;
    if (gameObject != null) {
     verticalFlip = (gameObject.transform.localScale.y < 0.0f);
    }
    return verticalFlip;
   }
  }
  /// <summary>
  /// Options that mirror the animated values before they are applied. They negate the position x
  /// and y and the rotation, and the mirrored value is what gets recorded as the last value.
  /// </summary>
  public class AnimationAppliedOption
  {
   private bool m_PositionHorizontalFlip;
   private bool m_PositionVerticalFlip;
   private bool m_RotationFlip;
   public AnimationAppliedOption()
   {
    m_PositionHorizontalFlip = false;
    m_PositionVerticalFlip = false;
    m_RotationFlip = false;
   }
   public void setPositionHorizontalFlip(bool flip)
   {
    m_PositionHorizontalFlip = flip;
   }
   public bool getPositionHorizontalFlip()
   {
    return m_PositionHorizontalFlip;
   }
   public void setPositionVerticalFlip(bool flip)
   {
    m_PositionVerticalFlip = flip;
   }
   public bool getPositionVerticalFlip()
   {
    return m_PositionVerticalFlip;
   }
   public void setRotationFlip(bool flip)
   {
    m_RotationFlip = flip;
   }
   public bool getRotationFlip()
   {
    return m_RotationFlip;
   }
  }
  public KeyFrameAnimCtrl()
  {
  }
  /// <summary>
  /// Without force, passing the data already playing keeps the current progress. Otherwise every
  /// cursor restarts and seeks to firstTime.
  /// </summary>
  public void changeAnimation(KeyFrameAnimData keyFrameAnimData, float firstTime, bool force)
  {
   if (!force && m_KeyFrameAnimData == keyFrameAnimData) {
    return;
   }
   m_KeyFrameAnimData = keyFrameAnimData;
   changeAnimationTime(firstTime);
  }
  /// <summary>
  /// Seeks to an absolute time. All cursors go back to keyframe 0 at time 0 with default values,
  /// and then the controller advances by time. A negative time clamps at the start and marks each
  /// sequence as at its edge. If no data is set, progressAnimation returns early and the defaults
  /// remain.
  /// </summary>
  public void changeAnimationTime(float time)
  {
   for (int i = 0; i < (int)KeyFrameAnimData.ElementType.CountMax; i++) {
    ElementValueWork work = m_ElementValueWorkArray[i];
    work.setElementValue(KeyFrameAnimData.getElementDefaultValue((KeyFrameAnimData.ElementType)i));
    work.setKeyFrameIndex(0);
    work.setTimeInKeyFrame(0.0f);
    work.setArrivedToEdge(false);
   }
   progressAnimation(time);
  }
  /// <summary>
  /// Uses the sprite's own texture, so the pattern index is applied within the texture the sprite
  /// already has.
  /// </summary>
  public void applyAnimationToSprite(SpriteBase sprite, AnimationAppliedOption animationAppliedOption = null)
  {
   if (sprite == null) {
    return;
   }
   applyAnimation(sprite, sprite.getSpriteTexture(), m_AnimationWork, SPRITE_ANIMATION_APPLIER, animationAppliedOption);
  }
  public void applyAnimationToText(TextBase text, AnimationAppliedOption animationAppliedOption = null)
  {
   if (text == null) {
    return;
   }
   applyAnimation(text, null, m_AnimationWork, TEXT_ANIMATION_APPLIER, animationAppliedOption);
  }
  public void applyAnimationToModel(ModelBase model, AnimationAppliedOption animationAppliedOption = null)
  {
   if (model == null) {
    return;
   }
   applyAnimation(model, null, m_AnimationWork, MODEL_ANIMATION_APPLIER, animationAppliedOption);
  }
  /// <summary>
  /// A GameObject carries no SpriteTexture here, so the caller must supply the texture whose sprite
  /// array the pattern index refers to.
  /// </summary>
  public void applyAnimationToGameObject(GameObject gameObject, SpriteTexture spriteTexture, AnimationAppliedOption animationAppliedOption = null)
  {
   if (gameObject == null) {
    return;
   }
   applyAnimation(gameObject, spriteTexture, m_AnimationWork, GAME_OBJECT_ANIMATION_APPLIER, animationAppliedOption);
  }
  public void setAnimationSpeed(float speed)
  {
   m_AnimationSpeed = speed;
  }
  public float getAnimationSpeed()
  {
   return m_AnimationSpeed;
  }
  public void setAnimationPause(bool pause)
  {
   m_AnimationPause = pause;
  }
  public bool getAnimationPause()
  {
   return m_AnimationPause;
  }
  /// <summary>
  /// The elapsed time is scaled by the speed, so a negative speed plays backwards. While paused,
  /// progressAnimation still runs with 0, which keeps each edge flag and marks the cached values as
  /// stale.
  /// </summary>
  public void stepAnimation(float stepTime)
  {
   float progressTime = !m_AnimationPause ? (stepTime * m_AnimationSpeed) : 0.0f;
   progressAnimation(progressTime);
  }
  /// <summary>
  /// The animation counts as finished when there is no data, no sequences, or when every valid
  /// sequence's cursor reached an edge on its last move. A sequence whose next index never equals
  /// its own and never yields a null keyframe keeps running, so this stays false.
  /// </summary>
  public bool isAnimationFinished()
  {
   if (m_KeyFrameAnimData == null) {
    return true;
   }
   KeyFrameAnimData.Animation animation = m_KeyFrameAnimData.getAnimation();
   if (animation == null || animation.sequenceArray == null) {
    return true;
   }
   foreach (KeyFrameAnimData.Sequence sequence in animation.sequenceArray) {
    if (sequence == null) {
     continue;
    }
    KeyFrameAnimData.ElementType elementType = sequence.elementType;
    int elementIndex = (int)elementType;
    // Element types at or beyond CountMax are skipped, matching progressAnimation, so they cannot
    // block finishing.
    if (elementIndex >= (int)KeyFrameAnimData.ElementType.CountMax) {
     continue;
    }
    ElementValueWork work = m_ElementValueWorkArray[elementIndex];
    bool arrivedToEdge = work.getArrivedToEdge();
    if (!arrivedToEdge) {
     return false;
    }
   }
   return true;
  }
  /// <summary>
  /// True only when the current data contains a sequence for this element. Elements without one
  /// still report their default value.
  /// </summary>
  public bool isElementEnable(KeyFrameAnimData.ElementType elementType)
  {
   bool enable = false;
   if (m_KeyFrameAnimData != null && m_KeyFrameAnimData.findSequence(elementType) != null) {
    enable = true;
   }
   return enable;
  }
  /// <summary>
  /// Convert.ToBoolean gives true for any nonzero float. The integer conversions below round to
  /// nearest with ties to even (2.5 becomes 2, 3.5 becomes 4), and they throw OverflowException
  /// when the value is out of range, for example a negative value converted to uint.
  /// </summary>
  public bool getElementValueAtBool(KeyFrameAnimData.ElementType elementType)
  {
   return Convert.ToBoolean(getElementValue(elementType));
  }
  public sbyte getElementValueAtSByte(KeyFrameAnimData.ElementType elementType)
  {
   return Convert.ToSByte(getElementValue(elementType));
  }
  public byte getElementValueAtByte(KeyFrameAnimData.ElementType elementType)
  {
   return Convert.ToByte(getElementValue(elementType));
  }
  public short getElementValueAtShort(KeyFrameAnimData.ElementType elementType)
  {
   return Convert.ToInt16(getElementValue(elementType));
  }
  public ushort getElementValueAtUShort(KeyFrameAnimData.ElementType elementType)
  {
   return Convert.ToUInt16(getElementValue(elementType));
  }
  public int getElementValueAtInt(KeyFrameAnimData.ElementType elementType)
  {
   return Convert.ToInt32(getElementValue(elementType));
  }
  public uint getElementValueAtUInt(KeyFrameAnimData.ElementType elementType)
  {
   return Convert.ToUInt32(getElementValue(elementType));
  }
  public float getElementValueAtFloat(KeyFrameAnimData.ElementType elementType)
  {
   return getElementValue(elementType);
  }
  /// <summary>
  /// Reading values is lazy. The first read after progressAnimation recomputes every element once,
  /// and later reads use the cache until the next move. Element types out of range return 0 without
  /// touching the cache.
  /// </summary>
  public float getElementValue(KeyFrameAnimData.ElementType elementType)
  {
   float elementValue = 0.0f;
   if (elementType < KeyFrameAnimData.ElementType.CountMax) {
    if (!m_ElementValuesUpdated) {
     updateElementValues();
     m_ElementValuesUpdated = true;
    }
    elementValue = m_ElementValueWorkArray[(int)elementType].getElementValue();
   }
   return elementValue;
  }
  public KeyFrameAnimData getKeyFrameAnimData()
  {
   return m_KeyFrameAnimData;
  }
  public AnimationWork getAnimationWork()
  {
   return m_AnimationWork;
  }
  public override void initialize()
  {
   base.initialize();
   m_KeyFrameAnimData = null;
   m_AnimationSpeed = 1.0f;
   m_AnimationPause = false;
   // Marked up to date because the work entries below already hold the default values and no data
   // is set.
   m_ElementValuesUpdated = true;
   m_ElementValueWorkArray = new ElementValueWork[(int)KeyFrameAnimData.ElementType.CountMax];
   for (int i = 0; i < (int)KeyFrameAnimData.ElementType.CountMax; i++) {
    m_ElementValueWorkArray[i] = new ElementValueWork(KeyFrameAnimData.getElementDefaultValue((KeyFrameAnimData.ElementType)i),
                                                      0,
                                                      0.0f,
                                                      false);
   }
   m_AnimationWork = new AnimationWork();
  }
  public override void release()
  {
   base.release();
  }
  /// <summary>
  /// Moves each sequence's cursor by progressTime in keyframe time units, in either direction.
  /// Values are only invalidated here; they are interpolated later in getElementValue.
  /// </summary>
  public void progressAnimation(float progressTime)
  {
   if (m_KeyFrameAnimData == null) {
    return;
   }
   KeyFrameAnimData.Animation animation = m_KeyFrameAnimData.getAnimation();
   if (animation == null || animation.sequenceArray == null) {
    return;
   }
   foreach (KeyFrameAnimData.Sequence sequence in animation.sequenceArray) {
    if (sequence == null) {
     continue;
    }
    KeyFrameAnimData.ElementType elementType = sequence.elementType;
    int elementIndex = (int)elementType;
    if (elementIndex >= (int)KeyFrameAnimData.ElementType.CountMax) {
     continue;
    }
    ElementValueWork work = m_ElementValueWorkArray[elementIndex];
    int keyFrameIndex = work.getKeyFrameIndex();
    float timeInKeyFrame = work.getTimeInKeyFrame();
    // The edge flag carries over only for a zero step. Any real step clears it and re-evaluates
    // it, so stepping back from the end makes the animation unfinished again.
    bool arrivedToEdge = (progressTime == 0.0f) && work.getArrivedToEdge();
    // If the stored index has no keyframe, the cursor is written back unchanged.
    KeyFrameAnimData.KeyFrame keyFrame = sequence.getKeyFrame(keyFrameIndex);
    if (keyFrame != null) {
     if (progressTime > 0.0f) {
      timeInKeyFrame += progressTime;
      for (;;) {
       // Every keyframe lasts at least one time unit, so zero-length keyframes are still consumed
       // and the loop always progresses.
       int keyFrameTime = Math.Max(keyFrame.time, 1);
       // Stops once the time fits inside the current keyframe. For example, with durations 10 then
       // 5, at time 4 in frame 0, a step of 8 gives 12, which passes into frame 1 with 2 left.
       if (timeInKeyFrame < keyFrameTime) {
        break;
       }
       int nextKeyFrameIndex = sequence.getNextKeyFrameIndex(keyFrameIndex);
       // When the next index equals the current one, there is no further keyframe. The cursor is
       // clamped to the end of this keyframe and flagged as at the edge.
       if (keyFrameIndex == nextKeyFrameIndex) {
        arrivedToEdge = true;
        timeInKeyFrame = (float)keyFrameTime;
        break;
       }
       KeyFrameAnimData.KeyFrame nextKeyFrame = sequence.getKeyFrame(nextKeyFrameIndex);
       if (nextKeyFrame == null) {
        arrivedToEdge = true;
        timeInKeyFrame = (float)keyFrameTime;
        break;
       }
       // The leftover time carries into the next keyframe, so a large step can cross several
       // keyframes in one call.
       timeInKeyFrame -= keyFrameTime;
       keyFrameIndex = nextKeyFrameIndex;
       keyFrame = nextKeyFrame;
      }
     } else if (progressTime < 0.0f) {
      timeInKeyFrame += progressTime;
      for (;;) {
       if (timeInKeyFrame >= 0.0f) {
        break;
       }
       // Moving backwards leaves through the start of each keyframe and needs a previous keyframe
       // to continue.
       int prevKeyFrameIndex = sequence.getPrevKeyFrameIndex(keyFrameIndex);
       if (keyFrameIndex == prevKeyFrameIndex) {
        arrivedToEdge = true;
        timeInKeyFrame = 0.0f;
        break;
       }
       KeyFrameAnimData.KeyFrame prevKeyFrame = sequence.getKeyFrame(prevKeyFrameIndex);
       if (prevKeyFrame == null) {
        arrivedToEdge = true;
        timeInKeyFrame = 0.0f;
        break;
       }
       int keyFrameTime = Math.Max(prevKeyFrame.time, 1);
       // The cursor enters the previous keyframe from its end. For example, a time of -3 with a
       // previous duration of 10 becomes 7 in that keyframe.
       timeInKeyFrame += keyFrameTime;
       keyFrameIndex = prevKeyFrameIndex;
       keyFrame = prevKeyFrame;
      }
     }
    }
    work.setKeyFrameIndex(keyFrameIndex);
    work.setTimeInKeyFrame(timeInKeyFrame);
    work.setArrivedToEdge(arrivedToEdge);
   }
   // Marks the cached element values as stale so that the next read recomputes them from the new
   // cursors.
   m_ElementValuesUpdated = false;
  }
  /// <summary>
  /// Applies every channel in a fixed order: sprite pattern, position, scale, rotation, color,
  /// flips. Each channel is applied as current target value plus (new animated value minus last
  /// recorded value), and then the new value is recorded in animationWork.
  /// </summary>
  public void applyAnimation(object targetObject, SpriteTexture spriteTexture, AnimationWork animationWork, AnimationApplier animationApplier, AnimationAppliedOption animationAppliedOption = null)
  {
   if (targetObject == null || animationWork == null || animationApplier == null) {
    return;
   }
   uint spritePatternIndex = getElementValueAtUInt(KeyFrameAnimData.ElementType.SpritePatternIndex);
   uint lastSpritePatternIndex = animationWork.lastSpritePatternIndex;
   {
    uint orgSpritePatternIndex = animationApplier.getSpritePatternIndex(targetObject, spriteTexture);
    // This is uint arithmetic. With the default unchecked arithmetic, a backwards difference wraps
    // and then cancels out: original 5, new 2, last 4 gives 5 + (2 - 4) = 3.
    uint resultSpritePatternIndex = orgSpritePatternIndex + (spritePatternIndex - lastSpritePatternIndex);
    animationApplier.setSpritePatternIndex(targetObject, spriteTexture, resultSpritePatternIndex);
    animationWork.lastSpritePatternIndex = spritePatternIndex;
   }
   Vector2 position = new Vector2(getElementValueAtFloat(KeyFrameAnimData.ElementType.PositionX), getElementValueAtFloat(KeyFrameAnimData.ElementType.PositionY));
   // The last position is stored after any flip option is applied, so the next difference compares
   // values that were mirrored the same way.
   Vector2 lastPosition = new Vector2(animationWork.lastPosition.x, animationWork.lastPosition.y);
   if (animationAppliedOption != null) {
    if (animationAppliedOption.getPositionHorizontalFlip()) {
     position.x = -position.x;
    }
    if (animationAppliedOption.getPositionVerticalFlip()) {
     position.y = -position.y;
    }
   }
   {
    Vector2 orgPosition = animationApplier.getPosition(targetObject);
    // For example, a target at x 100 animated from 0 to 10 moves to 110. On the next frame, going
    // from 10 to 20, it moves to 120, and any move made by other code in between is kept.
    Vector2 resultPosition = new Vector2(orgPosition.x + (position.x - lastPosition.x),
                                         orgPosition.y + (position.y - lastPosition.y));
    animationApplier.setPosition(targetObject, resultPosition);
    animationWork.lastPosition = position;
   }
   Vector2 scale = new Vector2(getElementValueAtFloat(KeyFrameAnimData.ElementType.ScaleX), getElementValueAtFloat(KeyFrameAnimData.ElementType.ScaleY));
   Vector2 lastScale = new Vector2(animationWork.lastScale.x, animationWork.lastScale.y);
   {
    Vector2 orgScale = animationApplier.getScale(targetObject);
    // Scale is combined by addition, not multiplication. A target at scale 2 whose animation goes
    // from 1 to 1.5 ends at 2.5.
    Vector2 resultScale = new Vector2(orgScale.x + (scale.x - lastScale.x),
                                      orgScale.y + (scale.y - lastScale.y));
    animationApplier.setScale(targetObject, resultScale);
    animationWork.lastScale = scale;
   }
   {
    float rotation = getElementValueAtFloat(KeyFrameAnimData.ElementType.Rotation);
    float lastRotation = animationWork.lastRotation;
    // The negated rotation is also what gets recorded, so the flip option should stay the same
    // between applies.
    if (animationAppliedOption != null && animationAppliedOption.getRotationFlip()) {
     rotation = -rotation;
    }
    float orgRotation = animationApplier.getRotation(targetObject);
    float resultRotation = orgRotation + (rotation - lastRotation);
    animationApplier.setRotation(targetObject, resultRotation);
    animationWork.lastRotation = rotation;
   }
   {
    Color color = new Color(getElementValueAtFloat(KeyFrameAnimData.ElementType.ColorR),
                            getElementValueAtFloat(KeyFrameAnimData.ElementType.ColorG),
                            getElementValueAtFloat(KeyFrameAnimData.ElementType.ColorB),
                            getElementValueAtFloat(KeyFrameAnimData.ElementType.ColorA));
    Color lastColor = new Color(animationWork.lastColor.r,
                                animationWork.lastColor.g,
                                animationWork.lastColor.b,
                                animationWork.lastColor.a);
    {
     Color orgColor = animationApplier.getColor(targetObject);
     // Colors are combined per channel by addition with no clamping. A target's color can
     // therefore leave the 0 to 1 range when it already differs from the animation's baseline.
     Color resultColor = new Color(orgColor.r + (color.r - lastColor.r),
                                   orgColor.g + (color.g - lastColor.g),
                                   orgColor.b + (color.b - lastColor.b),
                                   orgColor.a + (color.a - lastColor.a));
     animationApplier.setColor(targetObject, resultColor);
     animationWork.lastColor = color;
    }
   }
   {
    bool horizontalFlip = getElementValueAtBool(KeyFrameAnimData.ElementType.HorizontalFlip);
    bool lastHorizontalFlip = animationWork.lastHorizontalFlip;
    bool orgHorizontalFlip = animationApplier.getHorizontalFlip(targetObject);
    // The target's flip is toggled only when the animated flip changed since the last apply. For
    // example, a target that is already flipped becomes unflipped when the animation goes from
    // false to true.
    bool resultHorizontalFlip = ((horizontalFlip ^ lastHorizontalFlip) ? (!orgHorizontalFlip) : orgHorizontalFlip);
    animationApplier.setHorizontalFlip(targetObject, resultHorizontalFlip);
    animationWork.lastHorizontalFlip = horizontalFlip;
   }
   {
    bool verticalFlip = getElementValueAtBool(KeyFrameAnimData.ElementType.VerticalFlip);
    bool lastVerticalFlip = animationWork.lastVerticalFlip;
    bool orgVerticalFlip = animationApplier.getVerticalFlip(targetObject);
    bool resultVerticalFlip = ((verticalFlip ^ lastVerticalFlip) ? (!orgVerticalFlip) : orgVerticalFlip);
    animationApplier.setVerticalFlip(targetObject, resultVerticalFlip);
    animationWork.lastVerticalFlip = verticalFlip;
   }
  }
  /// <summary>
  /// Per-element state: the cached interpolated value and the playback cursor into that element's
  /// sequence.
  /// </summary>
  private class ElementValueWork
  {
   private float m_ElementValue;
   private int m_KeyFrameIndex;
   /// <summary>
   /// Time elapsed since the start of the current keyframe, in the same units as the keyframe's
   /// time. After a forward clamp it equals that keyframe's duration.
   /// </summary>
   private float m_TimeInKeyFrame;
   /// <summary>
   /// Set when the last nonzero move was clamped at the first or last keyframe.
   /// </summary>
   private bool m_ArrivedToEdge;
   public ElementValueWork(float elementValue, int keyFrameIndex, float timeInKeyFrame, bool arrivedToEdge)
   {
    m_ElementValue = elementValue;
    m_KeyFrameIndex = keyFrameIndex;
    m_TimeInKeyFrame = timeInKeyFrame;
    m_ArrivedToEdge = arrivedToEdge;
   }
   public void setElementValue(float elementValue)
   {
    m_ElementValue = elementValue;
   }
   public float getElementValue()
   {
    return m_ElementValue;
   }
   public void setKeyFrameIndex(int keyFrameIndex)
   {
    m_KeyFrameIndex = keyFrameIndex;
   }
   public int getKeyFrameIndex()
   {
    return m_KeyFrameIndex;
   }
   public void setTimeInKeyFrame(float timeInKeyFrame)
   {
    m_TimeInKeyFrame = timeInKeyFrame;
   }
   public float getTimeInKeyFrame()
   {
    return m_TimeInKeyFrame;
   }
   public void setArrivedToEdge(bool arrivedToEdge)
   {
    m_ArrivedToEdge = arrivedToEdge;
   }
   public bool getArrivedToEdge()
   {
    return m_ArrivedToEdge;
   }
  }
  /// <summary>
  /// Recomputes every element type, including those without a sequence, which fall back to their
  /// defaults.
  /// </summary>
  private void updateElementValues()
  {
   for (int elementIndex = 0; elementIndex < (int)KeyFrameAnimData.ElementType.CountMax; elementIndex++) {
    KeyFrameAnimData.ElementType elementType = (KeyFrameAnimData.ElementType)elementIndex;
    KeyFrameAnimData.Sequence sequence = (m_KeyFrameAnimData != null ? m_KeyFrameAnimData.findSequence(elementType) : null);
    ElementValueWork work = m_ElementValueWorkArray[elementIndex];
    float elementValue = calculateElementValue(elementType, sequence, work.getKeyFrameIndex(), work.getTimeInKeyFrame());
    work.setElementValue(elementValue);
   }
  }
  /// <summary>
  /// Interpolates from the cursor's keyframe toward the next one. The value falls back to the
  /// default when there is no sequence or no keyframe, and holds the from-value when there is no
  /// next keyframe.
  /// </summary>
  private static float calculateElementValue(KeyFrameAnimData.ElementType elementType, KeyFrameAnimData.Sequence sequence, int keyFrameIndex, float timeInKeyFrame)
  {
   if (elementType >= KeyFrameAnimData.ElementType.CountMax) {
    return 0.0f;
   }
   float defaultValue = KeyFrameAnimData.getElementDefaultValue(elementType);
   float elementValue = defaultValue;
   if (sequence == null) {
    return elementValue;
   }
   int fromKeyFrameIndex = keyFrameIndex;
   KeyFrameAnimData.KeyFrame fromKeyFrame = sequence.getKeyFrame(fromKeyFrameIndex);
   if (fromKeyFrame == null) {
    return elementValue;
   }
   float fromValue = fromKeyFrame.value;
   elementValue = fromValue;
   KeyFrameAnimData.Interpolation interpolation = fromKeyFrame.interpolation;
   // With no interpolation, the keyframe's value is held for its whole duration and then steps to
   // the next value.
   if (interpolation == KeyFrameAnimData.Interpolation.None) {
    return elementValue;
   }
   int toKeyFrameIndex = sequence.getNextKeyFrameIndex(fromKeyFrameIndex);
   KeyFrameAnimData.KeyFrame toKeyFrame = sequence.getKeyFrame(toKeyFrameIndex);
   if (toKeyFrame == null) {
    return elementValue;
   }
   int fromKeyFrameTime = Math.Max(fromKeyFrame.time, 1);
   // This is the fraction of the current keyframe that has elapsed, clamped to the range 0 to 1.
   // For example, time 5 in a keyframe of duration 10 gives 0.5.
   float t = Math.Min(Math.Max(timeInKeyFrame / fromKeyFrameTime, 0.0f), 1.0f);
   // linear
   float t2 = t;
   if (interpolation == KeyFrameAnimData.Interpolation.Acceleration) {
    // Ease-in curve from 0 to 1. At t = 0.5 it gives cos(1.25π) + 1 ≈ 0.293, so the value starts
    // slow and speeds up.
    t2 = (float)Math.Cos(Math.PI + (Math.PI / 2.0) * t2) + 1.0f;
   } else if (interpolation == KeyFrameAnimData.Interpolation.Deceleration) {
    // Ease-out curve from 0 to 1. At t = 0.5 it gives sin(0.25π) ≈ 0.707, so the value starts fast
    // and slows down.
    t2 = (float)Math.Sin((Math.PI / 2.0) * t2);
   }
   float toValue = toKeyFrame.value;
   // For example, going from 0 to 10 with linear interpolation at t = 0.5 gives 5. The
   // Acceleration curve would give about 2.93 at the same point.
   elementValue = fromValue + (toValue - fromValue) * t2;
   return elementValue;
  }
  /// <summary>
  /// The appliers hold no state, so one shared instance of each serves every controller.
  /// </summary>
  public static SpriteAnimationApplier SPRITE_ANIMATION_APPLIER = new SpriteAnimationApplier();
  public static TextAnimationApplier TEXT_ANIMATION_APPLIER = new TextAnimationApplier();
  public static ModelAnimationApplier MODEL_ANIMATION_APPLIER = new ModelAnimationApplier();
  public static GameObjectAnimationApplier GAME_OBJECT_ANIMATION_APPLIER = new GameObjectAnimationApplier();
  private KeyFrameAnimData m_KeyFrameAnimData;
  private float m_AnimationSpeed;
  private bool m_AnimationPause;
  /// <summary>
  /// False means the cached element values are stale after progressAnimation and must be recomputed
  /// when next read.
  /// </summary>
  private bool m_ElementValuesUpdated;
  private ElementValueWork[] m_ElementValueWorkArray;
  /// <summary>
  /// The single baseline used by all four applyAnimationTo methods. A target that needs its own
  /// baseline has to go through applyAnimation with its own AnimationWork.
  /// </summary>
  private AnimationWork m_AnimationWork;
 }
}
