/*
 * Draws a sprite with a SpriteRenderer and emulates a logical size through the transform scale.
 * localScale is the user scale times the size-to-texture ratio times the sprite's pixels per unit.
 * Collider offset and box size are stored in the same logical units and divided by that fit factor
 * when applied, so they stay matched to the drawn size. Any change to the pattern, size or scale
 * re-runs the apply steps in a fixed order: sprite first, then scale, then the colliders.
 * initialize() must be called before any other member.
 */
using System;
using UnityEngine;

namespace Common {
public class SimpleSprite : SpriteBase {
  private SpriteRenderer m_SpriteRenderer;
  private Transform      m_Transform;
  private Vector2        m_Scale              = Vector2.one;
  /// <summary>
  /// A logical size rather than a component property; it reaches the screen only through
  /// applyLocalScale.
  /// </summary>
  private Vector2        m_Size               = Vector2.one;
  /// <summary>
  /// This field and the next are in logical units; they are converted by the fit scale before they
  /// reach the collider.
  /// </summary>
  private Vector2        m_Collider2DOffset   = Vector2.zero;
  private Vector2        m_BoxCollider2DSize  = Vector2.one;
  private ushort m_LayoutDisplayPriority = 1;

  public SimpleSprite() {}

  public override void refreshSpriteTexture() {
    // The sprite is assigned first, because the later steps read its pixels per unit and, under
    // auto-fit, the size it sets.
    applySpriteRendererSpriteObject();
    applyLocalScale();
    applyCollider2DOffset();
    applyBoxCollider2DSize();
  }

  public override void setSpritePatternIndex(uint patternIndex) {
    base.setSpritePatternIndex(patternIndex);
    applySpriteRendererSpriteObject();
    applyLocalScale();
    applyCollider2DOffset();
    applyBoxCollider2DSize();
  }

  public override void setPosition(Vector2 position) {
    m_Transform.localPosition = new Vector3(position.x, position.y, m_Transform.localPosition.z);
  }

  public override Vector2 getPosition() {
    return m_Transform.localPosition;
  }

  public override void setPositionZ(float positionZ) {
    m_Transform.localPosition = new Vector3(m_Transform.localPosition.x, m_Transform.localPosition.y, positionZ);
  }

  public override float getPositionZ() {
    return m_Transform.localPosition.z;
  }

  public override void setScale(Vector2 scale) {
    m_Scale = scale;
    applyLocalScale();
    applyCollider2DOffset();
    applyBoxCollider2DSize();
  }

  public override Vector2 getScale() {
    return m_Scale;
  }

  public override void setSize(Vector2 size) {
    m_Size = size;
    applyLocalScale();
    applyCollider2DOffset();
    applyBoxCollider2DSize();
  }

  public override Vector2 getSize() {
    return m_Size;
  }

  public override void setCollider2DOffset(Vector2 offset) {
    m_Collider2DOffset = offset;
    applyCollider2DOffset();
  }

  public override Vector2 getCollider2DOffset() {
    return m_Collider2DOffset;
  }

  public override void setBoxCollider2DSize(Vector2 size) {
    m_BoxCollider2DSize = size;
    applyBoxCollider2DSize();
  }

  public override Vector2 getBoxCollider2DSize() {
    return m_BoxCollider2DSize;
  }

  public override void setRotation(float rotation) {
    m_Transform.localEulerAngles = new Vector3(
      m_Transform.localEulerAngles.x,
      m_Transform.localEulerAngles.y,
      rotation % 360
    );
  }

  public override float getRotation() {
    return m_Transform.localEulerAngles.z;
  }

  public override void setColor(Color color) {
    m_SpriteRenderer.color = color;
  }

  public override Color getColor()  {
    return m_SpriteRenderer.color;
  }

  public override void setVisible(bool visible) {
    m_SpriteRenderer.enabled = visible;
  }

  public override bool getVisible() {
    return m_SpriteRenderer.enabled;
  }

  public override void setHorizontalFlip(bool flip) {
    // Flipping goes through the renderer flags, so unlike CanvasSprite it leaves localScale and
    // the colliders alone.
    m_SpriteRenderer.flipX = flip;
  }

  public override bool getHorizontalFlip() {
    return m_SpriteRenderer.flipX;
  }

  public override void setVerticalFlip(bool flip) {
    m_SpriteRenderer.flipY = flip;
  }

