/*
 * Creates, looks up and deletes TextBase objects through the generic GameObject instance manager,
 * by unique id or by group number. createSimpleText is a typed shortcut over createText.
 * createText refuses any type not derived from TextBase before a GameObject is built. Lookups and
 * group search cast the base manager's results back to the text types.
 */
using System.Collections.Generic;
using UnityEngine;



namespace Common {



public class TextManager : GameObjectInstanceManager
{

    // ----------------------------------------------------------------
    // public methods



    public TextManager(MainFrame mainFrame)
        : base(mainFrame)
    {
    }



    public SimpleText
    createSimpleText(uint          uniqueId,
                     uint          groupNumber,
                     string        gameObjectName,
                     GameObject    parentGameObject,
                     Object        prefab          = null,
                     System.Object optionParameter = null)
    {
        // typeof(SimpleText) always passes the TextBase check, so a null result comes only from
        // createGameObjectInstance or the final cast.
        return (createText(typeof(SimpleText),
                           uniqueId,
                           groupNumber,
                           gameObjectName,
                           parentGameObject,
                           prefab,
                           optionParameter) as SimpleText);
    }



    public TextBase
    createText(System.Type   textClassType,
               uint          uniqueId,
               uint          groupNumber,
               string        gameObjectName,
               GameObject    parentGameObject,
               Object        prefab          = null,
               System.Object optionParameter = null)
    {
        // A null type is refused too, because IsAssignableFrom returns false for null.
        if (typeof(TextBase).IsAssignableFrom(textClassType) == false)
        {
            return null;
        }

        TextBase text = (createGameObjectInstance(textClassType,
                                                  uniqueId,
                                                  groupNumber,
                                                  gameObjectName,
                                                  parentGameObject,
                                                  prefab,
                                                  optionParameter) as TextBase);

        return text;
    }



    public void
    deleteText(TextBase text)
    {
        deleteInstance(text);
    }



    public void
    deleteGroupText(uint groupNumber)
    {
        deleteGroupInstance(groupNumber);
    }



    public SimpleText
    getSimpleText(uint uniqueId)
    {
        // A text that exists but is not a SimpleText also gives null.
        return (getInstance(uniqueId) as SimpleText);
    }



    public TextBase
    getText(uint uniqueId)
    {
        return (getInstance(uniqueId) as TextBase);
    }



    public List<TextBase>
    findGroupText(uint groupNumber)
    {
        // Throws InvalidCastException if the group holds any instance that is not a TextBase.
        return findGroupInstance(groupNumber).ConvertAll<TextBase>(
            delegate(InstanceInterface instance)
            {
                return ((TextBase)instance);
            });
    }
}



} // namespace Common.
