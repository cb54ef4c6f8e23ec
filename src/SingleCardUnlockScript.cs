/*
 * Shows the popup for a single card unlocked at race end. Show picks the first unlocked item key
 * containing "IGA" and takes its count from m_RaceEndGifts, or 2 if the key is absent there. It
 * fills the texture, count, description and title from CardManager's entry for that key. The Ok
 * button and Close play the scale tween in reverse and deactivate the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class SingleCardUnlockScript : MonoBehaviour
{
    public GameObject m_SingleCardUnlockContent;
    public UITexture m_SCCard;
    public UILabel m_SCCount;
    public UILabel m_SCDescription;
    public UILabel m_SCTitle;
    public GameObject m_OkButton;
    public GameOverScene m_Target;

	// Use this for initialization
	void Start ()
    {
        UIEventListener.Get(m_OkButton).onClick += OkButtonOnTap;
	}

    public void Show()
    {
        gameObject.SetActive(true);
        m_SingleCardUnlockContent.GetComponent<TweenScale>().PlayForward();

        string cardId = string.Empty;
        // Only the first matching key is used, so when several cards unlock, one is shown.
        foreach (string key in GameManager.Instance.m_RaceEndUnlockedItems)
        {
            if(key.Contains("IGA"))
            {
                cardId = key;
                break;
            }
        }

        int gift = 2;
        foreach(KeyValuePair<string,int> kvp in GameManager.Instance.m_RaceEndGifts)
        {
            if(kvp.Key == cardId)
            {
                gift = kvp.Value;
                break;
            }
        }

        CardInfo cardInfo = CardManager.CardIdList[cardId];
        m_SCCard.mainTexture = AssetManager.Instance.GetCardByName(cardInfo.CardImage);
        m_SCCount.text = string.Format(ScriptLocalization.Get("{0}"), gift);
        m_SCDescription.text = cardInfo.ShortDescription;
        m_SCTitle.text = cardInfo.Name;        
    }

    private void OkButtonOnTap(GameObject go)
    {
        Close();
    }

    public void Close()
    {
        m_SingleCardUnlockContent.GetComponent<TweenScale>().PlayReverse();
        gameObject.SetActive(false);
    }
	
}
