/*
 * Wraps a UI Image inside its own Canvas so that the object follows the same sprite interface as
 * the renderer-based sprites. Position, rotation and size go straight to the RectTransform. Scale
 * and the two flip flags are stored here and combined into localScale, because a flip is a negated
 * axis. Draw order comes from the LayoutManager for this GameObject and the clamped display
 * priority, and is written to the Canvas. initialize() must run before any other member, because
 * it creates the components that every setter uses.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Common {
public class CanvasSprite : SpriteBase {
  private Canvas     m_Canvas;
  private Image      m_Image;
  private RectTransform m_RectTransform;
  /// <summary>
  /// Kept apart from localScale, which also carries the flip signs, so getScale returns the
  /// unflipped value.
  /// </summary>
  private Vector2 m_Scale = Vector2.one;
  private bool m_HorizontalFlip = false;
  private bool m_VerticalFlip   = false;
  /// <summary>
  /// Clamped to the LayoutManager range in setLayoutDisplayPriority and turned into the Canvas
  /// sorting order by applySortingOrder.
  /// </summary>
  private ushort m_LayoutDisplayPriority = 1;

  public CanvasSprite() {}


  public override void refreshSpriteTexture() {
    // Re-reads the current pattern's sprite, and resizes the rect if auto-fit is on.
    applyImageSpriteObject();
  }

  public override void setSpritePatternIndex(uint patternIndex) {
    base.setSpritePatternIndex(patternIndex);
    applyImageSpriteObject();
  }

  public override void setPosition(Vector2 position) {
    // Only x and y change; the current z is carried over, so depth is set separately through
    // setPositionZ.
    m_RectTransform.localPosition = new Vector3(position.x, position.y, m_RectTransform.localPosition.z);
  }

  public override Vector2 getPosition() {
    // The implicit Vector3 to Vector2 conversion drops z.
    return m_RectTransform.localPosition;
  }

  public override void setPositionZ(float positionZ) {
    m_RectTransform.localPosition = new Vector3(m_RectTransform.localPosition.x, m_RectTransform.localPosition.y, positionZ);
  }

  public override float getPositionZ() {
    return m_RectTransform.localPosition.z;
  }

  public override void setScale(Vector2 scale) {
    m_Scale = scale;
    applyLocalScale();
  }

  public override Vector2 getScale() {
    return m_Scale;
  }

  public override void setSize(Vector2 size) {
    m_RectTransform.sizeDelta = size;
  }

  public override Vector2 getSize() {
    return m_RectTransform.sizeDelta;
  }

  public override void setCollider2DOffset(Vector2 offset) {
    // The collider is looked up on every call. Without one the setter does nothing and the getters
    // return defaults: a zero offset, or a (1,1) size.
    Collider2D collider = transform.GetComponent<Collider2D>();
    if (collider == null) { return; }
    collider.offset = offset;
  }

  public override Vector2 getCollider2DOffset() {
    Collider2D collider = transform.GetComponent<Collider2D>();
    if (collider == null) { return Vector2.zero; }
    return collider.offset;
  }

  public override void setBoxCollider2DSize(Vector2 size) {
    BoxCollider2D collider = transform.GetComponent<BoxCollider2D>();
    if (collider == null) { return; }
    collider.size = size;
  }

  public override Vector2 getBoxCollider2DSize() {
    BoxCollider2D collider = transform.GetComponent<BoxCollider2D>();
    if (collider == null) { return Vector2.one; }
    return collider.size;
  }

  public override void setRotation(float rotation) {
    m_RectTransform.localEulerAngles = new Vector3(
      m_RectTransform.localEulerAngles.x,
      m_RectTransform.localEulerAngles.y,
      rotation % 360
    );
  }

  public override float getRotation() {
    return m_RectTransform.localEulerAngles.z;
  }

  public override void setColor(Color color) {
    m_Image.color = color;
  }

  public override Color getColor() {
    return m_Image.color;
  }

  public override void setVisible(bool visible) {
    m_Image.enabled = visible;
  }

  public override bool getVisible() {
    return m_Image.enabled;
  }

  public override void setHorizontalFlip(bool flip) {
    m_HorizontalFlip = flip;
    applyLocalScale();
  }

  public override bool getHorizontalFlip() {
    return m_HorizontalFlip;
  }

  public override void setVerticalFlip(bool flip) {
    m_VerticalFlip = flip;
    applyLocalScale();
  }

  public override bool getVerticalFlip() {
    return m_VerticalFlip;
  }

  public override void setLayoutDisplayPriority(ushort priority) {
    // Raised to at least LAYOUT_DISPLAY_PRIORITY_MIN and lowered to at most
    // LAYOUT_DISPLAY_PRIORITY_MAX, then the sorting order is recomputed at once.
    m_LayoutDisplayPriority = Math.Min(Math.Max(priority, LayoutManager.LAYOUT_DISPLAY_PRIORITY_MIN), LayoutManager.LAYOUT_DISPLAY_PRIORITY_MAX);
    applySortingOrder();
  }

  public override ushort getLayoutDisplayPriority() {
    return m_LayoutDisplayPriority;
  }

  public void setImageType(Image.Type imageType) {
    m_Image.type = imageType;
  }

  public Image.Type getImageType() {
    return m_Image.type;
  }

  public Canvas getCanvas() {
    return m_Canvas;
  }

  public Image getImage() {
    return m_Image;
  }

  public RectTransform getRectTransform() {
    return m_RectTransform;
  }

  public override void initialize()  {
    base.initialize();

    m_Canvas             = gameObject.AddComponent<Canvas>();
    // Lets this nested Canvas use its own sortingOrder instead of inheriting the order of a parent
    // canvas.
    m_Canvas.overrideSorting = true;
    m_Image              = gameObject.AddComponent<Image>();
    m_RectTransform      = gameObject.GetComponent<RectTransform>();
    m_RectTransform.anchoredPosition = new Vector2(0.5f, 0.5f);
    m_RectTransform.localPosition = Vector3.zero;
    m_RectTransform.localRotation = Quaternion.identity;
    m_RectTransform.localScale    = Vector3.one;
    // Applies the sorting order for the default priority of 1 until setLayoutDisplayPriority is
    // called.
    applySortingOrder();
  }

  private void applyImageSpriteObject() {
    m_Image.sprite = getCurrentSpriteObject();
    // With auto-fit on, each change of texture or pattern resets sizeDelta to the new pattern's
    // texture size, replacing any size set earlier.
    if (getSpritePatternTextureSizeAutoFit()) {
      setSize(getCurrentSpritePatternTextureSize());
    }
  }

  private void applyLocalScale() {
    // A flip negates that axis of the stored scale; a scale of (2,1) flipped horizontally gives
    // (-2,1,1).
    m_RectTransform.localScale = new Vector3(
      m_HorizontalFlip ? -m_Scale.x : m_Scale.x,
      m_VerticalFlip ? -m_Scale.y : m_Scale.y,
      1.0f
    );
  }

  private void applySortingOrder() {
    m_Canvas.sortingOrder = LayoutManager.calculateLayoutGameObjectSortingOrder(gameObject, m_LayoutDisplayPriority);
  }
}
}