  public override bool getVerticalFlip() {
    return m_SpriteRenderer.flipY;
  }

  public override void setLayoutDisplayPriority(ushort priority) {
    // Clamped into the LayoutManager range before the renderer's sorting order is recomputed.
    m_LayoutDisplayPriority = Math.Min(Math.Max(priority, LayoutManager.LAYOUT_DISPLAY_PRIORITY_MIN), LayoutManager.LAYOUT_DISPLAY_PRIORITY_MAX);
    applySortingOrder();
  }

  public override ushort getLayoutDisplayPriority() {
    return m_LayoutDisplayPriority;
  }

  /// <summary>
  /// The pattern ratio times pixels per unit. A 64x64 texture shown at size (128,64) with 100
  /// pixels per unit gives (2,1) x 100 = (200,100).
  /// </summary>
  public Vector2 calculateRenderingFitScale() {
    Vector2 spritePatternFitScale = calculateSpritePatternFitScale();
    Vector2 worldFitScale = calculateWorldFitScale();

    return Vector2.Scale(spritePatternFitScale, worldFitScale);
  }

  public Vector2 calculateSpritePatternFitScale() {
    Vector2 spritePatternTextureSize = getCurrentSpritePatternTextureSize();
    return new Vector2(
      spritePatternTextureSize.x > 0.0f ? m_Size.x / spritePatternTextureSize.x : 1.0f,
      spritePatternTextureSize.y > 0.0f ? m_Size.y / spritePatternTextureSize.y : 1.0f
    );
  }

  public Vector2 calculateWorldFitScale() {
    // With no sprite assigned, 100 is used as the pixels-per-unit value.
    float worldfit = m_SpriteRenderer.sprite != null ? m_SpriteRenderer.sprite.pixelsPerUnit : 100.0f;
    return new Vector2(worldfit, worldfit);
  }

  public SpriteRenderer getSpriteRenderer() {
    return m_SpriteRenderer;
  }

  public Transform getTransform() {
    return m_Transform;
  }

  public override void initialize()  {
    base.initialize();
    m_SpriteRenderer = gameObject.AddComponent<SpriteRenderer>();
    // Cached so the apply methods skip the component lookup.
    m_Transform = gameObject.transform;
    m_Transform.localPosition = Vector3.zero;
    m_Transform.localRotation = Quaternion.identity;
    m_Transform.localScale    = Vector3.one;
    applySortingOrder();
  }

  private void applySpriteRendererSpriteObject() {
    m_SpriteRenderer.sprite = getCurrentSpriteObject();
    if (getSpritePatternTextureSizeAutoFit()) {
      setSize(getCurrentSpritePatternTextureSize());
    }
  }

  private void applyLocalScale() {
    Vector2 renderingFitScale = calculateRenderingFitScale();
    // With m_Scale (0.5,1) and a fit scale of (200,100), localScale becomes (100,100,1).
    m_Transform.localScale = new Vector3(m_Scale.x * renderingFitScale.x, m_Scale.y * renderingFitScale.y, 1.0f);
  }

  private void applyCollider2DOffset() {
    Collider2D collider = transform.GetComponent<Collider2D>();
    if (collider == null) { return; }
    Vector2 renderingFitScale = calculateRenderingFitScale();
    // The collider is in local space, where localScale applies, so dividing by the fit scale
    // cancels it. An offset of (10,0) with fit (200,100) is stored as (0.05,0).
    collider.offset = new Vector2(m_Collider2DOffset.x / renderingFitScale.x, m_Collider2DOffset.y / renderingFitScale.y);
  }

  private void applyBoxCollider2DSize() {
    BoxCollider2D collider = transform.GetComponent<BoxCollider2D>();
    if (collider == null) { return; }
    Vector2 renderingFitScale = calculateRenderingFitScale();
    // Converted in the same way as the offset, so a logical box size of (128,64) with fit
    // (200,100) becomes (0.64,0.64).
    collider.size = new Vector2(m_BoxCollider2DSize.x / renderingFitScale.x, m_BoxCollider2DSize.y / renderingFitScale.y);
  }

  private void applySortingOrder() {
    m_SpriteRenderer.sortingOrder = LayoutManager.calculateLayoutGameObjectSortingOrder(gameObject, m_LayoutDisplayPriority);
  }

}
}
