/*
 * Checks the Store rules both directly, through Store, PlayerProfile and the item managers, and
 * through the Store and rent popup scenes built in-process. The constructor gives every test the
 * same start, owning and using character IGR-001 with weapon IGW-001, and expired rents fall back
 * to these. SetCoins puts the balance at an exact amount, so each purchase lands on an edge: one
 * coin short, exactly enough, or with known change. Paid products succeed after
 * BillingStandIn.PayNextPurchase marks their product id, and the unmarked coin pack and doubler
 * both end in Failure.
 */
using System;
using Billing;
using June;
using UnityEngine;
using Xunit;

// J18 store purchases, J19 rent / free trial, J20 in-app coin pack, through June.Store and the game's scripts.
public class StoreTests : GameRun
{
	public StoreTests()
	{
		// Owning and selecting IGR-001 and IGW-001 gives the rent tests something to return to
		// when a rent expires.
		PlayerProfile.AddCharacterToInventory(CharacterManager.GetCharacterById("IGR-001"));
		PlayerProfile.SetCharacterId("IGR-001");
		PlayerProfile.CurrentCharacterWeapon = WeaponManager.GetWeaponById("IGW-001");
	}

	static void SetCoins(int coins)
	{
		// Applies the difference rather than the target. For example, a balance of 30 and a target
		// of 10 gives UpdateCoinsOnly(-20).
		PlayerProfile.UpdateCoinsOnly(coins - PlayerProfile.Coins);
	}

	// The Store scene as its scene file holds it, with the AssetManager that the start keeps: the
	// item prefabs with their scripts, the select buttons' colliders, the weapon trial's price label,
	// the characters tab open.
	internal static StoreScene Scene()
	{
		// The AssetManager is built before the Store, as the game's start builds it.
		Scenes.AssetManager();
		// The callback finishes the prefabs and panels the Store's scripts reach for.
		return RaceScene.Add<StoreScene>("Store", s =>
		{
			s.m_CharacterSkeletonPrefab.AddComponent<SkeletonAnimation>();
			SceneHost.Attach<CharacterItemScript>(s.m_CharacterItemPrefab).gameObject.AddComponent<CenterOnObject>();
			SceneHost.Attach<WeaponItemScript>(s.m_WeaponItemPrefab).gameObject.AddComponent<CenterOnObject>();
			SceneHost.Attach<SpecialItemScript>(s.m_SpecialItemPrefab);
			s.m_CharacterSelectButton.AddComponent<BoxCollider>();
			s.m_WeaponSelectButton.AddComponent<BoxCollider>();
			// The weapon trial's coin price panel gets a UILabel child named Price.
			new GameObject("Price").AddComponent<UILabel>().transform.parent = s.m_WeaponFreeTrialButtonCoinPricePanel.transform;
			RaceScreens.Tween<TweenScale>(s.m_WeaponRentInfoPanel);
			// With the weapons and specials tabs off, the characters tab is the open one.
			s.m_WeaponsTab.SetActive(false);
			s.m_SpecialsTab.SetActive(false);
		});
	}

	// A first Store visit: go() leads to "Store" through "Loading". Returns the last two scenes
	// loaded ("Loading > Store") and, once the Store is open, its open section, the item it shows
	// and that item's name in the details.
	internal static string[] Visit(Action go)
	{
		StoreScene store = null;
		string from = null, to = null;
		// Called on every scene load. It shifts the previous name into from, so after two loads
		// path reads "Loading > Store", and it builds each scene when it loads.
		SceneHost.RegisterSceneBuilder(scene =>
		{
			from = to;
			to = scene;
			if (scene == "Loading")
				RaceScene.Add<Loading>("Loading");
			else if (scene == "Store")
				store = Scene();
		});
		go();
		// Gives up after 60 frames; a Store that never opened makes the result hold only the path.
		bool opened = SceneHost.RunUntil(() => null != store, 60);
		string path = from + " > " + to;
		// One more frame so the Store fills its details before they are read.
		SceneHost.Step(1);
		if (!opened)
			return new[] { path };
		if (store.m_WeaponsTab.activeSelf)
			return new[] { path, "weapon", store.SelectedWeapon.Id, store.m_WeaponName.text };
		// With the weapons tab closed, the open section is characters or else specials, and the
		// character fields are read in both cases.
		return new[] { path, store.m_CharactersTab.activeSelf ? "character" : "specials", store.SelectedCharacter.Id, store.m_CharacterName.text };
	}

