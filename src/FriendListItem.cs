/*
 * Sets each star sprite to "Star" or "star_grey" from the matching flag. Sprites beyond the end of
 * the array keep their current sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendListItem : MonoBehaviour
{
    public GameObject m_ProfilePic;
    public GameObject m_Time;
    public List<UISprite> m_StarsList;

    public void ShowStars(bool[] starsCount)
    {
        int i = 0;
        foreach (UISprite star in m_StarsList)
        {
            if(i < starsCount.Length)
            {
                star.spriteName = starsCount[i] ? "Star" : "star_grey";
            }
            
            i++;
        }  
    }
}
