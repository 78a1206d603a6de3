/*
 * Lazily created singleton that holds sprite references assigned on its prefab. The first Instance
 * access spawns the prefab under the persistent anchor. Its methods then map trophy types, button
 * colors, resource paths and ids to sprites, falling back to the default sprite when nothing
 * matches. Path lookups and default clones return new copies, while the other lookups return the
 * shared references.
 */
using UnityEngine;

/// <summary>
/// A singlethon acting as a sprite handler, returning sprites by
/// names or paths and loads them if needed.
/// </summary>
public class SpriteManager : MonoBehaviour
{
    /// <summary>
    /// Resources path of the prefab that Init spawns.
    /// </summary>
    private const string prefabPath = "Prefabs/SpriteManager";

    private static SpriteManager instance;
    public Sprite menuSquareButtonGreen;
    public Sprite menuSquareButtonGray;
    public Sprite menuWrenchLight;
    public Sprite menuPlusLight;
    public Sprite menuStarDark;
    public Sprite menuStarLight;
    public Sprite menuVipDark;
    public Sprite menuVipLight;
    public Sprite menuGoldDark;
    public Sprite menuGoldLight;
    public Sprite menuLightGreen;
    public Sprite menuLightOrange;
    public Sprite menuLightRed;
    public Sprite menuTrophyIconGold;
    public Sprite menuTrophyIconSilver;
    public Sprite menuTrophyIconBronze;
    public Sprite menuTrophyIconNone;
    public Sprite menuIconLockedDark;
    public Sprite menuIconLockedLight;
    public Sprite menuIconPlayLight;
    public Sprite menuButtonLongGreen;
    public Sprite menuButtonLongYellow;
    public Sprite menuButtonLongGray;
    public Sprite menuLightClock;
    public Sprite menuLightBuy;

    public Sprite modePicClassic;
    public Sprite modePicDuel;
    public Sprite modePicDestruction;
    public Sprite modePicCheckpoints;
    public Sprite modePicElimination;

    public Sprite mapPicDebug;

    public Sprite defaultSprite;
    public Sprite[] otherSprites;

    public static SpriteManager Instance
    {
        get
        {
            // Unity's null comparison also treats a destroyed instance as null, so a destroyed
            // manager is spawned again.
            if (instance == null)
            {
                Init();
            }

            return instance;
        }
    }

    private static void Init()
    {
        instance = CreationHelper.SpawnLocal<SpriteManager>(prefabPath, PersistentAnchor.Get(), new Vector3());
    }

    #region Public methods

    public Sprite GetTrophyIcon(GoalTrophy trophyType)
    {
        // Trophy types not listed get the None icon.
        Sprite spriteToReturn = menuTrophyIconNone;
        switch (trophyType)
        {
            case GoalTrophy.None:
                spriteToReturn = menuTrophyIconNone;
                break;

            case GoalTrophy.Bronze:
                spriteToReturn = menuTrophyIconBronze;
                break;

            case GoalTrophy.Silver:
                spriteToReturn = menuTrophyIconSilver;
                break;

            case GoalTrophy.Gold:
                spriteToReturn = menuTrophyIconGold;
                break;
        }

        return spriteToReturn;
    }

    public Sprite GetLongButton(MenuButtonColor color)
    {
        Sprite sprite;
        switch (color)
        {
            case MenuButtonColor.Green:
                sprite = menuButtonLongGreen;
                break;

            case MenuButtonColor.Yellow:
                sprite = menuButtonLongYellow;
                break;

            // Colors other than Green and Yellow get the green long button.
            default:
                sprite = Instance.menuButtonLongGreen;
                break;
        }

        return sprite;
    }

    public Sprite GetSpriteByPath(string spritePath)
    {
        Sprite spriteToReturn = null;

        // A null or empty path skips loading and falls back to a clone of defaultSprite.
        if (!string.IsNullOrEmpty(spritePath))
        {
            Object resourceSprite = Resources.Load(spritePath, typeof(Sprite));

            if (resourceSprite != null)
            {
                // The loaded asset is copied and then unloaded, so each call returns a new sprite
                // object the caller holds.
                spriteToReturn = Instantiate(resourceSprite) as Sprite;
                Resources.UnloadAsset(resourceSprite);
            }
        }

        if (spriteToReturn == null)
        {
            spriteToReturn = GetDefaultSpriteClone();
        }

        return spriteToReturn;
    }

    public Sprite GetCarSprite(CarModel carModel)
    {
        // Returns defaultSprite for every model.
        return defaultSprite;
    }

    private Sprite GetDefaultSpriteClone()
    {
        return Instantiate(defaultSprite) as Sprite;
    }

    ///<summary>
    /// Gets any other sprite by ID saved in the other sprites array.
    ///</summary>
    public Sprite GetSpriteByID(int id)
    {
        // An id at or past the array length, or a null entry, gives defaultSprite. The sprite
        // returned is the shared reference, not a copy.
        if (otherSprites.Length > id && otherSprites[id] != null)
        {
            return otherSprites[id];
        }
        else
        {
            return defaultSprite;
        }
    }

    #endregion Public methods
}
