/*
 * Exposes a summary document's Speed, Power and Resilience as integers and its tip and con texts
 * as strings, each read from the document on every access.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterAttributeSummary : BaseModel
{
    public int Speed
    {
        get
        {
            return GetInt("Speed");
        }
    }

    public int Power
    {
        get
        {
            return GetInt("Power");
        }
    }

    public int Resilience
    {
        get
        {
            return GetInt("Resilience");
        }
    }

    public string CharacterTip {
        get {
            return GetString("CharacterTip");
        }
     }

    public string CharacterCon {
        get {
            return GetString("CharacterCon");
        }
     }

    public CharacterAttributeSummary(IDictionary<string,object> doc) : base (doc)
    {
    }
}