	[Fact]
	public void J18_BuyingACharacterTakesItsCoinsOnlyWhenThereAreEnough()
	{
		Character dash = CharacterManager.GetCharacterById("IGR-002");
		// One coin short of the price.
		SetCoins(dash.CurrencyValue - 1);

		Assert.False(Store.PurchaseCharacter(dash));
		Assert.False(dash.IsPurchased);
		Assert.Equal(dash.CurrencyValue - 1, PlayerProfile.Coins);

		// With 20 more than the price, the purchase leaves exactly 20 coins.
		SetCoins(dash.CurrencyValue + 20);
		Assert.True(Store.PurchaseCharacter(dash));
		Assert.True(dash.IsPurchased);
		Assert.Equal(20, PlayerProfile.Coins);
		// An owned character cannot be bought again, and the coins stay at 20.
		Assert.False(Store.PurchaseCharacter(dash));
		Assert.Equal(20, PlayerProfile.Coins);
	}

	[Fact]
	public void J18_InAppCharacterAndWeaponNeedAPaidProduct()
	{
		SetCoins(10000);
		Character bheem = CharacterManager.GetCharacterById(CharacterManager.BheemCharacterID);
		Weapon bow = WeaponManager.GetWeaponById("IGW-004");

		// In-app items are refused for coins, even with 10000 in hand.
		Assert.False(Store.PurchaseCharacter(bheem));
		Assert.False(Store.PurchaseWeapon(bow));
		Assert.False(bheem.IsPurchased);
		Assert.False(bow.IsPurchased);

		BillingStandIn.PayNextPurchase(bheem.StoreItem.ProductId);
		PurchaseStatus status = PurchaseStatus.Failure;
		June.Payments.PurchaseManager.Instance.PurchaseProduct(bheem.StoreItem.ProductId, (s, receipt) => status = s);
		// The status is read right after the call, so the purchase callback has already run by the
		// time PurchaseProduct returns.
		Assert.Equal(PurchaseStatus.Success, status);
		Assert.True(Store.PurchaseCharacter(bheem));
		Assert.True(bheem.IsPurchased);
		// After the paid product, the character unlocks without taking any coins.
		Assert.Equal(10000, PlayerProfile.Coins);
	}

	[Fact]
	public void J18_CoinWeaponNeedsEnoughCoinsAndSpinnerOnlyWeaponIsNotSold()
	{
		Weapon sling = WeaponManager.GetWeaponById("IGW-002");
		SetCoins(sling.CurrencyValue - 1);
		// One coin short is refused, and the exact price succeeds.
		Assert.False(Store.PurchaseWeapon(sling));
		Assert.False(sling.IsPurchased);

		SetCoins(sling.CurrencyValue);
		Assert.True(Store.PurchaseWeapon(sling));
		Assert.True(sling.IsPurchased);

		SetCoins(100000);
		// IGW-005 is refused even with 100000 coins.
		Assert.False(Store.PurchaseWeapon(WeaponManager.GetWeaponById("IGW-005")));
	}

