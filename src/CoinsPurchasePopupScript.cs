/*
 * Offers the store's first consumable in-app item. On success it publishes a coin HUD refresh. It
 * alerts the player for success, cancel or error, then shows the store characters again when in
 * the "Store" scene and hides itself. Cancel does only those last two steps.
 */
using UnityEngine;
using June;

public class CoinsPurchasePopupScript : MonoBehaviour
{
    public GameObject m_BuyButton;

    public GameObject m_CancelButton;

    public UILabel m_Message;

    public StoreItem m_CoinItem;

    public GameObject m_Target;

    private void Start()
    {
        // Needs at least one consumable item, or indexing fails.
        m_CoinItem = Store.ConsumableInAppItems[0];

        // With "#.00", 4.99 shows as "4.99", while 0.99 shows as ".99" because the # placeholder
        // drops the leading zero.
        m_Message.text = string.Format("Buy {0} coins for {1} {2}", m_CoinItem.Quantity, m_CoinItem.CurrencySymbol, m_CoinItem.CurrentPrice.ToString("#.00"));

        AddEventListeners();
    }

    private void AddEventListeners()
    {
        UIEventListener.Get(m_BuyButton).onClick += BuyButtonOnTap;
        UIEventListener.Get(m_CancelButton).onClick += CancelButtonOnTap;
    }

    private void BuyButtonOnTap(GameObject go)
    {
        Store.Purchase(m_CoinItem, (purchaseStatus, error) => {
            if (purchaseStatus == PurchaseStatus.Success)
            {
                MessageBroker.Publish("//app/coins_hud_refresh");

                Etcetera.ShowAlert("Purchase", "Coins purchase successfull!", "Awesome");
            }
            else if (purchaseStatus == PurchaseStatus.Cancelled)
            {
                Etcetera.ShowAlert("Purchase", "The purchase was canceled!", "Ok");
            }
            else
            {
                Etcetera.ShowAlert("Purchase", "There was some error while purchasing the pack!", "Ok");
            }

            // In the "Store" scene, m_Target must carry a StoreScene component.
            if (SceneManager.CurrentScene == "Store")
            {
                m_Target.GetComponent<StoreScene>().ToggleCharactersVisibility(true);
            }

            gameObject.SetActive(false);
        });
    }

    private void CancelButtonOnTap(GameObject go)
    {
        if (SceneManager.CurrentScene == "Store")
        {
            m_Target.GetComponent<StoreScene>().ToggleCharactersVisibility(true);
        }

        gameObject.SetActive(false);
    }
}
