/*
 * Keeps one persistent PandaChecker whose Awake builds assetDataList from the asset-bundle
 * "PandaAssetData" list followed by the preregistration list. Static lookups then scan that list
 * by pandaID and use the first match. A second group of static methods reads
 * DiscoPandaGamePlatform.PandaList, where each base PANDAINFO can hold PANDASKININFO skin entries
 * that are also returned as PANDAINFO. The audio methods turn a PandaAudioWhen into a token,
 * filter each matching panda's script command strings by level tags and pick a random sound name.
 * The instantiate helpers clone panda prefabs, add click and hero components and set up any
 * "Trophy" renderer; the asset-data lookups return null, -1, empty or false until Awake has set
 * the instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class PandaChecker : MonoBehaviour
{
    /// <summary>
    /// Combined lookup list: bundle records come first, then preregistered ones. Every by-id lookup
    /// that returns on its first match therefore prefers a bundle record over a preregistered
    /// record with the same pandaID.
    /// </summary>
    public List<PandaAssetData> assetDataList = new List<PandaAssetData>();
    /// <summary>
    /// Unity serializes this public field, so it is filled outside this code. It is copied into
    /// assetDataList once, in Awake, so later changes to it are not seen by the lookups.
    /// </summary>
    public List<PandaAssetData> preregistrationAssetDataList = new List<PandaAssetData>();

    /// <summary>
    /// Set only by the first PandaChecker to run Awake. Every static method that reads
    /// assetDataList checks it first and returns a default while it is null.
    /// </summary>
    private static PandaChecker instance = null;
    public static PandaChecker Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        Debug.Log("Panda Checker!");
        // A later copy, for example from loading a scene that also contains one, destroys its
        // whole GameObject and returns before touching any list. This keeps the first instance and
        // its data intact.
        if (instance != null && this != null)
        {
            Destroy(this.gameObject);
            return;
        }

        instance = this;
        // Keeps the instance alive across scene loads so the static lookups go on working after a
        // scene change.
        DontDestroyOnLoad(gameObject);

        // Bundle records are added before the preregistered ones, which sets the lookup priority
        // described on assetDataList.
        var pandaAssetDataList = AssetBundleManager.GetAssetList<PandaAssetData>("PandaAssetData");
        foreach (PandaAssetData pandaAssetData in pandaAssetDataList)
        {
            assetDataList.Add(pandaAssetData);
        }

        foreach (PandaAssetData pandaAssetData in preregistrationAssetDataList)
        {
            assetDataList.Add(pandaAssetData);
        }
    }

    #region PandaAssetData

    /// <summary>
    /// Linear scan that returns the first record whose pandaID matches. It returns null when there
    /// is no instance or no match. Many helpers below use it, and they use id 0 as a fallback
    /// record for trophy and block textures.
    /// </summary>
    public static PandaAssetData GetPandaAssetData(int pandaID)
    {
        if (instance == null)
            return null;

        foreach (PandaAssetData assetData in instance.assetDataList)
        {
            if (assetData.pandaID != pandaID)
                continue;

            return assetData;
        }

        return null;
    }

    #endregion

    #region PANDAINFO

    public static PANDAINFO GetActivePandainfo()
    {
        return GetActivePandainfo(false);
    }

    /// <summary>
    /// Walks PandaList in order. With isWithSkin, an activated skin of a panda is returned before
    /// the panda's own activated flag is checked. Example: [A (not activated, skin S activated), B
    /// (activated)] returns S with isWithSkin and B without it.
    /// </summary>
    public static PANDAINFO GetActivePandainfo(bool isWithSkin)
    {
        if (DiscoPandaGamePlatform.PandaList == null)
            return null;

        foreach (PANDAINFO pandaInfo in DiscoPandaGamePlatform.PandaList)
        {
            if (isWithSkin && pandaInfo.pandaSkinInfo != null)
            {
                foreach (PANDASKININFO skinInfo in pandaInfo.pandaSkinInfo)
                {
                    if (skinInfo.activated)
                        return skinInfo;
                }
            }

            if (pandaInfo.activated)
                return pandaInfo;
        }

        return null;
    }

    public static int GetActivePandaID()
    {
        return GetActivePandaID(false);
    }

    /// <summary>
    /// Returns -1 when nothing is active or the id is empty. Ids are parsed with int.Parse, so a
    /// non-numeric id throws instead of returning -1.
    /// </summary>
    public static int GetActivePandaID(bool isWithSkin)
    {
        var pandaInfo = GetActivePandainfo(isWithSkin);

        if (pandaInfo != null && !string.IsNullOrEmpty(pandaInfo.id))
            return int.Parse(pandaInfo.id);

        return -1;
    }

    /// <summary>
    /// Checks each base id, then that panda's skin ids, and returns the matching entry itself. A
    /// skin id yields the skin entry; use GetBasePandaInfoFromSkinID to get the owning panda
    /// instead.
    /// </summary>
    public static PANDAINFO GetPandainfoFromID(int pandaID)
    {
        if (DiscoPandaGamePlatform.PandaList == null)
            return null;

        foreach (PANDAINFO pandaInfo in DiscoPandaGamePlatform.PandaList)
        {
            if (int.Parse(pandaInfo.id) == pandaID)
                return pandaInfo;

            if (pandaInfo.pandaSkinInfo != null && pandaInfo.pandaSkinInfo.Count > 0)
            {
                foreach (PANDASKININFO skinInfo in pandaInfo.pandaSkinInfo)
                {
                    if (int.Parse(skinInfo.id) == pandaID)
                        return skinInfo;
                }
            }
        }

        return null;
    }

    public static List<int> GetPandaIDList()
    {
        return GetPandaIDList(false);
    }

    /// <summary>
    /// Flattens the ids in list order, putting each base id before its skins. Example: panda 1 with
    /// skins 101 and 102, then panda 2, gives [1, 101, 102, 2] with skins and [1, 2] without. A
    /// null PandaList gives null, not an empty list.
    /// </summary>
    public static List<int> GetPandaIDList(bool isWithSkin)
    {
        if (DiscoPandaGamePlatform.PandaList == null)
            return null;

        List<int> toReturn = new List<int>();
        foreach (PANDAINFO pandaInfo in DiscoPandaGamePlatform.PandaList)
        {
            toReturn.Add(int.Parse(pandaInfo.id));

            if (isWithSkin && pandaInfo.pandaSkinInfo != null && pandaInfo.pandaSkinInfo.Count > 0)
            {
                foreach (PANDASKININFO skinInfo in pandaInfo.pandaSkinInfo)
                {
                    toReturn.Add(int.Parse(skinInfo.id));
                }
            }
        }

        return toReturn;
    }

    public static List<PANDAINFO> GetPandaInfoList()
    {
        return GetPandaInfoList(false);
    }

    /// <summary>
    /// Same flattening and null rule as GetPandaIDList, but it collects the entries themselves.
    /// </summary>
    public static List<PANDAINFO> GetPandaInfoList(bool isWithSkin)
    {
        if (DiscoPandaGamePlatform.PandaList == null)
            return null;

        List<PANDAINFO> toReturn = new List<PANDAINFO>();
        foreach (PANDAINFO pandaInfo in DiscoPandaGamePlatform.PandaList)
        {
            toReturn.Add(pandaInfo);

            if (isWithSkin && pandaInfo.pandaSkinInfo != null && pandaInfo.pandaSkinInfo.Count > 0)
            {
                foreach (PANDASKININFO skinInfo in pandaInfo.pandaSkinInfo)
                {
                    toReturn.Add(skinInfo);
                }
            }
        }

        return toReturn;
    }

    /// <summary>
    /// Reads from the first record with this id. Returns -1 both when there is no instance and when
    /// no record matches.
    /// </summary>
    public static int GetPandaDescriptionSettingNumber(int pandaID)
    {
        if (instance == null)
            return -1;

        foreach (var assetData in instance.assetDataList)
        {
            if (assetData.pandaID != pandaID)
                continue;

            return assetData.pandaDescriptionSettingNumber;
        }

        return -1;
    }

    /// <summary>
    /// Unlike InstantiateDancingPandaNormal, this does not check that the prefab exists before
    /// cloning it. The material comes from the asset data, not from the clone, so reassigning its
    /// shader to whatever Shader.Find returns for the same name changes that shared material. The
    /// click component gets pandaID, with clickAnimation and clickingSound turned off.
    /// </summary>
    public static PvPPanda InstantiatePvPPanda(int pandaID)
    {
        GameObject pvpPanda = Instantiate(GetDancingPandaNormal(pandaID)) as GameObject;
        PandaUIButtonClickSoundWithChecker button = pvpPanda.gameObject.AddComponent<PandaUIButtonClickSoundWithChecker>();
        Material mat = GetDancingPandaNormalMaterial(pandaID);
        if (mat != null)
            mat.shader = Shader.Find(mat.shader.name);

        button.pandaID = pandaID;
        button.clickAnimation = false;
        button.clickingSound = false;
        return pvpPanda.AddComponent<PvPPanda>();
    }

    /// <summary>
    /// Returns the index of the base panda in PandaList, for skin ids as well. Example: skin 101
    /// held by the panda at index 0 returns 0.
    /// </summary>
    public static int GetPandaListIndex(int pandaID)
    {
        if (DiscoPandaGamePlatform.PandaList == null)
            return -1;

        for (int i = 0; i < DiscoPandaGamePlatform.PandaList.Count; i++)
        {
            if (int.Parse(DiscoPandaGamePlatform.PandaList[i].id) == pandaID)
                return i;

            if (DiscoPandaGamePlatform.PandaList[i].pandaSkinInfo != null)
            {
                foreach (PANDASKININFO skin in DiscoPandaGamePlatform.PandaList[i].pandaSkinInfo)
                {
                    if (int.Parse(skin.id) == pandaID)
                        return i;
                }
            }
        }

        return -1;
    }

    #endregion

    #region Panda Info Texture

    /// <summary>
    /// True only when the first record for this id exists and has a non-null pandaInfoTexture.
    /// </summary>
    public static bool IsPandaInfoTexture(int pandaID)
    {
        return GetPandaInfoTexture(pandaID) != null;
    }

    public static Texture2D GetPandaInfoTexture(int pandaID)
    {
        if (instance == null)
            return null;

        foreach (PandaAssetData assetData in instance.assetDataList)
        {
            if (assetData.pandaID != pandaID)
                continue;

            return assetData.pandaInfoTexture;
        }

        return null;
    }

    /// <summary>
    /// Despite the name, this returns the record's pandaFaceTexture. It uses the same first-match
    /// and null rules as GetPandaInfoTexture.
    /// </summary>
    public static Texture2D GetPandaInfoTextureSmall(int pandaID)
    {
        if (instance == null)
            return null;

        foreach (PandaAssetData assetData in instance.assetDataList)
        {
            if (assetData.pandaID != pandaID)
                continue;

            return assetData.pandaFaceTexture;
        }

        return null;
    }

    /// <summary>
    /// Returns pandaBustTexture from the first matching record, or null.
    /// </summary>
    public static Texture2D GetPandaInfoTextureBust(int pandaID)
    {
        if (instance == null)
            return null;

        foreach (PandaAssetData assetData in instance.assetDataList)
        {
            if (assetData.pandaID != pandaID)
                continue;

            return assetData.pandaBustTexture;
        }

        return null;
    }

    #endregion

    #region my panda count

    /// <summary>
    /// Counts PandaList entries with level 1 or more; skin entries are not counted. It returns 0
    /// when no instance exists, even though the count comes from PandaList, not from assetDataList.
    /// </summary>
    public static int GetMyPandaCount()
    {
        if (instance == null)
            return 0;

        int count = 0;
        foreach (PANDAINFO info in DiscoPandaGamePlatform.PandaList)
        {
            if (info.level >= 1)
                count++;
        }

        return count;
    }

    #endregion

    #region skin

    public static List<int> GetSkinIDList(int pandaID)
    {
        return GetSkinIDList(pandaID, false);
    }

    /// <summary>
    /// Only base ids match, so passing a skin id gives an empty list. With isWithPanda, the base id
    /// comes before its skins. Example: panda 1 with skins 101 and 102 gives [1, 101, 102]. Returns
    /// null only when PandaList is null.
    /// </summary>
    public static List<int> GetSkinIDList(int pandaID, bool isWithPanda)
    {
        if (DiscoPandaGamePlatform.PandaList == null)
            return null;

        List<int> toReturn = new List<int>();

        foreach (PANDAINFO pandaInfo in DiscoPandaGamePlatform.PandaList)
        {
            if (int.Parse(pandaInfo.id) == pandaID)
            {
                if (isWithPanda) toReturn.Add(int.Parse(pandaInfo.id));

                if (pandaInfo.pandaSkinInfo != null && pandaInfo.pandaSkinInfo.Count > 0)
                {
                    foreach (PANDASKININFO skinInfo in pandaInfo.pandaSkinInfo)
                    {
                        toReturn.Add(int.Parse(skinInfo.id));
                    }
                }
            }
        }

        return toReturn;
    }

    /// <summary>
    /// A base id returns that panda itself, and a skin id returns the panda that owns the skin. The
    /// sound and BJ helpers use this to read the level of the base panda for skins.
    /// </summary>
    public static PANDAINFO GetBasePandaInfoFromSkinID(int skinID)
    {
        if (DiscoPandaGamePlatform.PandaList == null)
            return null;

        foreach (PANDAINFO pandaInfo in DiscoPandaGamePlatform.PandaList)
        {
            if (int.Parse(pandaInfo.id) == skinID)
                return pandaInfo;

            if (pandaInfo.pandaSkinInfo != null && pandaInfo.pandaSkinInfo.Count > 0)
            {
                foreach (PANDASKININFO skinInfo in pandaInfo.pandaSkinInfo)
                {
                    if (int.Parse(skinInfo.id) == skinID)
                        return pandaInfo;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns -1 when the id is neither a base panda nor a skin.
    /// </summary>
    public static int GetBasePandaIDFromSkinID(int skinID)
    {
        var pandaInfo = GetBasePandaInfoFromSkinID(skinID);
        if (pandaInfo != null)
            return int.Parse(pandaInfo.id);

        return -1;
    }

    /// <summary>
    /// Searches skin entries only, so a base panda's id returns null.
    /// </summary>
    public static PANDASKININFO GetSkininfo(int skinID)
    {
        if (DiscoPandaGamePlatform.PandaList == null)
            return null;

        foreach (PANDAINFO pandaInfo in DiscoPandaGamePlatform.PandaList)
        {
            if (pandaInfo.pandaSkinInfo != null && pandaInfo.pandaSkinInfo.Count > 0)
            {
                foreach (PANDASKININFO skinInfo in pandaInfo.pandaSkinInfo)
                {
                    if (int.Parse(skinInfo.id) == skinID)
                        return skinInfo;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// True only for ids found among skin entries; base ids give false.
    /// </summary>
    public static bool IsSkinID(int skinID)
    {
        if (DiscoPandaGamePlatform.PandaList == null)
            return false;

        foreach (PANDAINFO pandaInfo in DiscoPandaGamePlatform.PandaList)
        {
            if (pandaInfo.pandaSkinInfo != null && pandaInfo.pandaSkinInfo.Count > 0)
            {
                foreach (PANDASKININFO skinInfo in pandaInfo.pandaSkinInfo)
                {
                    if (int.Parse(skinInfo.id) == skinID)
                        return true;
                }
            }
        }

        return false;
    }

    #endregion

    #region panda audio

    /// <summary>
    /// Maps each event to the token searched for in command strings with Contains. Any unmapped
    /// value returns empty, which makes the sound lookups below return empty as well.
    /// </summary>
    private string GetCommandScript(PandaAudioWhen when)
    {
        switch (when)
        {
            case PandaAudioWhen.StartSubtitle:
                return "START_SUBTITLE";
            case PandaAudioWhen.GameReady:
                return "GAME_READY";
            case PandaAudioWhen.InGameFever1Disco:
                return "IN_GAME_FEVER_1_DISCO";
            case PandaAudioWhen.InGameFever2Panda:
                return "IN_GAME_FEVER_2_PANDA";
            case PandaAudioWhen.InGameFever3Panda:
                return "IN_GAME_FEVER_3_PANDA";
            case PandaAudioWhen.InGameFever7Wongiok:
                return "IN_GAME_FEVER_7_WONGIOK";
            case PandaAudioWhen.InGameFeverDisco1:
                return "IN_GAME_FEVER_DISCO1";
            case PandaAudioWhen.InGameFeverDisco2:
                return "IN_GAME_FEVER_DISCO2";
            case PandaAudioWhen.InGameFeverDisco3:
                return "IN_GAME_FEVER_DISCO3";
            case PandaAudioWhen.InGameFeverDisco4:
                return "IN_GAME_FEVER_DISCO4";
            case PandaAudioWhen.InGameFeverDisco5:
                return "IN_GAME_FEVER_DISCO5";
            case PandaAudioWhen.InGameFever8Wongiok:
                return "IN_GAME_FEVER_8_WONGIOK";
            case PandaAudioWhen.InGameResult:
                return "IN_GAME_RESULT";
            case PandaAudioWhen.InGame10secLeft:
                return "IN_GAME_10SECLEFT";
            case PandaAudioWhen.InGameTimeover:
                return "IN_GAME_TIMEOVER";
            case PandaAudioWhen.PandaStorePurchase:
                return "PANDA_STORE_PURCHASE";
            case PandaAudioWhen.PandaStoreUpgrade:
                return "PANDA_STORE_UPGRADE";
            case PandaAudioWhen.PandaStoreTouch:
                return "PANDA_STORE_TOUCH";
            case PandaAudioWhen.PandaTouch:
                return "PANDA_TOUCH";
            case PandaAudioWhen.DailyBonus:
                return "DAILY_BONUS";
            case PandaAudioWhen.DailyChocolate:
                return "DAILY_CHOCOLATE";
            case PandaAudioWhen.CashStoreEnter:
                return "CASH_STORE_ENTER";
            case PandaAudioWhen.CookieOvenResult:
                return "COOKIEOVEN_RESULT";
        }

        return string.Empty;
    }

    /// <summary>
    /// Starts from the entry's own level and max_level, then replaces them with the owning base
    /// panda's values. If that lookup gives null, the dereference throws, the empty catch swallows
    /// it, and the entry's own values stay. Skins are thus filtered by their base panda's level.
    /// </summary>
    public static string GetSoundName(PandaAudioWhen when, PANDAINFO pandaInfo)
    {
        if (pandaInfo == null || string.IsNullOrEmpty(pandaInfo.id))
            return string.Empty;

        int pandaID = int.Parse(pandaInfo.id);
        int pandaLevel = pandaInfo.level;
        int pandaMaxLevel = pandaInfo.max_level;

        try
        {
            pandaLevel = GetBasePandaInfoFromSkinID(pandaID).level;
        }
        catch
        {
        }
        try
        {
            pandaMaxLevel = GetBasePandaInfoFromSkinID(pandaID).max_level;
        }
        catch
        {
        }

        return GetSoundName(when, pandaID, pandaLevel, pandaMaxLevel);
    }

    /// <summary>
    /// Passing -1 for level turns off every level filter, including LV_MAX.
    /// </summary>
    public static string GetSoundName(PandaAudioWhen when, int pandaID)
    {
        return GetSoundName(when, pandaID, -1, -1);
    }

    /// <summary>
    /// Collects sound names from every record with this pandaID, not just the first, and returns
    /// one at random. Random.Range with int bounds excludes the upper bound, so each collected name
    /// is equally likely.
    /// </summary>
    public static string GetSoundName(PandaAudioWhen when, int pandaID, int pandaLevel, int pandaMaxLevel)
    {
        if (instance == null)
            return string.Empty;

        List<string> names = new List<string>();

        string targetCommand = instance.GetCommandScript(when);
        if (string.IsNullOrEmpty(targetCommand))
            return string.Empty;

        foreach (PandaAssetData assetData in instance.assetDataList)
        {
            if (assetData.pandaID != pandaID)
                continue;

            foreach (var command in assetData.scriptCommands)
            {
                // The name is the word characters after the first ">>". Example: "PANDA_TOUCH
                // LV_3_OR_MORE >>voice_01" gives "voice_01".
                Match match = System.Text.RegularExpressions.Regex.Match(command, @">>[\w]+");
                string name = System.Text.RegularExpressions.Regex.Match(match.Value, @"[\w]+").Value;

                if (!command.Contains(targetCommand))
                    continue;

                // Level tags apply only when a level is given. LV_n_OR_MORE skips the command when
                // the level is below n, and LV_n_OR_LESS skips it when the level is above n. Only
                // the first tag of each kind is read. Example: at level 2, "LV_3_OR_MORE" is
                // skipped; at level 5 it is kept.
                if (pandaLevel >= 0)
                {
                    Match levelMoreMatch = System.Text.RegularExpressions.Regex.Match(command, @"LV_[\d]+_OR_MORE");
                    Match levelLessMatch = System.Text.RegularExpressions.Regex.Match(command, @"LV_[\d]+_OR_LESS");
                    if (levelMoreMatch.Success && pandaLevel < int.Parse(System.Text.RegularExpressions.Regex.Match(levelMoreMatch.Value, @"[\d]+").Value))
                        continue;
                    if (levelLessMatch.Success && pandaLevel > int.Parse(System.Text.RegularExpressions.Regex.Match(levelLessMatch.Value, @"[\d]+").Value))
                        continue;

                    // LV_MAX is tested only when a max level is also given, and it keeps the
                    // command only at the max level or above.
                    if (pandaMaxLevel >= 0)
                    {
                        Match levelMaxMatch = System.Text.RegularExpressions.Regex.Match(command, @"LV_MAX");
                        if (levelMaxMatch.Success && pandaLevel < pandaMaxLevel)
                            continue;
                    }
                }

                // A FORCED_ONLY command drops the names collected so far and ends this record's
                // commands. The outer loop still continues, so another record with the same id can
                // add more names afterwards.
                Match forcedMatch = System.Text.RegularExpressions.Regex.Match(command, @"FORCED_ONLY");
                if (forcedMatch.Success)
                {
                    names.Clear();
                    names.Add(name);
                    break;
                }

                names.Add(name);
            }
        }

        if (names.Count > 0)
            return names[UnityEngine.Random.Range(0, names.Count)];

        return string.Empty;
    }

    /// <summary>
    /// Resolves the level and max level the same way as the PANDAINFO overload of GetSoundName.
    /// </summary>
    public static bool IsSoundAble(PandaAudioWhen when, PANDAINFO pandaInfo)
    {
        if (pandaInfo == null || string.IsNullOrEmpty(pandaInfo.id))
            return false;

        int pandaID = int.Parse(pandaInfo.id);
        int pandaLevel = pandaInfo.level;
        int pandaMaxLevel = pandaInfo.max_level;

        try
        {
            pandaLevel = GetBasePandaInfoFromSkinID(pandaID).level;
        }
        catch
        {
        }
        try
        {
            pandaMaxLevel = GetBasePandaInfoFromSkinID(pandaID).max_level;
        }
        catch
        {
        }

        return IsSoundAble(when, pandaID, pandaLevel, pandaMaxLevel);
    }

    public static bool IsSoundAble(PandaAudioWhen when, int pandaID)
    {
        return IsSoundAble(when, pandaID, -1, -1);
    }

    /// <summary>
    /// Logs every call. Only whether a name resolves matters here, because the random choice in
    /// GetSoundName never turns a non-empty list into an empty result.
    /// </summary>
    public static bool IsSoundAble(PandaAudioWhen when, int pandaID, int pandaLevel, int pandaMaxLevel)
    {
        Debug.Log(when.ToString() + ", " + pandaID + ", " + pandaLevel + ", " + pandaMaxLevel);
        return !string.IsNullOrEmpty(GetSoundName(when, pandaID, pandaLevel, pandaMaxLevel));
    }

    /// <summary>
    /// Draws from the commands of all records regardless of pandaID. Level tags and FORCED_ONLY are
    /// not applied here.
    /// </summary>
    public static string GetRandomSoundName(PandaAudioWhen when)
    {
        if (instance == null)
            return string.Empty;

        List<string> names = new List<string>();

        string targetCommand = instance.GetCommandScript(when);
        if (string.IsNullOrEmpty(targetCommand))
            return string.Empty;

        foreach (PandaAssetData assetData in instance.assetDataList)
        {
            foreach (var command in assetData.scriptCommands)
            {
                Match match = System.Text.RegularExpressions.Regex.Match(command, @">>[\w]+");
                string name = System.Text.RegularExpressions.Regex.Match(match.Value, @"[\w]+").Value;

                if (!command.Contains(targetCommand))
                    continue;

                names.Add(name);
            }
        }

        if (names.Count > 0)
            return names[UnityEngine.Random.Range(0, names.Count)];

        return string.Empty;
    }

    /// <summary>
    /// Counts every script command of the first matching record, whatever its event. Returns -1
    /// when no record exists.
    /// </summary>
    public static int GetSoundCount(int pandaID)
    {
        if (instance == null)
            return -1;

        foreach (PandaAssetData assetData in instance.assetDataList)
        {
            if (assetData.pandaID != pandaID)
                continue;

            return assetData.scriptCommands.Length;
        }

        return -1;
    }

    /// <summary>
    /// Indexes scriptCommands of the first matching record directly. An out-of-range index gives
    /// empty, and so does a command with no "&gt;&gt;" name.
    /// </summary>
    public static string GetSoundName(int pandaID, int soundIndex)
    {
        if (instance == null)
            return string.Empty;

        foreach (PandaAssetData assetData in instance.assetDataList)
        {
            if (assetData.pandaID != pandaID)
                continue;

            if (soundIndex < 0 || soundIndex >= assetData.scriptCommands.Length)
                return string.Empty;

            string command = assetData.scriptCommands[soundIndex];

            Match match = System.Text.RegularExpressions.Regex.Match(command, @">>[\w]+");

            return System.Text.RegularExpressions.Regex.Match(match.Value, @"[\w]+").Value;
        }

        return string.Empty;
    }
    #endregion

    #region bj panda

    /// <summary>
    /// Returns the flag of the first matching record, or false.
    /// </summary>
    public static bool IsBJPanda(int pandaID)
    {
        if (instance == null)
            return false;

        foreach (PandaAssetData assetData in instance.assetDataList)
        {
            if (assetData.pandaID != pandaID)
                continue;

            return assetData.isBJPanda;
        }

        return false;
    }

    public static bool IsBJIntroMovieURL(int pandaID)
    {
        return !string.IsNullOrEmpty(GetBJIntroMovieURL(pandaID));
    }

    /// <summary>
    /// A positive introURLSettingNumber takes precedence and is resolved through
    /// PandaUITextMesh.GetServerText. Otherwise a non-empty introURL is used. If a record has
    /// neither, the scan moves on to later records with the same id.
    /// </summary>
    public static string GetBJIntroMovieURL(int pandaID)
    {
        if (instance == null)
            return string.Empty;

        foreach (PandaAssetData assetData in instance.assetDataList)
        {
            if (assetData.pandaID != pandaID)
                continue;

            if (assetData.introURLSettingNumber > 0)
                return PandaUITextMesh.GetServerText(assetData.introURLSettingNumber);

            if (!string.IsNullOrEmpty(assetData.introURL))
                return assetData.introURL;
        }

        return string.Empty;
    }

    public static bool IsBJName(int pandaID)
    {
        return !string.IsNullOrEmpty(GetBJName(pandaID));
    }

    /// <summary>
    /// Skips records with an empty bjName and keeps scanning later records with the same id.
    /// </summary>
    public static string GetBJName(int pandaID)
    {
        if (instance == null)
            return string.Empty;

        foreach (PandaAssetData assetData in instance.assetDataList)
        {
            if (assetData.pandaID != pandaID)
                continue;
            if (!string.IsNullOrEmpty(assetData.bjName))
                return assetData.bjName;
        }

        return string.Empty;
    }

    #endregion

    #region etc assets

    /// <summary>
    /// Uses the entry's own id, so a skin is checked against its own asset data, not its base
    /// panda's.
    /// </summary>
    public static bool IsDancingPandaNormal(PANDAINFO pandaInfo)
    {
        if (pandaInfo == null || string.IsNullOrEmpty(pandaInfo.id))
            return false;

        return IsDancingPandaNormal(int.Parse(pandaInfo.id));
    }

    public static bool IsDancingPandaNormal(int pandaID)
    {
        return GetDancingPandaNormal(pandaID) != null;
    }

    public static GameObject GetDancingPandaNormal(PANDAINFO pandaInfo)
    {
        if (pandaInfo == null || string.IsNullOrEmpty(pandaInfo.id))
            return null;

        return GetDancingPandaNormal(int.Parse(pandaInfo.id));
    }

    public static GameObject GetDancingPandaNormal(int pandaID)
    {
        PandaAssetData assetData = GetPandaAssetData(pandaID);
        if (assetData != null && assetData.dancingPandaNormal != null)
            return assetData.dancingPandaNormal;

        return null;
    }

    public static HeroPandaNormal InstantiateDancingPandaNormal(int pandaID)
    {
        return InstantiateDancingPandaNormal(pandaID, false);
    }

    /// <summary>
    /// Returns null when no prefab exists. The hero component is left disabled, so the caller must
    /// enable it. Every child renderer named "Trophy" is hidden. With isTrophyOnHand it shows this
    /// panda's trophyTexture, or record 0's if this panda has none. Renderer.material gives the
    /// renderer its own material instance, so the texture change does not reach other clones.
    /// </summary>
    public static HeroPandaNormal InstantiateDancingPandaNormal(int pandaID, bool isTrophyOnHand)
    {
        if (!IsDancingPandaNormal(pandaID))
            return null;

        GameObject dancingPandaNormal = Instantiate(GetDancingPandaNormal(pandaID)) as GameObject;
        PandaUIButtonClickSoundWithChecker button = dancingPandaNormal.gameObject.AddComponent<PandaUIButtonClickSoundWithChecker>();
        HeroPandaNormal heroPanda = dancingPandaNormal.AddComponent<HeroPandaNormal>();
        Material mat = GetDancingPandaNormalMaterial(pandaID);
        if (mat != null)
            mat.shader = Shader.Find(mat.shader.name);

        button.pandaID = pandaID;
        button.clickAnimation = false;
        button.clickingSound = false;

        heroPanda.enabled = false;

        var rendererList = heroPanda.gameObject.GetComponentsInChildren<Renderer>();
        if (rendererList != null && rendererList.Length > 0)
        {
            foreach (Renderer renderer in rendererList)
            {
                if (renderer.name == "Trophy")
                {
                    renderer.enabled = false;

                    if (isTrophyOnHand)
                    {
                        PandaAssetData assetData = GetPandaAssetData(pandaID);
                        if (assetData == null || assetData.trophyTexture == null)
                            assetData = GetPandaAssetData(0);

                        if (assetData != null && assetData.trophyTexture != null)
                        {
                            renderer.material.SetTexture("_MainTex", assetData.trophyTexture);
                            renderer.enabled = true;
                        }
                    }
                }
            }
        }

        return heroPanda;
    }

    /// <summary>
    /// Returns the record's material for the normal dancing panda, or null; InstantiatePvPPanda and
    /// InstantiateDancingPandaNormal rebind its shader.
    /// </summary>
    public static Material GetDancingPandaNormalMaterial(int pandaID)
    {
        PandaAssetData assetData = GetPandaAssetData(pandaID);
        if (assetData != null && assetData.dancingPandaNormalMaterial != null)
            return assetData.dancingPandaNormalMaterial;

        return null;
    }

    public static bool IsDancingPandaFever(PANDAINFO pandaInfo)
    {
        if (pandaInfo == null || string.IsNullOrEmpty(pandaInfo.id))
            return false;

        return IsDancingPandaFever(int.Parse(pandaInfo.id));
    }

    public static bool IsDancingPandaFever(int pandaID)
    {
        return GetDancingPandaFever(pandaID) != null;
    }

    public static GameObject GetDancingPandaFever(PANDAINFO pandaInfo)
    {
        if (pandaInfo == null || string.IsNullOrEmpty(pandaInfo.id))
            return null;

        return GetDancingPandaFever(int.Parse(pandaInfo.id));
    }

    /// <summary>
    /// Same first-match lookup as GetDancingPandaNormal, for the fever prefab.
    /// </summary>
    public static GameObject GetDancingPandaFever(int pandaID)
    {
        PandaAssetData assetData = GetPandaAssetData(pandaID);
        if (assetData != null && assetData.dancingPandaFever != null)
            return assetData.dancingPandaFever;

        return null;
    }

    public static HeroPandaFever InstantiateDancingPandaFever(int pandaID)
    {
        return InstantiateDancingPandaFever(pandaID, false);
    }

    /// <summary>
    /// Same component and trophy setup as InstantiateDancingPandaNormal, but without the material
    /// shader step.
    /// </summary>
    public static HeroPandaFever InstantiateDancingPandaFever(int pandaID, bool isTrophyOnHand)
    {
        if (!IsDancingPandaFever(pandaID))
            return null;

        GameObject dancingPandaFever = Instantiate(GetDancingPandaFever(pandaID)) as GameObject;
        PandaUIButtonClickSoundWithChecker button = dancingPandaFever.gameObject.AddComponent<PandaUIButtonClickSoundWithChecker>();
        HeroPandaFever heroPanda = dancingPandaFever.AddComponent<HeroPandaFever>();

        button.pandaID = pandaID;
        button.clickAnimation = false;
        button.clickingSound = false;

        heroPanda.enabled = false;

        var rendererList = heroPanda.gameObject.GetComponentsInChildren<Renderer>();
        if (rendererList != null && rendererList.Length > 0)
        {
            foreach (Renderer renderer in rendererList)
            {
                if (renderer.name == "Trophy")
                {
                    renderer.enabled = false;

                    if (isTrophyOnHand)
                    {
                        PandaAssetData assetData = GetPandaAssetData(pandaID);
                        if (assetData == null || assetData.trophyTexture == null)
                            assetData = GetPandaAssetData(0);

                        if (assetData != null && assetData.trophyTexture != null)
                        {
                            renderer.material.SetTexture("_MainTex", assetData.trophyTexture);
                            renderer.enabled = true;
                        }
                    }
                }
            }
        }

        return heroPanda;
    }

    /// <summary>
    /// Passes the entry's own level, not its base panda's level as the IsBJBlock and IsBJBackDancer
    /// overloads do.
    /// </summary>
    public static bool IsBJDancingFever(PANDAINFO pandaInfo)
    {
        if (pandaInfo != null && !string.IsNullOrEmpty(pandaInfo.id))
            return IsBJDancingFever(int.Parse(pandaInfo.id), pandaInfo.level);

        return false;
    }

    /// <summary>
    /// The non-short-circuit &amp; evaluates both sides. It returns true if any record with this id
    /// has the flag set and a bjDancingFeverLevel at or below the given level.
    /// </summary>
    public static bool IsBJDancingFever(int pandaID, int PandaLevel)
    {
        bool isTrue = true;
        if (instance == null)
            return false;

        foreach (PandaAssetData assetData in instance.assetDataList)
        {
            if (assetData.pandaID != pandaID)
                continue;

            if (assetData.isBJDancingFever == isTrue & PandaLevel >= assetData.bjDancingFeverLevel)
                return true;
        }

        return false;
    }
    /// <summary>
    /// For a skin, the owning panda's level replaces the entry's level, using the same
    /// swallow-on-null pattern as GetSoundName.
    /// </summary>
    public static bool IsBJBlock(PANDAINFO pandaInfo)
    {
        if (pandaInfo != null && !string.IsNullOrEmpty(pandaInfo.id))
        {
            int pandaID = int.Parse(pandaInfo.id);
            int pandaLevel = pandaInfo.level;

            try
            {
                pandaLevel = GetBasePandaInfoFromSkinID(pandaID).level;
            }
            catch
            {
            }

            return IsBJBlock(pandaID, pandaLevel);
        }

        return false;
    }

    /// <summary>
    /// The flag counts only once the level reaches bjBlockLevel. Example: with bjBlockLevel 5,
    /// level 4 gives false even when isBJBlock is set.
    /// </summary>
    public static bool IsBJBlock(int pandaID, int pandaLevel)
    {
        PandaAssetData assetData = GetPandaAssetData(pandaID);
        if (assetData != null && pandaLevel >= assetData.bjBlockLevel)
            return assetData.isBJBlock;

        return false;
    }

    /// <summary>
    /// Has no level check. A panda without block data falls back to record 0's texture list, and
    /// the result is null only when record 0 is also missing.
    /// </summary>
    public static List<Texture2D> GetBJBlockTextures(int pandaID)
    {
        PandaAssetData assetData = GetPandaAssetData(pandaID);
        if (assetData != null && assetData.isBJBlock)
            return assetData.bjBlockTextureList;

        if (GetPandaAssetData(0) != null)
            return GetPandaAssetData(0).bjBlockTextureList;

        return null;
    }

    public static List<Texture2D> GetBJBlockTextures(PANDAINFO pandaInfo)
    {
        if (pandaInfo != null && !string.IsNullOrEmpty(pandaInfo.id))
        {
            int pandaID = int.Parse(pandaInfo.id);
            int pandaLevel = pandaInfo.level;

            try
            {
                pandaLevel = GetBasePandaInfoFromSkinID(pandaID).level;
            }
            catch
            {
            }

            return GetBJBlockTextures(pandaID, pandaLevel);
        }

        return null;
    }

    /// <summary>
    /// Like the single-argument overload, but the panda's own list is used only once the level
    /// reaches bjBlockLevel. Below that threshold it falls back to record 0's list.
    /// </summary>
    public static List<Texture2D> GetBJBlockTextures(int pandaID, int pandaLevel)
    {
        PandaAssetData assetData = GetPandaAssetData(pandaID);
        if (assetData != null && assetData.isBJBlock && pandaLevel >= assetData.bjBlockLevel)
            return assetData.bjBlockTextureList;

        if (GetPandaAssetData(0) != null)
            return GetPandaAssetData(0).bjBlockTextureList;

        return null;
    }

    public static bool IsBJBackDancer(PANDAINFO pandaInfo)
    {
        if (pandaInfo != null && !string.IsNullOrEmpty(pandaInfo.id))
        {
            int pandaID = int.Parse(pandaInfo.id);
            int pandaLevel = pandaInfo.level;

            try
            {
                pandaLevel = GetBasePandaInfoFromSkinID(pandaID).level;
            }
            catch
            {
            }

            return IsBJBackDancer(pandaID, pandaLevel);
        }

        return false;
    }

    /// <summary>
    /// Returns isBJBackDancer only once the level reaches bjBackDancerLevel; otherwise it returns
    /// false.
    /// </summary>
    public static bool IsBJBackDancer(int pandaID, int pandaLevel)
    {
        PandaAssetData assetData = GetPandaAssetData(pandaID);
        if (assetData != null && pandaLevel >= assetData.bjBackDancerLevel)
            return assetData.isBJBackDancer;

        return false;
    }

    /// <summary>
    /// Has no flag or level check, so any record's texture is returned, including null.
    /// </summary>
    public static Texture2D GetBJBackDancerTexture(int pandaID)
    {
        PandaAssetData assetData = GetPandaAssetData(pandaID);
        if (assetData != null)
            return assetData.bjBackDancerTexture;

        return null;
    }

    /// <summary>
    /// Returns -1 only when no record exists; otherwise it returns the stored frame value
    /// unchanged.
    /// </summary>
    public static int GetBJBackDancerFrame(int pandaID)
    {
        PandaAssetData assetData = GetPandaAssetData(pandaID);
        if (assetData != null)
            return assetData.bjBackDancerFrame;

        return -1;
    }
    #endregion
}
