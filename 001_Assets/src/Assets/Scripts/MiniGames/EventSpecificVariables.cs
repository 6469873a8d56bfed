/*
 * Holds shared static event settings: a switch for the invite event and integer codes for event
 * types (20 to 26) and rewards. Currency, energy and experience rewards use 1 to 4, and the animal
 * rewards use codes from 101 to 601 in steps of 100.
 */
using UnityEngine;

public class EventSpecificVariables
{
    public static bool EventInviteOn = false;

    /// <summary>
    /// These are static readonly rather than const, so they cannot serve as switch case labels.
    /// </summary>
    public static readonly int EventType_Play = 20;
    public static readonly int EventType_Invite = 21;
    public static readonly int EventType_Nudge = 22;
    public static readonly int EventType_SendEnergy = 23;
    public static readonly int EventType_UsePet = 24;
    public static readonly int EventType_PetLevel = 25;
    public static readonly int EventType_FriendCount = 26;

    public static readonly int EventReward_Cash = 1;
    public static readonly int EventReward_Coin = 2;
    public static readonly int EventReward_Energy = 3;
    public static readonly int EventReward_Exp = 4;

    public static readonly int EventReward_Chick = 101;
    public static readonly int EventReward_Chipmunk = 201;
    public static readonly int EventReward_Rabbit = 301;
    public static readonly int EventReward_Cat = 401;
    public static readonly int EventReward_Turtle = 501;
    public static readonly int EventReward_Pig = 601;
    
    /// <summary>
    /// Always returns null, so any caller must cope with a null text.
    /// </summary>
    public static string GetEventRewardText()
    {
        return null;
    }

    
}
