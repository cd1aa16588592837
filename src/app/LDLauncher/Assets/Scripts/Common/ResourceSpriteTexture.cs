/*
 * Loads every Sprite under a Resources path, passes the array to setSpriteObjectArray, and
 * remembers the path so that asking again for the same path does nothing. setupSprite releases the
 * sprites it loaded before loading new ones. releaseSprite unloads each loaded sprite asset,
 * clears the path and then lets the base release its own state. A non-null path is what marks
 * setup as complete.
 */
using UnityEngine;



namespace Common {
public class ResourceSpriteTexture : SpriteTexture
{
    // ----------------------------------------------------------------
    // public methods : from SpriteTexture.


    public void
    setupSprite(string resourcePath)
    {

        // The same path is already loaded, so the current sprites are kept instead of being
        // unloaded and loaded again.
        if (m_ResourcePath != null
            && resourcePath != null
            && m_ResourcePath.Equals(resourcePath))
        {

            return;
        }


        releaseSprite();


        // A null path leaves the texture released, so isSpriteSetupCompleted stays false.
        if (resourcePath == null)
        {

            return;
        }


        Sprite[] sprites = Resources.LoadAll<Sprite>(resourcePath);
        setSpriteObjectArray(sprites);

        m_ResourcePath = resourcePath;
    }



    public override bool
    isSpriteSetupCompleted()
    {
        return (m_ResourcePath != null);
    }



    public override void
    releaseSprite()
    {

        Sprite[] sprites = getOriginalSpriteObjectArray();
        if (sprites != null)
        {

            foreach (Sprite sprite in sprites)
            {

                Resources.UnloadAsset(sprite);
            }
        }

        m_ResourcePath = null;


        base.releaseSprite();
    }



    // ----------------------------------------------------------------
    // ResourceSpriteTexture methods.


    public string
    getResourcePath()
    {
        return m_ResourcePath;
    }



    // ----------------------------------------------------------------
    // public methods : from SpriteTexture.


    public override void
    initialize()
    {
        base.initialize();
    }



    public override void
    release()
    {
        base.release();
    }



    // ----------------------------------------------------------------
    // private members.



    private string m_ResourcePath = null;
}



} // namespace Common.
