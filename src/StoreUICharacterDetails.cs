/*
 * Holds the widget references for one character entry in the store, such as name, quote, price and
 * select buttons, and warning and tip labels. Start hooks the price button's tap to
 * BuyButtonOnTap.
 */
using UnityEngine;

public class StoreUICharacterDetails : MonoBehaviour
{
	public GameObject m_Target;

	public Character m_Character;

	public GameObject m_CharacterSprite;

	public UILabel m_CharacterName;

	public UILabel m_Quote;

	public GameObject m_PriceButton;

	public GameObject m_SelectButton;

	public UISprite m_SelectButtonBG;

	public UILabel m_SelectButtonText;

	public UILabel m_SelectButtonPrice;

	public UISprite m_SelectButtonIcon;

	public GameObject m_SelectButtonFB;

	public UILabel m_WarningText;

	public GameObject m_CharacterTipPanel;

	public UILabel m_CharacterTip;

	public UILabel m_CharacterCon;

	private void Start()
	{
		UIEventListener uIEventListener = UIEventListener.Get(this.m_PriceButton);
		// The handler is added alongside any existing click listeners instead of replacing them.
		uIEventListener.onClick = (UIEventListener.VoidDelegate)System.Delegate.Combine(uIEventListener.onClick, new UIEventListener.VoidDelegate(this.BuyButtonOnTap));
	}

	private void BuyButtonOnTap(GameObject go)
	{
		if (this.m_Target != null)
		{
		}
	}
}
