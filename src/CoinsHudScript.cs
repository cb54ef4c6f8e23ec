/*
 * Shows the player's coin balance on a HUD label and sends the add-coins button to the store.
 * Start wires the button, refreshes the label if m_AutoRefresh is set, and subscribes to two
 * broker messages that refresh it again. OnDestroy removes the same subscriptions.
 * AddCurrencyWithAnimation counts the label up to the new balance with a scale pulse.
 */
using UnityEngine;
using System.Collections;

public class CoinsHudScript : MonoBehaviour
{
    public GameObject m_Target;
    public UILabel m_Coins;
    public GameObject m_AddCurrencyButton;
    public GameObject m_Content;
    public GameObject m_CoinsPurchasePopup;
    public bool m_AutoRefresh = true;
    public UISprite m_CoinIcon;

    void Start()
    {
        UIEventListener.Get(m_AddCurrencyButton).onClick += AddCurrencyButtonOnTap;

        if (m_AutoRefresh)
        {
            Refresh();
        }

        // Each of these subscriptions needs the matching UnSubscribe in OnDestroy with the same
        // callback.
        June.MessageBroker.Subscribe("//app/coins_hud_refresh", RefreshMessageCallback);
        June.MessageBroker.Subscribe("//app/player_registered", RefreshMessageCallback);
    }
    private void RefreshMessageCallback(string message, System.Collections.Generic.IDictionary<string, object> dictionary)
    {
        Refresh();
    }
    private void OnDestroy()
    {
        June.MessageBroker.UnSubscribe("//app/coins_hud_refresh", RefreshMessageCallback);
        June.MessageBroker.UnSubscribe("//app/player_registered", RefreshMessageCallback);
    }
    public void Refresh()
    {
        m_Coins.text = PlayerProfile.Coins.ToString();

        // This only switches the icon to the doubler sprite; no code in this class sets it back.
        if (PlayerProfile.IsCoinsDoublerEnabled)
        {
            m_CoinIcon.spriteName = "Coin_2X";
        }
    }

    public void Clear()
    {
        m_Coins.text = string.Empty;
    }
    public void AddCurrencyButtonOnTap(GameObject go)
    {
        SceneManager.VIA_SCENE = "Hud";
        // Inside the store, the StoreScene on m_Target switches to its specials tab; anywhere
        // else, the store is opened on its Coins section.
        if (SceneManager.CurrentScene == "Store")
        {
            StoreScene _storeScene = m_Target.GetComponent<StoreScene>();
            _storeScene.SpecialsTabButtonOnTap(null);
        }
        else
        {
            // The key is removed first so Add never meets an existing entry.
            SceneManager.SceneAttributes.Remove("sceneSection");
            SceneManager.SceneAttributes.Add("sceneSection", "Coins");
            SceneManager.PopSceneTo("Store", false);
        }

        June.MessageBroker.Publish("//store/coin_hud_tap");
    }

    public void HideCoinsPurchasePopup()
    {
        m_CoinsPurchasePopup.SetActive(false);
    }

    public void AnimateOut()
    {
        m_Content.GetComponent<TweenPosition>().PlayReverse();
    }

    public void AnimateIn()
    {
        m_Content.GetComponent<TweenPosition>().PlayForward();
    }

    /// <summary>
    /// Expects PlayerProfile.Coins to already include amount, so the label counts from the old
    /// balance to the new one; zero or negative amounts do nothing.
    /// </summary>
    public void AddCurrencyWithAnimation(int amount)
    {
        if (amount > 0)
        {
            StartCoroutine(UpdateTextValue(m_Coins.transform.parent.gameObject, m_Coins, PlayerProfile.Coins - amount, PlayerProfile.Coins));
        }
    }

    /// <summary>
    /// Spreads the change over 0.5 seconds at 30 steps a second, which gives 15 steps of 1/30
    /// second each. Example: 100 to 130 gives an increment of 2 and shows 100, 102 and so on up to
    /// 130. The exact target is written after the loop because float steps can stop short of it.
    /// </summary>
    IEnumerator UpdateTextValue(GameObject parent, UILabel label, int from, int to)
    {
        float seconds = 0.5f;
        float fps = 30.0f;
        float increement = (to - from) / (fps * seconds);
        float delay = seconds / (fps * seconds);

        m_Coins.GetComponent<TweenScale>().PlayForward();

        for (float i = from;
            i <= to;
            i += increement)
        {
            yield return new WaitForSeconds(delay);
            int toPrint = System.Convert.ToInt32(i);
            label.text = toPrint.ToString();
        }

        label.text = to.ToString();
        m_Coins.GetComponent<TweenScale>().PlayReverse();
    }
}
