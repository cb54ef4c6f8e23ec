/*
 * Defines short string codes for race types and maps a code to a readable name for messaging.
 */
using UnityEngine;
public class RaceType
{
    public const string NotRacing = "n";
    public const string Tutorial = "t";
    public const string PracticeRace = "p";
    public const string QuickRace = "q";
    public const string FriendsRace = "f";
    /// <summary>
    /// Comparison is by whole string, so "fr" stays distinct from "f".
    /// </summary>
    public const string FreeRace = "fr";


    //Use this function to get full race type in a string to use for messaging
    public static string RaceTypeFullStringWithType(string t)
    {
        if (t == RaceType.NotRacing)
            return "NotRacing";
        else if (t == RaceType.Tutorial)
            return "Tutorial";
        else if (t == RaceType.PracticeRace)
            return "Practice";
        else if (t == RaceType.QuickRace)
            return "QuickRace";
        else if (t == RaceType.FriendsRace)
            return "WithFriends";
        else if (t == RaceType.FreeRace)
            return "FreeRace";

        // Any code not listed, including null, maps to "-".
        return "-";
    }

}