	[Fact]
	public void J19_RentLastsItsRacesThenExpiresAndGivesTheOldCharacterBack()
	{
		StoreItem item = Store.GetStoreItemById("IGR-002");
		// Renting switches the current character to the rented one at once.
		Assert.True(Store.Rent(item));
		Assert.True(Store.IsCharacterRented);
		Assert.Equal("IGR-002", PlayerProfile.CurrentCharacterId);
		Assert.True(CharacterManager.GetCharacterById("IGR-002").IsRented);

		// Each race end uses up one race of the rent. For example, with a RentPropertyValue of 3
		// the count left goes 2, 1, 0.
		for (int race = 1; race <= item.RentPropertyValue; race++)
		{
			Assert.False(Store.IsCharacterRentExpired);
			Assert.True(Store.CheckAndUpdateCharacterRentStatus());
			PlayerProfile.CalculateRaceEndRewards(2, null);
			Assert.Equal(item.RentPropertyValue - race, Store.RentedCharacterValue);
		}

		// At 0 races left the rent has expired: the check turns it off, IGR-001 comes back and
		// IGR-002 stays unowned.
		Assert.True(Store.IsCharacterRentExpired);
		Assert.False(Store.CheckAndUpdateCharacterRentStatus());
		Assert.False(Store.IsCharacterRented);
		Assert.Equal("IGR-001", PlayerProfile.CurrentCharacterId);
		Assert.False(PlayerProfile.IsPurchased("IGR-002"));
	}

	[Fact]
	public void J19_WeaponTrialEndsWhenExpiredAndOwnedItemsCannotBeRented()
	{
		// Both requests are refused and change nothing.
		Assert.False(Store.Rent(Store.GetStoreItemById("IGR-001")));
		Assert.False(Store.Rent(Store.GetStoreItemById("IGR-004")));

		// A weapon trial equips IGW-003 at once.
		Assert.True(Store.Rent(Store.GetStoreItemById("IGW-003")));
		Assert.Equal("IGW-003", PlayerProfile.CurrentCharacterWeapon.Id);
		Assert.Equal("IGW-003", Store.RentedWeapon.Id);

		// Forces the weapon rent to end without playing its races.
		Store.ExpireRent("weapon");
		Assert.True(Store.IsWeaponRentExpired);
		Assert.False(Store.CheckAndUpdateWeaponRentStatus());
		Assert.False(Store.IsWeaponRented);
		Assert.Equal("IGW-001", PlayerProfile.CurrentCharacterWeapon.Id);
		// After expiry, IGW-002 is the weapon offered for rent next.
		Assert.Equal("IGW-002", Store.GetItemToShowForRent("weapon").Id);

		// With no video ready the expired trial's popup offers the coin price only to a player who
		// has the coins, and offers it again once they are there.
		RentPopupScript popup = RaceScene.Add<RentPopupScript>("WeaponRentPopup", RaceScreens.RentPopup);
		popup.m_StoreItem = Store.GetStoreItemById("IGW-003");
		SceneHost.Step();
		// RentCost is converted to a whole number of coins to set the balance around.
		int price = Convert.ToInt32(popup.m_StoreItem.RentCost);
		SetCoins(price - 1);
		popup.Show(true);
		// One coin short, the popup hides its try button.
		Assert.False(popup.m_TryButton.activeSelf);
		// Counted so the second Show can be checked for not adding icons again.
		int icons = popup.m_WeaponSPIconsPool.Count;
		SetCoins(price);
		popup.Show(true);
		Assert.True(popup.m_TryButton.activeSelf && popup.m_CoinPricePanel.activeSelf);
		Assert.Equal(icons, popup.m_WeaponSPIconsPool.Count);
		// The try takes exactly the price, leaving 0 coins, and rents IGW-003.
		RaceScreens.Tap(popup.m_TryButton);
		Assert.Equal(0, PlayerProfile.Coins);
		Assert.Equal("IGW-003", Store.RentedWeapon.Id);
	}

