/*
 * Holds the sprites, tick mark and color code for one color choice.
 */
using UnityEngine;

public class ColorPickerScript : MonoBehaviour
{
    public UISprite ColorImage;

    public UISprite ColorImageIcon;
    
    public string ColorCode;

    public UISprite TickImage;
}
