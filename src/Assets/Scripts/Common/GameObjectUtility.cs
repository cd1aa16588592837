/*
 * Reads and changes the sprite, tint, visibility, size and position of a Unity GameObject through
 * its Image, SpriteRenderer or RectTransform components. A null object or a missing component
 * makes a setter do nothing and makes a getter return a fixed default: null, white, false or
 * Vector2.one. The color and visibility setters update both an Image and a SpriteRenderer when
 * both are present. The getters read the Image first, so they show the SpriteRenderer value only
 * when there is no Image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
    /** 게임오브젝트 유틸 클래스 */
    public static class GameObjectUtility
    {
        /** 게임오브젝트의 스프라이트 수정 */
        public static void changeGameObjectSprite(GameObject gameObject, Sprite spriteObject)
        {
            if (gameObject == null)
                return;

            // Only a UI Image is handled, so on an object with just a SpriteRenderer the sprite
            // stays unchanged.
            Image imageComponent = gameObject.GetComponent<Image>();
            if (imageComponent != null)
                imageComponent.sprite = spriteObject;
        }

        /** 게임오브젝트의 스프라이트 반환 */
        public static Sprite getGameObjectSprite(GameObject gameObject)
        {
            if (gameObject == null)
                return null;

            Image imageComponent = gameObject.GetComponent<Image>();
            if (imageComponent != null)
                return imageComponent.sprite;

            return null;
        }

        /** 게임오브젝트의 색상 수정 */
        public static void changeGameObjectColor(GameObject gameObject, Color color)
        {
            if (gameObject == null)
                return;

            Image imageComponent = gameObject.GetComponent<Image>();
            if (imageComponent != null)
                imageComponent.color = color;

            // This is not an else branch, so an object with both components gets the same color on
            // each.
            SpriteRenderer spriteComponent = gameObject.GetComponent<SpriteRenderer>();
            if (spriteComponent != null)
                spriteComponent.color = color;
        }

        /** 게임오브젝트의 색상 반환 */
        public static Color getGameObjectColor(GameObject gameObject)
        {
            if (gameObject == null)
                return Color.white;

            // The Image wins over a SpriteRenderer, so after separate edits this can disagree with
            // what the SpriteRenderer draws.
            Image imageComponent = gameObject.GetComponent<Image>();
            if (imageComponent != null)
                return imageComponent.color;

            SpriteRenderer spriteComponent = gameObject.GetComponent<SpriteRenderer>();
            if (spriteComponent != null)
                return spriteComponent.color;

            // This default is the same as a real white tint, so callers cannot tell "no component"
            // from white.
            return Color.white;
        }

        /** 게임오브젝트의 표시 여부 수정 */
        public static void changeGameObjectVisible(GameObject gameObject, bool visible)
        {
            if (gameObject == null)
                return;

            // This toggles the component's enabled flag rather than the GameObject's active state,
            // so children and other components keep running.
            Image imageComponent = gameObject.GetComponent<Image>();
            if (imageComponent != null)
                imageComponent.enabled = visible;

            SpriteRenderer spriteComponent = gameObject.GetComponent<SpriteRenderer>();
            if (spriteComponent != null)
                spriteComponent.enabled = visible;
        }

        /** 게임오브젝트의 표시 여부 반환 */
        public static bool getGameObjectVisible(GameObject gameObject)
        {
            if (gameObject == null)
                return false;

            Image imageComponent = gameObject.GetComponent<Image>();
            if (imageComponent != null)
                return imageComponent.enabled;

            SpriteRenderer spriteComponent = gameObject.GetComponent<SpriteRenderer>();
            if (spriteComponent != null)
                return spriteComponent.enabled;

            // The result is false when neither component exists, even if the GameObject itself is
            // active.
            return false;
        }

        /** 게임오브젝트의 사이즈 수정 */
        public static void changeGameObjectSize(GameObject gameObject, Vector2 size)
        {
            if (gameObject == null)
                return;

            // sizeDelta equals the width and height only when the anchors meet at one point; with
            // stretched anchors it is the size relative to the anchor area.
            RectTransform rectTransformComponent = gameObject.GetComponent<RectTransform>();
            if (rectTransformComponent != null)
                rectTransformComponent.sizeDelta = size;
        }

        /** 게임오브젝트의 사이즈 반환 */
        public static Vector2 getGameObjectSize(GameObject gameObject)
        {
            if (gameObject == null)
                return Vector2.one;

            RectTransform rectTransformComponent = gameObject.GetComponent<RectTransform>();
            if (rectTransformComponent != null)
                return rectTransformComponent.sizeDelta;

            return Vector2.one;
        }

        /** 게임오브젝트의 위치 수정 */
        public static void adjustGameObjectPosition(GameObject gameObject, Vector2 offset)
        {
            if (gameObject == null)
                return;

            // The offset is relative and z is kept, so calls add up. For example, (10, 5, 2) with
            // offset (3, -1) becomes (13, 4, 2).
            gameObject.transform.localPosition = gameObject.transform.localPosition + new Vector3(offset.x, offset.y, 0.0f);
        }
    }
}
