using UnityEngine;

/// <summary>
/// This class contains the list of utility functions used throuhgout the game.
/// </summary>
public class UtilityFunctions
{
    //-----------MONO FUNCTIONS SECTION STARTS-------------//
    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {


    }

    //-----------MONO FUNCTIONS SECTION ENDS-------------//
}
