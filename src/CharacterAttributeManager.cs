/*
 * Holds no state and only declares an empty parameterless constructor.
 */
using P31;
using SimpleJson;
using SgLib;
using UnityEngine;

public class CharacterAttributeManager
{
    public CharacterAttributeManager()
    {
       
    }
}
