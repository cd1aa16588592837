/*
 * A SimpleSprite that gives its renderer its own material, built from the "Common/CustomSprite"
 * shader, so an extra colour can be set on it.
 */
using UnityEngine;

namespace Common {
public class CustomSprite : SimpleSprite {
  public static readonly string SHADER_NAME = "Common/CustomSprite";
  public static readonly int SHADER_ADDITIONAL_COLOR_PROPERTY_NAME_ID = Shader.PropertyToID("_AdditionalColor");

  private Material m_Material;

  public CustomSprite() {}

  public void setAdditionalColor(Color color) {
    // Below full alpha the RGB is multiplied by alpha, so (1,0.5,0,0.5) is stored as
    // (0.5,0.25,0,0). Alpha itself is always stored as 0.
    if (color.a < 1.0f) {
      color.r *= color.a;
      color.g *= color.a;
      color.b *= color.a;
    }
    color.a = 0.0f;
    m_Material.SetColor(SHADER_ADDITIONAL_COLOR_PROPERTY_NAME_ID, color);
  }

  public Color getAdditionalColor() {
    return m_Material.GetColor(SHADER_ADDITIONAL_COLOR_PROPERTY_NAME_ID);
  }

  public override void initialize()  {
    base.initialize();

    m_Material = new Material(Shader.Find(SHADER_NAME));
    getSpriteRenderer().material = m_Material;
  }
}
}
