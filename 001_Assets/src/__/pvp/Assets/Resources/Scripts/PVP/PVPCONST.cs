/*
 * Holds PvP tuning numbers as public mutable static fields with built-in defaults, and Ready
 * overwrites most of them with values parsed from server-provided text. Code that reads these
 * fields before Ready runs sees the defaults below, and afterwards sees the server values. Ready
 * leaves the keyword string and the matchmaking, rating, AI-count and fever-animation fields
 * unchanged, so only their initializers or other assignments set them.
 */
using UnityEngine;
using System;
using System.Globalization;

public static class PVPCONST
{
    /// <summary>
    /// Of the fields from here to MIN_AI_MATCH_COUNT, Ready reloads only ITEM_TIMEOUT and
    /// ITEM_PROB; the rest keep these initial values unless code elsewhere assigns them.
    /// </summary>
    public static string AI_KEYWORD = "LCAIPANDALCAIPANDA";
    public static int MATCH_MAKING_TIMEOUT_FIRST = 2;
    public static int MATCH_MAKING_TIMEOUT_SECOND = 2;
    public static float SECOND_MATCH_FACTOR = 1.5f;
    public static float FEVER_ANIM_TIME = 3f;
    public static float ITEM_TIMEOUT = 5.0f;
    public static float ITEM_PROB = 20.0f;
    public static int RATING_AVERAGE = 1400;
    public static int MIN_AI_MATCH_COUNT = 2;
        
    /// <summary>
    /// Ready replaces every field from here down, so these initializers matter only for reads that
    /// happen before Ready runs or after it stops early.
    /// </summary>
    public static float MAX_POWER = 100.0f;
    public static float MAX_FEVER = 48.0f;
    public static float MAX_HP = 100.0f;

    public static float POW_FACTOR = 25.0f;
    public static float POW_TIME_FACTOR = 3.0f;
    public static float NORMAL_DAMAGE = 10.0f;
    public static float FEVER_DAMAGE = 30.0f;
    public static float FEVER_TIME = 7.0f;
    public static float FEVER_SPEED = 12.0f;
    public static float STD_LIMIT = 10.0f;
    public static float DELTA_LIMIT = 3.0f;
    public static float ATTACK_BALLANCE = 0.1f;
    public static float ADV = 0.05f;

    public static float CRITICAL_CHANCE = 25.0f;
    public static float CRITICAL_BONUS = 125.0f;
    public static float FEVER_BALLANCE = 125.0f;

    public static float SCORE_BALLANCE = 330.0f;
    public static float ROB_BALLON = 3.0f;
    
    public static float ITEM_HP_UP = 0.1f;
    public static float ITEM_ATTACK_UP = 200.0f;
    public static float ITEM_FEVER_UP = 25.0f;
    public static float ITEM_STONE = 10.0f;
    public static float ITEM_SMOKE = 1.9f;

    public static void Ready()
    {
        // Invariant culture makes "1.5" parse as 1.5 on every device, whereas a culture using
        // comma decimals could read the same text differently.
        POW_FACTOR = (float)Convert.ToDouble(PandaUITextMesh.GetServerText(20001), CultureInfo.InvariantCulture);
        POW_TIME_FACTOR = (float)Convert.ToDouble(PandaUITextMesh.GetServerText(20002), CultureInfo.InvariantCulture);
        NORMAL_DAMAGE = (float)Convert.ToDouble(PandaUITextMesh.GetServerText(20003), CultureInfo.InvariantCulture);
        FEVER_DAMAGE = (float)Convert.ToDouble(PandaUITextMesh.GetServerText(20004), CultureInfo.InvariantCulture);
        ITEM_PROB = (float)Convert.ToDouble(PandaUITextMesh.GetServerText(20005), CultureInfo.InvariantCulture);
        ITEM_TIMEOUT = (float)Convert.ToDouble(PandaUITextMesh.GetServerText(20006), CultureInfo.InvariantCulture);
        MAX_HP = (float)Convert.ToDouble(PandaUITextMesh.GetServerText(20007), CultureInfo.InvariantCulture);

        MAX_POWER = (float)Convert.ToDouble(PandaUITextMesh.GetServerText(21001), CultureInfo.InvariantCulture);
        MAX_FEVER = (float)Convert.ToDouble(PandaUITextMesh.GetServerText(21002), CultureInfo.InvariantCulture);
        FEVER_SPEED = (float)Convert.ToDouble(PandaUITextMesh.GetServerText(21003), CultureInfo.InvariantCulture);
        FEVER_TIME = (float)Convert.ToDouble(PandaUITextMesh.GetServerText(21004), CultureInfo.InvariantCulture);
        STD_LIMIT = (float)Convert.ToDouble(PandaUITextMesh.GetServerText(21005), CultureInfo.InvariantCulture);
        DELTA_LIMIT = (float)Convert.ToDouble(PandaUITextMesh.GetServerText(21006), CultureInfo.InvariantCulture);
        ATTACK_BALLANCE = (float)Convert.ToDouble(PandaUITextMesh.GetServerText(21007), CultureInfo.InvariantCulture);
        ADV = (float)Convert.ToDouble(PandaUITextMesh.GetServerText(21008), CultureInfo.InvariantCulture);
        
        CRITICAL_CHANCE = (float)Convert.ToDouble(PandaUITextMesh.GetServerText(21009), CultureInfo.InvariantCulture);
        CRITICAL_BONUS = (float)Convert.ToDouble(PandaUITextMesh.GetServerText(21010), CultureInfo.InvariantCulture);
        FEVER_BALLANCE = (float)Convert.ToDouble(PandaUITextMesh.GetServerText(21011), CultureInfo.InvariantCulture);
        SCORE_BALLANCE = (float)Convert.ToDouble(PandaUITextMesh.GetServerText(21012), CultureInfo.InvariantCulture);

        ROB_BALLON = (float)Convert.ToDouble(PandaUITextMesh.GetServerText(22003), CultureInfo.InvariantCulture);

        // These five ids do not follow field order, so when editing, match each field to the id on
        // its own line.
        ITEM_HP_UP = (float)Convert.ToDouble(PandaUITextMesh.GetServerText(50002), CultureInfo.InvariantCulture);
        ITEM_ATTACK_UP = (float)Convert.ToDouble(PandaUITextMesh.GetServerText(50001), CultureInfo.InvariantCulture);
        ITEM_FEVER_UP = (float)Convert.ToDouble(PandaUITextMesh.GetServerText(50000), CultureInfo.InvariantCulture);
        ITEM_SMOKE = (float)Convert.ToDouble(PandaUITextMesh.GetServerText(50003), CultureInfo.InvariantCulture);
        ITEM_STONE = (float)Convert.ToDouble(PandaUITextMesh.GetServerText(50004), CultureInfo.InvariantCulture);
    }
}
