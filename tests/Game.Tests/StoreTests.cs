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
		PlayerProfile.AddCharacterToInventory(CharacterManager.GetCharacterById("IGR-001"));
		PlayerProfile.SetCharacterId("IGR-001");
		PlayerProfile.CurrentCharacterWeapon = WeaponManager.GetWeaponById("IGW-001");
	}

	static void SetCoins(int coins)
	{
		PlayerProfile.UpdateCoinsOnly(coins - PlayerProfile.Coins);
	}

	[Fact]
	public void J18_BuyingACharacterTakesItsCoinsOnlyWhenThereAreEnough()
	{
		Character dash = CharacterManager.GetCharacterById("IGR-002");
		SetCoins(dash.CurrencyValue - 1);

		Assert.False(Store.PurchaseCharacter(dash));
		Assert.False(dash.IsPurchased);
		Assert.Equal(dash.CurrencyValue - 1, PlayerProfile.Coins);

		SetCoins(dash.CurrencyValue + 20);
		Assert.True(Store.PurchaseCharacter(dash));
		Assert.True(dash.IsPurchased);
		Assert.Equal(20, PlayerProfile.Coins);
		Assert.False(Store.PurchaseCharacter(dash));
		Assert.Equal(20, PlayerProfile.Coins);
	}

	[Fact]
	public void J18_InAppCharacterAndWeaponNeedAPaidProduct()
	{
		SetCoins(10000);
		Character bheem = CharacterManager.GetCharacterById(CharacterManager.BheemCharacterID);
		Weapon bow = WeaponManager.GetWeaponById("IGW-004");

		Assert.False(Store.PurchaseCharacter(bheem));
		Assert.False(Store.PurchaseWeapon(bow));
		Assert.False(bheem.IsPurchased);
		Assert.False(bow.IsPurchased);

		BillingStandIn.PayNextPurchase(bheem.StoreItem.ProductId);
		PurchaseStatus status = PurchaseStatus.Failure;
		June.Payments.PurchaseManager.Instance.PurchaseProduct(bheem.StoreItem.ProductId, (s, receipt) => status = s);
		Assert.Equal(PurchaseStatus.Success, status);
		Assert.True(Store.PurchaseCharacter(bheem));
		Assert.True(bheem.IsPurchased);
		Assert.Equal(10000, PlayerProfile.Coins);
	}

	[Fact]
	public void J18_CoinWeaponNeedsEnoughCoinsAndSpinnerOnlyWeaponIsNotSold()
	{
		Weapon sling = WeaponManager.GetWeaponById("IGW-002");
		SetCoins(sling.CurrencyValue - 1);
		Assert.False(Store.PurchaseWeapon(sling));
		Assert.False(sling.IsPurchased);

		SetCoins(sling.CurrencyValue);
		Assert.True(Store.PurchaseWeapon(sling));
		Assert.True(sling.IsPurchased);

		SetCoins(100000);
		Assert.False(Store.PurchaseWeapon(WeaponManager.GetWeaponById("IGW-005")));
	}

	[Fact]
	public void J19_RentLastsItsRacesThenExpiresAndGivesTheOldCharacterBack()
	{
		StoreItem item = Store.GetStoreItemById("IGR-002");
		Assert.True(Store.Rent(item));
		Assert.True(Store.IsCharacterRented);
		Assert.Equal("IGR-002", PlayerProfile.CurrentCharacterId);
		Assert.True(CharacterManager.GetCharacterById("IGR-002").IsRented);

		for (int race = 1; race <= item.RentPropertyValue; race++)
		{
			Assert.False(Store.IsCharacterRentExpired);
			Assert.True(Store.CheckAndUpdateCharacterRentStatus());
			PlayerProfile.CalculateRaceEndRewards(2, null);
			Assert.Equal(item.RentPropertyValue - race, Store.RentedCharacterValue);
		}

		Assert.True(Store.IsCharacterRentExpired);
		Assert.False(Store.CheckAndUpdateCharacterRentStatus());
		Assert.False(Store.IsCharacterRented);
		Assert.Equal("IGR-001", PlayerProfile.CurrentCharacterId);
		Assert.False(PlayerProfile.IsPurchased("IGR-002"));
	}

	[Fact]
	public void J19_WeaponTrialEndsWhenExpiredAndOwnedItemsCannotBeRented()
	{
		Assert.False(Store.Rent(Store.GetStoreItemById("IGR-001")));
		Assert.False(Store.Rent(Store.GetStoreItemById("IGR-004")));

		Assert.True(Store.Rent(Store.GetStoreItemById("IGW-003")));
		Assert.Equal("IGW-003", PlayerProfile.CurrentCharacterWeapon.Id);
		Assert.Equal("IGW-003", Store.RentedWeapon.Id);

		Store.ExpireRent("weapon");
		Assert.True(Store.IsWeaponRentExpired);
		Assert.False(Store.CheckAndUpdateWeaponRentStatus());
		Assert.False(Store.IsWeaponRented);
		Assert.Equal("IGW-001", PlayerProfile.CurrentCharacterWeapon.Id);
		Assert.Equal("IGW-002", Store.GetItemToShowForRent("weapon").Id);
	}

	[Fact]
	public void J20_CoinPackOnTheUnpaidBillingFailsAndUnlocksNothing()
	{
		SetCoins(5);
		CoinsPurchasePopupScript script = SceneHost.Attach<CoinsPurchasePopupScript>("CoinsPurchasePopup");
		SceneHost.Step();
		bool refreshed = false;
		Action<string, System.Collections.Generic.IDictionary<string, object>> onRefresh = (topic, data) => refreshed = true;
		MessageBroker.Subscribe("//app/coins_hud_refresh", onRefresh);

		UIEventListener.Get(script.m_BuyButton).onClick(script.m_BuyButton);
		MessageBroker.UnSubscribe("//app/coins_hud_refresh", onRefresh);

		Assert.False(refreshed);
		Assert.Equal(5, PlayerProfile.Coins);
		Assert.Equal("There was some error while purchasing the pack!", Etcetera.CurrentAlert.Message);
		Assert.False(script.gameObject.activeSelf);

		PurchaseStatus status = PurchaseStatus.Success;
		Store.Purchase(Store.GetCoinDoublerItem(), (s, error) => status = s);
		Assert.Equal(PurchaseStatus.Failure, status);
		Assert.False(PlayerProfile.IsCoinsDoublerEnabled);
	}

	[Fact]
	public void J20_PaidCoinPackAddsItsCoins()
	{
		SetCoins(5);
		StoreItem pack = Store.ConsumableInAppItems[0];
		BillingStandIn.PayNextPurchase(pack.ProductId);
		PurchaseStatus status = PurchaseStatus.Failure;
		Store.Purchase(pack, (s, receipt) => status = s);

		Assert.Equal(PurchaseStatus.Success, status);
		Assert.Equal(5 + pack.Quantity, PlayerProfile.Coins);
	}
}