	// J19: in the Store an owned character or weapon offers no trial, so no tap takes its coins; an
	// unowned rentable weapon still offers it, also after a look at the specials, and is rented for
	// its coins.
	[Fact]
	public void J19_StoreOffersNoTrialOfAnOwnedItem()
	{
		PlayerProfile.AddCharacterToInventory(CharacterManager.GetCharacterById("IGR-002"));
		PlayerProfile.AddWeaponToInventory(WeaponManager.GetWeaponById("IGW-002"));
		// 170 coins lets the rent of the third weapon be measured as a difference.
		SetCoins(170);
		// These attributes make the Store open on the characters section at IGR-002.
		SceneManager.SceneAttributes["sceneSection"] = "character";
		SceneManager.SceneAttributes["itemName"] = "IGR-002";
		StoreScene store = Scene();
		SceneHost.Step(20);
		Assert.Equal("Dash", store.m_CharacterName.text);
		Assert.False(store.m_CharacterFreeTrialButton.activeSelf);

		RaceScreens.Tap(store.m_WeaponsTabButton);
		// The grid's second item is Sling, which is owned, so no trial is offered and no coins are
		// taken.
		RaceScreens.Tap(store.m_WeaponItemsGrid.transform.GetChild(1).gameObject);
		Assert.Equal("Sling", store.m_WeaponName.text);
		Assert.False(store.m_WeaponFreeTrialButton.activeSelf);
		Assert.Equal(170, PlayerProfile.Coins);

		// The third weapon is the unowned IGW-003. Visiting specials and coming back must still
		// leave its trial offered.
		RaceScreens.Tap(store.m_WeaponItemsGrid.transform.GetChild(2).gameObject);
		RaceScreens.Tap(store.m_SpecialsTabButton);
		SceneHost.Step(5);
		RaceScreens.Tap(store.m_WeaponsTabButton);
		Assert.True(store.m_WeaponFreeTrialButton.activeSelf);
		RaceScreens.Tap(store.m_WeaponFreeTrialButton);
		// The trial cost 60 coins: 170 went down to 110.
		Assert.Equal(110, PlayerProfile.Coins);
		Assert.Equal("IGW-003", Store.RentedWeapon.Id);
	}

	[Fact]
	public void J20_CoinPackOnTheUnpaidBillingFailsAndUnlocksNothing()
	{
		SetCoins(5);
		CoinsPurchasePopupScript script = SceneHost.Attach<CoinsPurchasePopupScript>("CoinsPurchasePopup");
		SceneHost.Step();
		bool refreshed = false;
		// Kept in a variable so the same delegate can be unsubscribed.
		Action<string, System.Collections.Generic.IDictionary<string, object>> onRefresh = (topic, data) => refreshed = true;
		MessageBroker.Subscribe("//app/coins_hud_refresh", onRefresh);

		UIEventListener.Get(script.m_BuyButton).onClick(script.m_BuyButton);
		// Unsubscribing right after the click means only a refresh raised during the click itself
		// is counted.
		MessageBroker.UnSubscribe("//app/coins_hud_refresh", onRefresh);

		Assert.False(refreshed);
		Assert.Equal(5, PlayerProfile.Coins);
		Assert.Equal("There was some error while purchasing the pack!", Etcetera.CurrentAlert.Message);
		// A failed pack purchase shows the error alert and hides the popup, with the coins still
		// at 5.
		Assert.False(script.gameObject.activeSelf);

		PurchaseStatus status = PurchaseStatus.Success;
		// The coin doubler is not marked as paid either, so it fails and stays off.
		Store.Purchase(Store.GetCoinDoublerItem(), (s, error) => status = s);
		Assert.Equal(PurchaseStatus.Failure, status);
		Assert.False(PlayerProfile.IsCoinsDoublerEnabled);
	}

	[Fact]
	public void J20_PaidCoinPackAddsItsCoins()
	{
		SetCoins(5);
		StoreItem pack = Store.ConsumableInAppItems[0];
		// Marking the first consumable pack as paid lets the purchase succeed and add its Quantity
		// to the 5 coins.
		BillingStandIn.PayNextPurchase(pack.ProductId);
		PurchaseStatus status = PurchaseStatus.Failure;
		Store.Purchase(pack, (s, receipt) => status = s);

		Assert.Equal(PurchaseStatus.Success, status);
		Assert.Equal(5 + pack.Quantity, PlayerProfile.Coins);
	}
}
