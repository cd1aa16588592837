/*
 * Typed front end over GameObjectInstanceManager for sprites. Creation goes through createSprite,
 * which checks the type and then calls createGameObjectInstance. Lookup, deletion and group pause
 * and resume pass to the matching base methods by unique id or group number. The typed getters
 * narrow each result with as casts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// スプライトマネージャ
    /// </summary>
    public class SpriteManager : GameObjectInstanceManager
    {
        public SpriteManager(MainFrame mainFrame) : base(mainFrame)
        { }

        public SimpleSprite createSimpleSprite(uint uniqueId, uint groupNumber, string gameObjectName, GameObject parentGameObject, UnityEngine.Object prefab = null, object optionParameter = null)
        {
            return createSprite(typeof(SimpleSprite), uniqueId, groupNumber, gameObjectName, parentGameObject, prefab, optionParameter) as SimpleSprite;
        }

        public CanvasSprite createCanvasSprite(uint uniqueId, uint groupNumber, string gameObjectName, GameObject parentGameObject, UnityEngine.Object prefab = null, object optionParameter = null)
        {
            return createSprite(typeof(CanvasSprite), uniqueId, groupNumber, gameObjectName, parentGameObject, prefab, optionParameter) as CanvasSprite;
        }

        public SpriteBase createSprite(Type spriteClassType, uint uniqueId, uint groupNumber, string gameObjectName, GameObject parentGameObject, UnityEngine.Object prefab = null, object optionParameter = null)
        {
            // Types not derived from SpriteBase are turned away with null before anything is
            // created; typeof(string) returns null here, while a SpriteBase subclass passes
            // through.
            if (typeof(SpriteBase).IsAssignableFrom(spriteClassType) == false)
            {
                return null;
            }

            SpriteBase sprite = createGameObjectInstance(spriteClassType, uniqueId, groupNumber, gameObjectName, parentGameObject, prefab, optionParameter) as SpriteBase;
            return sprite;
        }

        public void deleteSprite(SpriteBase sprite)
        {
            deleteInstance(sprite);
        }

        public void deleteGroupSprite(uint groupNumber)
        {
            deleteGroupInstance(groupNumber);
        }

        public SimpleSprite getSimpleSprite(uint uniqueId)
        {
            // The as cast gives null when the instance under this id is of another type, such as a
            // CanvasSprite; getCanvasSprite and getSprite below behave the same way.
            return getInstance(uniqueId) as SimpleSprite;
        }

        public CanvasSprite getCanvasSprite(uint uniqueId)
        {
            return getInstance(uniqueId) as CanvasSprite;
        }

        public SpriteBase getSprite(uint uniqueId)
        {
            return getInstance(uniqueId) as SpriteBase;
        }

        public List<SpriteBase> findGroupSprite(uint groupNumber)
        {
            // The direct cast in ConvertAll throws InvalidCastException if the group holds an
            // instance that is not a SpriteBase, unlike the as casts in the single-id getters.
            return findGroupInstance(groupNumber).ConvertAll((InstanceInterface instance) => { return (SpriteBase)instance; });
        }

        public void pauseGroupSpriteUpdate(uint groupNumber)
        {
            pauseGroupGameObjectInstanceUpdate(groupNumber);
        }

        public void resumeGroupSpriteUpdate(uint groupNumber)
        {
            resumeGroupGameObjectInstanceUpdate(groupNumber);
        }
    }
}
