/*
 * A yes/no trade popup. Show activates it, fills the header, body and amount, and stores a
 * callback. Close answers false and buy answers true, and each then calls ClosePopup, which clears
 * the callback and hides the popup, so each Show gets at most one answer.
 */
using UnityEngine;
using System;

public class CoinsTradePopupScript : MonoBehaviour
{
    public GameObject m_CloseButton;

    public GameObject m_BuyButton;

    public UILabel m_HeaderMessage;

    public UILabel m_TradeMessage;

    public UILabel m_CurrencyAmount;

    public Action<bool> m_Callback;

    public GameObject m_Content;

    PopupBounceAnimationTween m_AppearTween;

    // Use this for initialization
    private void Start()
    {
        // Start runs the first time Show activates the object, so the buttons are hooked before
        // any tap.
        UIEventListener.Get(m_CloseButton).onClick += CloseButtonOnTap;

        UIEventListener.Get(m_BuyButton).onClick += BuyButtonOnTap;

    }

    private void CloseButtonOnTap(GameObject go)
    {
        if (m_Callback != null)
        {
            m_Callback.Invoke(false);
        }

        ClosePopup();
    }

    private void BuyButtonOnTap(GameObject go)
    {
        if (m_Callback != null)
        {
            m_Callback.Invoke(true);
        }

        ClosePopup();
    }

    public void ClosePopup()
    {
        // Calling ClosePopup directly hides the popup without an answer; clearing drops the stale
        // callback.
        m_Callback = null;

        gameObject.SetActive(false);
    }

    public void Show(string headerText, string bodyText, double amount, Action<bool> callback)
    {
        gameObject.SetActive(true);

        m_HeaderMessage.text = headerText;

        m_TradeMessage.text = bodyText;

        // Formats the double plainly: 250 gives "250" and 2.5 gives "2.5".
        m_CurrencyAmount.text = string.Format("{0}", amount);

        m_Callback = callback;
    }
}
