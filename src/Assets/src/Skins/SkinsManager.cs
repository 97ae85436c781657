/*
 * Tracks which skins are unlocked, which one is selected, and how skins are bought or gifted,
 * persisting this through GameStatePrefs. Init gathers the Skin components under skinsContainer,
 * replays the saved unlock list, then splits skins into unlocked, locked and gift lists. Skins
 * flagged isRandom are left out of all three lists and stand for a random pick among unlocked
 * skins. The unlock paths move a skin between lists, charge coins when it is bought, update the
 * selection and save the unlock list. Callers hear about changes through EventChangeSkin and
 * EventBuySkin.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class SkinsManager : MonoBehaviour
{
    public Transform skinsContainer;

    private Skin selectedSkin = null;
    private Skin randomSelectedSkin = null;
    private int giftCount = 0;
    private bool skinBought = false;
    private bool initialized = false;

    public Sprite defaultHelmetSkin;
    public Vector3 defaultHelmetOffset;

    public delegate void OnChangeSkinHandler(Skin skin);
    public event OnChangeSkinHandler EventChangeSkin;

    public event Action<Skin> EventBuySkin;

    List<Skin> skins = new List<Skin>();
    List<Skin> unlockedSkins = new List<Skin>();
    List<Skin> lockedSkins = new List<Skin>();
    List<Skin> giftSkins = new List<Skin>();

    private Skin lastUnlockedSkin;

    private static SkinsManager _instance = null;

    public static SkinsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // Resolved lazily from the GameStateManager instance's object, so that object must
                // carry this component.
                _instance = GameStateManager.Instance.GetComponent<SkinsManager>();            
            }
            return _instance;
        }
    }

    void Awake()
    {
        Init();
    }

    /// <summary>
    /// Initialize SkinsManager for use. Loads the skins saved info on PlayerPrefs.
    /// </summary>
    public void Init()
    {
        // Safe to call repeatedly: GetSkins calls it too, and later calls return at once.
        if (initialized)
            return;

        skins.Clear();

        skinsContainer.gameObject.GetComponentsInChildren<Skin>(skins);

        // Saved unlocks are applied to the Skin components before the lists are built, so the
        // lists reflect saved progress.
        LoadGame();

        int selectedSkinID = GameStatePrefs.GetSelectedSkin();

        selectedSkin = GetSkinByID(selectedSkinID);

        UpdateUnlockedSkins();
        UpdateLockedSkins();

        // A saved selection that is still locked falls back to the skin with ID 1.
        if(selectedSkin.IsLocked())
        {
            selectedSkin = GetSkinByID(1);
        }

        initialized = true;
    }

    private Skin GetSkinByID(int skinID)
    {
        for(int i = 0; i < skins.Count; i++)
        {
            Skin skin = skins[i];
            if(skin.ID == skinID)
            {
                return skin;
            }
        }

        // An unknown ID falls back to the element at index 1, not to ID 1, which requires at least
        // two skins.
        return skins[1];
    }

    private void UpdateUnlockedSkins()
    {
        unlockedSkins.Clear();


        for(int i = 0; i < skins.Count;i++)
        {
            Skin skin = skins[i];
            if (!skin.isRandom && !skin.IsLocked())
            {
                unlockedSkins.Add(skin);
            }
        }
    }

    private void UpdateLockedSkins()
    {
        lockedSkins.Clear();
        giftSkins.Clear();

        for (int i = 0; i < skins.Count; i++)
        {
            Skin skin = skins[i];
            if (!skin.isRandom && skin.IsLocked())
            {
                lockedSkins.Add(skin);

                if (skin.isGift)
                {
                    giftSkins.Add(skin);
                }
            }
        }
    }

    public List<Skin> GetSkins()
    {
        Init();
        return skins;
    }

    public Skin GetSelectedSkin()
    {
        Skin skin = selectedSkin;

        // For a random selection, a skin pre-picked by GetNextSkin or set by an unlock is returned
        // once and then cleared. Otherwise a fresh pick is made.
        if (skin.isRandom)
        {
            if (randomSelectedSkin != null)
            {
                skin = randomSelectedSkin;
                randomSelectedSkin = null;
            }
            else
            {
                skin = GetRandomSkin();
            }
        }

        return skin;
    }

    public Skin GetNextSkin()
    {
        if (selectedSkin.isRandom)
        {
            // Stored so that the following GetSelectedSkin returns this same skin.
            randomSelectedSkin = GetRandomSkin();

            return randomSelectedSkin;

        }
        return GetSelectedSkin();
    }

    public Skin GetRandomUnlockedSkinWithQuote()
    {
        int skinIndex = Random.Range(0, unlockedSkins.Count);

        return unlockedSkins[skinIndex];
    }

    public int GetSelectedSkinIndex()
    {
        for (int i = 0; i < skins.Count; i++)
        {
            var skin = skins[i];
            if (skin == selectedSkin)
            {
                return i;
            }
        }

        // Same index-1 fallback as GetSkinByID when the selection is not in skins.
        return 1;
    }

    private Skin GetRandomSkin()
    {
        return unlockedSkins[Random.Range(0, unlockedSkins.Count)];
    }

    public void ChangeSkin(Skin skin)
    {
        if (selectedSkin != null)
        {
            selectedSkin.Deselect();
        }

        selectedSkin = skin;
        selectedSkin.Select();

        // The ID is saved even for the random skin, so random mode survives a restart.
        GameStatePrefs.SaveSelectedSkin(selectedSkin.ID);
        GameStatePrefs.Save();

        if (EventChangeSkin != null)
        {
            // Listeners get a concrete skin: a random selection is resolved to a fresh unlocked
            // pick, not to the stored pre-pick.
            if (selectedSkin.isRandom)
            {
                EventChangeSkin(GetRandomSkin());
            }
            else
            {
                EventChangeSkin(selectedSkin);
            }
        }
    }

    public bool CanBuySkin()
    {
        // Requires at least one locked non-random skin and TotalCoins of at least
        // UNLOCK_SKIN_RANDOM_COST.
        if (lockedSkins.Count > 0 && GameStateManager.Instance.GetGameInfo().TotalCoins >= Constants.UNLOCK_SKIN_RANDOM_COST)
        {
            return true;
        }

        return false;
    }

    public bool HasSkinGift()
    {
        return giftSkins.Count > 0;
    }

    public Skin UnlockRandomSkin(bool isGift)
    {
        Skin unlockedSkin = null;

        // Gift requests draw from gift skins first. When none remain, or for purchases, a locked
        // skin is drawn. With no locked skins left, an already unlocked skin is returned.
        if (isGift && giftSkins.Count > 0)
        {
            unlockedSkin = giftSkins[Random.Range(0, giftSkins.Count)];
        }
        else if (lockedSkins.Count > 0)
        {
            unlockedSkin = lockedSkins[Random.Range(0, lockedSkins.Count)];
        }
        else
        {
            unlockedSkin = unlockedSkins[Random.Range(0, unlockedSkins.Count)];
        }

       
        // Only purchases cost coins and raise the buy event, and here the event fires before the
        // unlock is applied. Gifts only increment giftCount, which SaveGame persists.
        if (!isGift)
        {
            GameStateManager.Instance.AddCoins(-Constants.UNLOCK_SKIN_RANDOM_COST);
            OnSkinBought(unlockedSkin);
        }

        if (isGift)
        {
            giftCount++;
        }

        UnlockSkinInternal(unlockedSkin);

        return unlockedSkin;
    }

    public void UnlockSkin(Skin unlockedSkin)
    {
        // Unlike the random path, the skin is unlocked before the buy event fires.
        GameStateManager.Instance.AddCoins(-Constants.UNLOCK_SKIN_COST);

        UnlockSkinInternal(unlockedSkin);

        OnSkinBought(unlockedSkin);
    }

    private void OnSkinBought(Skin unlockedSkin)
    {
        // The bought flag is written to prefs only the first time it becomes true.
        if (!skinBought)
        {
            skinBought = true;
            GameStatePrefs.SaveSkinBought(skinBought);
        }

        if (EventBuySkin != null)
        {
            EventBuySkin(unlockedSkin);
        }
    }

    private void UnlockSkinInternal(Skin unlockedSkin)
    {
        if (lockedSkins.Contains(unlockedSkin))
        {
            lockedSkins.Remove(unlockedSkin);
        }

        if (giftSkins.Contains(unlockedSkin))
        {
            giftSkins.Remove(unlockedSkin);
        }

        if (!unlockedSkins.Contains(unlockedSkin))
        {
            unlockedSkins.Add(unlockedSkin);
        }

        unlockedSkin.Unlock();
        // A normal selection switches to the new skin. With a random or missing selection, the new
        // skin is parked in randomSelectedSkin so the next GetSelectedSkin returns it.
        if (selectedSkin != null && !selectedSkin.isRandom)
        {
            selectedSkin = unlockedSkin;
        }
        else
        {
            randomSelectedSkin = unlockedSkin;
        }

        GameStateManager.Instance.GetGameInfo().NewSkinUnlocked = true;
        SaveGame();


        lastUnlockedSkin = unlockedSkin;
    }

    public bool SkinBought
    {
        get
        {
            return skinBought;
        }
    }

    public Skin GetLastUnlockedSkin()
    {
        return lastUnlockedSkin;
    }

    public int SkinsGivenAsGift()
    {
        return giftCount;
    }

    private void SaveGame()
    {
        var stringBuilder = new StringBuilder();

        for (int i = 0; i < unlockedSkins.Count; i++)
        {
            Skin skin = unlockedSkins[i];
            // IDs are written comma-terminated, so IDs 1 and 4 give "1,4,". LoadGame drops the
            // empty trailing entry.
            stringBuilder.Append(skin.ID.ToString()).Append(",");
        }

        GameStatePrefs.SaveSkinsUnlocked(stringBuilder.ToString());

        GameStatePrefs.SaveSkinsGivenAsGift(giftCount);
    }

    private void LoadGame()
    {
        var skins = GameStatePrefs.GetSkinsUnlocked();
        if (!string.IsNullOrEmpty(skins))
        {
            string[] skinsIDs = skins.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
            int skinID;
            for(int i = 0; i < skinsIDs.Length; i++)
            {
                // Entries that don't parse as integers are skipped.
                if(Int32.TryParse(skinsIDs[i], out skinID))
                {
                    Skin unlockedSkin = GetSkinByID(skinID);
                    if (unlockedSkin != null)
                    {
                        if(unlockedSkin.IsLocked())
                        {
                            unlockedSkin.Unlock();
                        }
                    }
                }
            }
        }

        giftCount = GameStatePrefs.GetSkinsGivenAsGift();
        skinBought = GameStatePrefs.GetSkinBought();
    }
}
