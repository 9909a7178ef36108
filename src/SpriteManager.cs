/*
 * Loads the icon sprite atlas once, on first access to the singleton, and looks up icons in it by
 * sprite name.
 */
using UnityEngine;
using UnityEngine.U2D;

public class SpriteManager : Singleton<SpriteManager>
{
    private SpriteAtlas m_SkinAtlas;
    private SpriteAtlas m_IconAtlas;


    public SpriteManager()
    {
        m_IconAtlas = Resources.Load<SpriteAtlas>("Atlas/Atlas");
    }

    public Sprite GetIcon(string name)
    {
        return m_IconAtlas.GetSprite(name);
    }
}
