/*
 * Checks that the game's bundled data catalogues load through their managers and agree with each
 * other, with the process statics reset by GameRun. It also checks that a synced ad config that
 * cannot be parsed leaves the bundled config in effect.
 */
using System;
using System.Collections.Generic;
using June;
using June.Ads;
using June.BraleLia.Missions;
using Xunit;

// Every catalogue in src/Resources loads through the game's own manager.
public class DataTests : GameRun
{
	[Fact]
	public void EveryCatalogueLoadsThroughItsManager()
	{
		Assert.NotNull(CharacterManager.GetCharacterById("IGR-001").CharacterAttributes);
		Assert.NotNull(CharacterManager.GetCharacterById(CharacterManager.BheemCharacterID).StoreItem);
		Assert.All(CharacterManager.AllCharacters, c => Assert.NotNull(c.StoreItem));
		Assert.All(WeaponManager.Instance.Items, w => Assert.NotNull(w.StoreItem));
		Assert.Equal("IGW-001", WeaponManager.Instance.Items[0].Id);
		// Each tier from 1 to 5 must yield a non-empty random weapon id.
		for (int tier = 1; tier <= 5; tier++)
			Assert.NotEqual(string.Empty, WeaponManager.GetRandomWeaponIDFromTier(tier));

		Assert.Equal("ChottaBheem_Tutorial", LevelManager.TutorialLevel.MapName);
		Assert.Equal((int)LevelNumber.TutorialLevel, LevelManager.TutorialLevel.LevelNumber);
		// Each of twelve calls in a row must return a level.
		for (int i = 0; i < 12; i++)
			Assert.NotNull(LevelManager.GetNextLevelToPlay());
		// A weather number in the level data that the WeatherType enum does not define fails here.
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
		// The power distribution resource must hold at least four entries.
		Assert.True(Util.DeSerializeFromResource<List<PowerStruct>>("PowerDistributionAll").Count >= 4);
		// The resources AI_Level_1 to AI_Level_5 must each list at least one power decision.
		for (int level = 1; level <= 5; level++)
			Assert.NotEmpty(Util.DeSerializeFromResource<AiVariables>("AI_Level_" + level).m_PowerDecisionList);

		Assert.Equal(Store.CoinDoubler, Store.GetCoinDoublerItem().Id);
		Assert.NotNull(Store.GetRemoveAdsItem());
		Assert.Equal(3, Store.ConsumableInAppItems.Count);
		Assert.Equal("coin", GameElementManager.GetGameElementById("IAC-001").Type);
	}

	// A synced file that doesn't parse leaves the configs on the bundled resource.
	[Fact]
	public void UnreadableSyncedConfigFallsBackToTheBundledOne()
	{
		// The jsons folder under GAME_DATA_PATH has to exist before the file can be written into
		// it.
		System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Folder, "jsons"));
		// The JSON opens an array and never closes it, so it cannot be parsed.
		System.IO.File.WriteAllText(System.IO.Path.Combine(Folder, "jsons", "adconfigsettings"), "{\"adconfigsettings\": [");
		// The active video configs then come from the bundled resource, which here yields one
		// provider.
		Assert.Equal(new[] { "iron" }, AdManager.GetActiveConfigsByType(AdManagerType.Video).ConvertAll(c => c.ProviderName));
	}
}
