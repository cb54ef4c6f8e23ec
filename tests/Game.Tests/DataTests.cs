using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using June;
using June.Ads;
using June.BraleLia.Missions;
using Xunit;

// Every catalogue in src/Resources loads through the game's own manager; J12 daily rewards.
public class DataTests : IDisposable
{
	readonly string m_Folder;

	public DataTests()
	{
		m_Folder = Path.Combine(Path.GetTempPath(), "data-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", m_Folder);
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
		try { Directory.Delete(m_Folder, true); } catch (IOException) { }
	}

	[Fact]
	public void EveryCatalogueLoadsThroughItsManager()
	{
		Assert.NotNull(CharacterManager.GetCharacterById("IGR-001").CharacterAttributes);
		Assert.NotNull(CharacterManager.GetCharacterById(CharacterManager.BheemCharacterID).StoreItem);
		Assert.All(CharacterManager.AllCharacters, c => Assert.NotNull(c.StoreItem));
		Assert.All(WeaponManager.Instance.Items, w => Assert.NotNull(w.StoreItem));
		Assert.Equal("IGW-001", WeaponManager.Instance.Items[0].Id);
		for (int tier = 1; tier <= 5; tier++)
			Assert.NotEqual(string.Empty, WeaponManager.GetRandomWeaponIDFromTier(tier));

		Assert.Equal("ChottaBheem_Tutorial", LevelManager.TutorialLevel.MapName);
		Assert.Equal((int)LevelNumber.TutorialLevel, LevelManager.TutorialLevel.LevelNumber);
		for (int i = 0; i < 12; i++)
			Assert.NotNull(LevelManager.GetNextLevelToPlay());
		Assert.All(LevelManager.AllLevels, l => Assert.True(Enum.IsDefined(typeof(WeatherType), l.WeatherType)));

		Assert.NotNull(MissionManager.ActiveMission);
		Assert.NotNull(SpinRewardsManager.CalculateReward("game"));
		Assert.Equal(6, CardManager.PowerCards.Count);
		Assert.NotNull(TauntPackManager.GetTauntFor("Runner", TauntPackManager.TauntEventNames.RaceStart));
		Assert.NotNull(PlayerProfile.DefaultPowerHitTaunt);
		Assert.NotNull(AdManager.CurrentConfig);
		Assert.NotEmpty(AdManager.GetActiveConfigsByType(AdManagerType.Video));
		Assert.Equal(4, OpponentsManager.OpponentsInstance.OpponentsList.Count);
		Assert.NotEmpty(LoadingTips.Tips);
		Assert.NotEmpty(LoadingTips.SubTips);
		Assert.True(Util.DeSerializeFromResource<List<PowerStruct>>("PowerDistributionAll").Count >= 4);
		for (int level = 1; level <= 5; level++)
			Assert.NotEmpty(Util.DeSerializeFromResource<AiVariables>("AI_Level_" + level).m_PowerDecisionList);

		Assert.Equal(Store.CoinDoubler, Store.GetCoinDoublerItem().Id);
		Assert.NotNull(Store.GetRemoveAdsItem());
		Assert.Equal(3, Store.ConsumableInAppItems.Count);
		Assert.Equal("coin", GameElementManager.GetGameElementById("IAC-001").Type);
	}

	[Fact]
	public void J12_DailyRewardOffersDayOneAndAClaimAdvancesToDayTwo()
	{
		Assert.Equal(DailyRewardManager.MAX_DAYS, DailyRewardManager.Instance.Items.Count);
		Assert.Equal(1, DailyRewardManager.CurrentReward.Day);
		int coins = PlayerProfile.Coins;

		Assert.True(DailyRewardManager.ClaimReward());
		Assert.Equal(coins + GameElementManager.GetGameElementById("IAC-001").Value, PlayerProfile.Coins);
		Assert.Null(DailyRewardManager.CurrentReward);
		Assert.False(DailyRewardManager.ClaimReward());

		// The next day: the window start moves back one day.
		LocalStorage.Instance.SetInt("dr_start", (int)Util.ToUnixTimestamp(DateTime.Now.AddDays(-2).Date));
		Assert.Equal(2, DailyRewardManager.CurrentReward.Day);
	}
}
