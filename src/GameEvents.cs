/*
 * Builds analytics event payloads for the game: Events holds the event names (some are
 * string.Format patterns), Parameters holds the short payload keys with longer display names, and
 * EventParameters links each event name or pattern to the keys its payload should carry. Every
 * LogEvent overload ends in the dictionary form. That form looks up the event's key list, fills
 * each key the caller left out by reading live game state through GetParameterValue, and passes
 * the finished dictionary to ProviderLogEvent. ViaScreen and the three session race counters are
 * shared static state: ResetParams and SessionStarted clear them, GetParameterValue reads
 * ViaScreen, and SessionEnded reports the counters under AppGoesToBG.
 */
using System.Text;
using LorvaLin.P31GameManager.Shared;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Every member is static, so ViaScreen and the three race counters exist once for the whole
/// process, and every caller reads and writes the same copies.
/// </summary>
public class GameEvents
{

    public static readonly string LOCALYTICS_ID = string.Empty; 
    public static readonly string FLURRY_ID = string.Empty; 
    /// <summary>
    /// Screen name reported for Parameters.VIA when a caller does not pass a VIA value itself.
    /// Inside this class only ResetParams writes it, setting it back to empty. While it is null or
    /// empty, the payload gets NA, because GetParameterValue turns any empty result into that
    /// marker.
    /// </summary>
    public static string ViaScreen = string.Empty;

    /// <summary>
    /// Keys are event names, or for formatted events the unformatted pattern with {0}; values are
    /// the payload keys LogEvent fills in when the caller omits them. Event keys must be distinct,
    /// since a repeated key makes the initializer's Add throw while the static fields are set up.
    /// An empty array, as for the WelcomeScreen events, means the lookup succeeds but adds nothing.
    /// An event with no entry is logged with the caller's keys only. The order inside an array only
    /// sets the order in which missing values are computed and added.
    /// </summary>
    public static Dictionary<string, string[]> EventParameters = new Dictionary<string, string[]>() 
    {
        { Events.FriendInviteSent,new string[] {Parameters.Friends,Parameters.RacesPlayed,Parameters.LevelNumber,Parameters.DaysSinceInstalled,Parameters.TotalDollarPurchasesMade,Parameters.TotalDollarsSpent}},
        { Events.FriendRequstAccepted,new string[] {Parameters.Friends,Parameters.RacesPlayed,Parameters.LevelNumber,Parameters.DaysSinceInstalled,Parameters.TotalDollarPurchasesMade,Parameters.TotalDollarsSpent}},
        { Events.FriendRequstDeclined,new string[] {Parameters.Friends,Parameters.RacesPlayed,Parameters.LevelNumber,Parameters.DaysSinceInstalled,Parameters.TotalDollarPurchasesMade,Parameters.TotalDollarsSpent}},
		{ Events.AppFirstStart, new string[] { Parameters.DeviceId }},
		{ Events.AppGoesToBG, new string[]{Parameters.RacesPlayedInSession, Parameters.RacesPlayed, Parameters.BoosterCards, Parameters.Username, Parameters.LevelNumber}},
		{ Events.FacebookConnectedSuccessful, new string[]{Parameters.VIA, Parameters.RacesPlayed, Parameters.League, Parameters.TotalDollarPurchasesMade, Parameters.Username, Parameters.TotalDollarsSpent, Parameters.DaysSinceInstalled, Parameters.LevelNumber, Parameters.Friends}},
		{ Events.FacebookPandaPopupShown, new string[]{Parameters.CostumesOwned,Parameters.JadeCount,Parameters.CoinsCount,Parameters.JadeSpent,Parameters.JadeCount,Parameters.DaysSinceInstalled,Parameters.RacesPlayed,Parameters.LevelNumber,Parameters.Friends}},
		{ Events.FacebookPandaPopupConnectTap, new string[]{Parameters.CostumesOwned,Parameters.JadeCount,Parameters.CoinsCount,Parameters.JadeSpent,Parameters.JadeCount,Parameters.DaysSinceInstalled,Parameters.RacesPlayed,Parameters.LevelNumber,Parameters.Friends}},
        { Events.FirstPurchase, new string[]{"Type",Parameters.DaysSinceInstalled,Parameters.LevelNumber,Parameters.RacesPlayed,Parameters.Username,Parameters.CoinsCount,Parameters.CoinsSpent,Parameters.JadeCount,Parameters.JadeSpent,Parameters.League} },
		{ Events.FirstMonetaryPurchase, new string[]{"Type",Parameters.DaysSinceInstalled,Parameters.LevelNumber,Parameters.RacesPlayed,Parameters.League,Parameters.PurchaseMadeFor_Custom,Parameters.Username,Parameters.CoinsCount,Parameters.CoinsSpent,Parameters.JadeCount,Parameters.JadeSpent}},
		{ Events.HourlyBonusCollect, new string[]{Parameters.RacesPlayed,Parameters.LevelNumber,Parameters.CoinsCount,Parameters.CoinsSpent,Parameters.JadeCount,Parameters.Username,Parameters.DaysSinceInstalled, Parameters.Times}},
		{ Events.HomeMyCards, new string[]{Parameters.RacesPlayed, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount,Parameters.JadeSpent, Parameters.BoosterCards, Parameters.LevelNumber, Parameters.CardCount}},
        { Events.HomeRace, new string[]{Parameters.RacesPlayed,Parameters.LevelNumber}},
		{ Events.HomeStore, new string[]{Parameters.DaysSinceInstalled, Parameters.TotalDollarPurchasesMade, Parameters.Username, Parameters.TotalDollarsSpent, Parameters.JadeCount, Parameters.CoinsCount, Parameters.JadeSpent, Parameters.CoinsSpent, Parameters.BoosterCards, Parameters.LevelNumber}},
		{ Events.HomeTutorial, new string[]{Parameters.LevelNumber, Parameters.DaysSinceInstalled, Parameters.RacesPlayed, Parameters.Username}},
		{ Events.HomeHUDStore, new string[]{Parameters.DaysSinceInstalled, Parameters.TotalDollarPurchasesMade, Parameters.Username, Parameters.TotalDollarsSpent, Parameters.JadeCount, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.BoosterCards, Parameters.LevelNumber}},
		{ Events.HomeSenseiTap, new string[]{Parameters.RacesPlayed, Parameters.DaysSinceInstalled, Parameters.LevelNumber, Parameters.JadeCount, Parameters.JadeSpent, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.LeagueJade, Parameters.LeagueCoins, Parameters.TotalMissionCompleted, Parameters.TotalAchievementsCompleted}},
		{ Events.AchievementsShown, new string[]{Parameters.RacesPlayed, Parameters.DaysSinceInstalled, Parameters.LevelNumber, Parameters.JadeCount, Parameters.JadeSpent, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.LeagueJade, Parameters.LeagueCoins, Parameters.TotalMissionCompleted, Parameters.TotalAchievementsCompleted}},
		{ Events.DailyMissionShown, new string[]{Parameters.RacesPlayed, Parameters.DaysSinceInstalled, Parameters.LevelNumber, Parameters.JadeCount, Parameters.JadeSpent, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.LeagueJade, Parameters.LeagueCoins, Parameters.TotalMissionCompleted, Parameters.TotalAchievementsCompleted}},
		{ Events.DailyMissionsCompleted, new string[]{Parameters.RacesPlayed, Parameters.DaysSinceInstalled, Parameters.LevelNumber, Parameters.JadeCount, Parameters.JadeSpent, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.LeagueJade, Parameters.LeagueCoins, Parameters.TotalMissionCompleted, Parameters.TotalAchievementsCompleted}},
		{ Events.DailyMissionsClaimed, new string[]{Parameters.RacesPlayed, Parameters.DaysSinceInstalled, Parameters.LevelNumber, Parameters.JadeCount, Parameters.JadeSpent, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.LeagueJade, Parameters.LeagueCoins, Parameters.TotalMissionCompleted, Parameters.TotalAchievementsCompleted}},

        { Events.InRacePause, new string[]{Parameters.CurrentPositionInRace_Custom,Parameters.StartPositionInRace_Custom,Parameters.CurrentEquippedPower,Parameters.CardsEquippedForRace_Custom,Parameters.BoosterCards,Parameters.LevelNumber}},
		{ Events.InRacePauseHome, new string[]{Parameters.CurrentPositionInRace_Custom, Parameters.StartPositionInRace_Custom, Parameters.CurrentEquippedPower, Parameters.CardsEquippedForRace_Custom, Parameters.BoosterCards, Parameters.LevelNumber}},
        { Events.LevelUpReward, new string[]{Parameters.LevelNumber, Parameters.RacesPlayed, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.LeagueCoins, Parameters.LeagueJade}},
		{ Events.InRacePauseResume, new string[]{Parameters.CurrentPositionInRace_Custom, Parameters.StartPositionInRace_Custom, Parameters.CurrentEquippedPower, Parameters.CardsEquippedForRace_Custom, Parameters.BoosterCards, Parameters.LevelNumber}},
		{ Events.JoinLeaguePopUp, new string[]{Parameters.LevelNumber, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent}},
		{ Events.JoinLeagueSuccess, new string[]{Parameters.LevelNumber, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.League}},
		{ Events.LeagueAllTime, new string[]{Parameters.DaysSinceInstalled, Parameters.RacesPlayed, Parameters.League, Parameters.RankInLeague, Parameters.BoosterCards, Parameters.CardCount, Parameters.LevelNumber, Parameters.TotalDollarPurchasesMade, Parameters.Username, Parameters.TotalDollarsSpent, Parameters.MedalCount}},
		{ Events.LeagueFriends, new string[]{Parameters.DaysSinceInstalled, Parameters.RacesPlayed, Parameters.League, Parameters.RankInLeague, Parameters.BoosterCards, Parameters.CardCount, Parameters.LevelNumber, Parameters.TotalDollarPurchasesMade, Parameters.Username, Parameters.TotalDollarsSpent, Parameters.MedalCount}},
		{ Events.LeagueLost, new string[]{Parameters.League, Parameters.RankInLeague, Parameters.LevelNumber, Parameters.CardCount, Parameters.TotalDollarPurchasesMade, Parameters.Username, Parameters.TotalDollarsSpent, Parameters.DaysSinceInstalled, Parameters.MedalCount}},
		{ Events.LeagueWon, new string[]{Parameters.League,Parameters.RankInLeague,Parameters.LevelNumber,Parameters.CardCount,Parameters.TotalDollarPurchasesMade,Parameters.Username,Parameters.TotalDollarsSpent,Parameters.DaysSinceInstalled, Parameters.MedalCount}},
		{ Events.LeagueRetained, new string[]{Parameters.League, Parameters.RankInLeague, Parameters.LevelNumber, Parameters.CardCount, Parameters.DaysSinceInstalled, Parameters.DaysSinceInstalled, Parameters.MedalCount, Parameters.Username, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent}},
		{ Events.PodiumHome, new string[]{Parameters.PositionInRace_Custom, Parameters.CardCount, Parameters.CoinsCount, Parameters.LevelNumber}},
		{ Events.PodiumRaceAgain, new string[]{Parameters.PositionInRace_Custom, Parameters.CardCount, Parameters.CoinsCount, Parameters.LevelNumber}},
        { Events.PodiumShop, new string[]{Parameters.PositionInRace_Custom, Parameters.CardCount, Parameters.CoinsCount, Parameters.LevelNumber,Parameters.JadeCount,Parameters.CoinsSpent,Parameters.JadeSpent}},
		{ Events.RaceTypeAvatarStore, new string[]{ Parameters.CoinsCount, Parameters.LevelNumber, Parameters.CardCount, Parameters.BoosterCards, Parameters.JadeCount, Parameters.RacesPlayed, Parameters.Username, Parameters.TotalDollarsSpent, Parameters.TotalDollarPurchasesMade}},
		{ Events.PodiumAvatarStore, new string[]{ Parameters.CoinsCount, Parameters.LevelNumber, Parameters.CardCount, Parameters.BoosterCards, Parameters.JadeCount, Parameters.RacesPlayed, Parameters.Username, Parameters.TotalDollarsSpent, Parameters. TotalDollarPurchasesMade}},
		{ Events.RaceTypeHUDStore, new string[]{Parameters.CoinsCount, Parameters.RacesPlayed, Parameters.BoosterCards, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.JadeCount, Parameters.DaysSinceInstalled, Parameters.CardCount, Parameters.League}},
		{ Events.RaceInit, new string[]{Parameters.MapName, Parameters.WeatherType, Parameters.CoinsCount, Parameters.CardsEquippedForRace_Custom, Parameters.CardCount, Parameters.StartPositionInRace_Custom, Parameters.JadeCount, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.Username, Parameters.LeagueCoins, Parameters.LeagueJade, Parameters.HighestLeagueAchieved,"Type"}},
		{ Events.RaceInitWithFriends, new string[]{Parameters.CoinsCount, Parameters.CardsEquippedForRace_Custom, Parameters.CardCount, Parameters.StartPositionInRace_Custom, Parameters.JadeCount, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.Username, Parameters.GameServerPing, Parameters.LeagueCoins, Parameters.LeagueJade, Parameters.HighestLeagueAchieved,"Type"}},
		{ Events.RaceInitPractice, new string[]{Parameters.CoinsCount, Parameters.CardsEquippedForRace_Custom, Parameters.CardCount, Parameters.StartPositionInRace_Custom, Parameters.JadeCount, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.Username, Parameters.LeagueCoins, Parameters.LeagueJade, Parameters.HighestLeagueAchieved,"Type"}},
		{ Events.RaceInitQuick, new string[]{Parameters.CoinsCount, Parameters.CardsEquippedForRace_Custom, Parameters.CardCount, Parameters.StartPositionInRace_Custom, Parameters.JadeCount, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.Username, Parameters.GameServerPing, Parameters.LeagueCoins, Parameters.LeagueJade, Parameters.HighestLeagueAchieved,"Type"}},
		{ Events.RaceLobby, new string[]{Parameters.CoinsCount, Parameters.LevelNumber, Parameters.RacesPlayed, Parameters.CardCount, Parameters.BoosterCards,"Type",Parameters.VIA}},
		{ Events.RaceLobby3PackTap, new string[]{Parameters.CoinsCount, Parameters.RacesPlayed, Parameters.BoosterCards, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.JadeCount, Parameters.CardCount, Parameters.League}},
		{ Events.RaceLobby3PackSuccess, new string[]{Parameters.CoinsCount, Parameters.RacesPlayed, Parameters.BoosterCards, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.JadeCount, Parameters.DaysSinceInstalled, Parameters.CardCount, Parameters.League, Parameters.Username, Parameters.TotalDollarsSpent, Parameters.TotalDollarPurchasesMade}},
		{ Events.RaceLobbyExit, new string[]{Parameters.CoinsCount, Parameters.LevelNumber, Parameters.RacesPlayed, Parameters.CardCount, Parameters.BoosterCards,"Type",Parameters.ExitFrom_Custom}},
		{ Events.RaceLobbyGo, new string[]{"Type",Parameters.LevelNumber}},
		{ Events.RaceLobbyHUDStore, new string[]{Parameters.CoinsCount, Parameters.RacesPlayed, Parameters.BoosterCards, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.JadeCount, Parameters.DaysSinceInstalled, Parameters.CardCount, Parameters.League,Parameters.Username, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent}},
        { Events.MapSelectionFriends, new string[]{Parameters.MapName, Parameters.WeatherType, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.RacesPlayed, Parameters.LeagueCoins, Parameters.LeagueJade, Parameters.LevelNumber}},
        { Events.MapSelectionPractice, new string[]{Parameters.MapName, Parameters.WeatherType, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.RacesPlayed, Parameters.LeagueCoins, Parameters.LeagueJade, Parameters.LevelNumber}},
		{ Events.WeatherSelectionFriends, new string[]{Parameters.WeatherType, Parameters.CoinsCount,Parameters.CoinsSpent,Parameters.JadeCount,Parameters.JadeSpent,Parameters.RacesPlayed, Parameters.LeagueCoins, Parameters.LeagueJade, Parameters.LevelNumber}},
		{ Events.WeatherSelectionPractise, new string[]{Parameters.WeatherType, Parameters.CoinsCount,Parameters.CoinsSpent,Parameters.JadeCount,Parameters.JadeSpent,Parameters.RacesPlayed, Parameters.LeagueCoins, Parameters.LeagueJade, Parameters.LevelNumber}},
		{ Events.SettingsRemoveAds, new string[]{Parameters.DaysSinceInstalled, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.LevelNumber, Parameters.Username, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent}},
		{ Events.SettingsRestorePurchases, new string[]{Parameters.DaysSinceInstalled, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent}},
		{ Events.SettingsRemoveAdsSuccess, new string[]{Parameters.DaysSinceInstalled, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.LevelNumber, Parameters.Username, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent}},
		{ Events.SettingsRestorePurchasesSuccess, new string[]{Parameters.DaysSinceInstalled, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent}},
        { Events.StoreShown, new string[]{Parameters.VIA}},
		{ Events.StoreAvatar, new string[]{Parameters.DaysSinceInstalled, Parameters.LevelNumber, Parameters.DaysSinceInstalled, Parameters.League, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.VIA, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent}},
		{ Events.StoreAvatarCharTap, new string[]{"Type",Parameters.LevelNumber, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.League, Parameters.DaysSinceInstalled, Parameters.CardCount, Parameters.VIA, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent}},
		{ Events.StoreAvatarColorSuccess, new string[]{"Type",Parameters.LevelNumber, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.League, Parameters.DaysSinceInstalled, Parameters.CardCount, Parameters.AvatarColor_Custom, Parameters.VIA, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent}},
		{ Events.StoreAvatarColorTap, new string[]{"Type",Parameters.LevelNumber, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.League, Parameters.DaysSinceInstalled, Parameters.CardCount, Parameters.AvatarColor_Custom, Parameters.VIA, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent}},
		{ Events.StoreAvatarEquipped, new string[]{"Type",Parameters.LevelNumber, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.League, Parameters.DaysSinceInstalled, Parameters.CardCount, Parameters.VIA, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent}},
		{ Events.StoreAvatarSuccess, new string[]{"Type",Parameters.LevelNumber, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.League, Parameters.DaysSinceInstalled, Parameters.CardCount, Parameters.VIA, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent}},
		{ Events.StoreCards, new string[]{Parameters.DaysSinceInstalled, Parameters.LevelNumber, Parameters.League, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.VIA, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent}},
		{ Events.StoreCardsPackSuccessFormat, new string[]{Parameters.DaysSinceInstalled, Parameters.LevelNumber, Parameters.League, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.VIA, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent}},
		{ Events.StoreCoins, new string[]{Parameters.DaysSinceInstalled, Parameters.LevelNumber, Parameters.League, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.VIA, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent}},
		{ Events.StoreCoinsSuccessFormat, new string[]{Parameters.LevelNumber, Parameters.DaysSinceInstalled, Parameters.League, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.VIA, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent}},
		{ Events.StoreJade, new string[]{Parameters.DaysSinceInstalled, Parameters.LevelNumber, Parameters.League, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.VIA, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent}},
		{ Events.StoreJadeSuccessFormat, new string[]{Parameters.DaysSinceInstalled, Parameters.LevelNumber, Parameters.League, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.VIA, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent}},
		{ Events.StoreSpecialOfferTap, new string[]{Parameters.DaysSinceInstalled, Parameters.LevelNumber, Parameters.League, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.VIA}},
		{ Events.StoreSpecificOfferTap, new string[]{Parameters.DaysSinceInstalled, Parameters.LevelNumber, Parameters.League, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.OfferId_Custom, Parameters.Cost_Custom, Parameters.VIA}},
		{ Events.StoreSpecificOfferPurchased, new string[]{Parameters.DaysSinceInstalled,Parameters.LevelNumber,Parameters.League,Parameters.CoinsCount,Parameters.CoinsSpent,Parameters.JadeCount,Parameters.JadeSpent,Parameters.TotalDollarPurchasesMade,Parameters.TotalDollarsSpent, Parameters.OfferId_Custom, Parameters.Cost_Custom, Parameters.VIA}},
		{ Events.StoreSpecificOfferCanceled, new string[]{Parameters.DaysSinceInstalled, Parameters.LevelNumber, Parameters.League, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.OfferId_Custom, Parameters.Cost_Custom, Parameters.VIA}},
		{ Events.StoreTaunts, new string[]{Parameters.DaysSinceInstalled,Parameters.LevelNumber,Parameters.League,Parameters.CoinsCount,Parameters.CoinsSpent,Parameters.JadeCount,Parameters.JadeSpent,Parameters.VIA, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent }},
		{ Events.StoreTauntsSuccess, new string[]{ Parameters.TauntId_Custom, Parameters.DaysSinceInstalled, Parameters.LevelNumber, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.LevelNumber, Parameters.JadeCount, Parameters.JadeSpent, Parameters.Cost_Custom, Parameters.VIA, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent}},
		{ Events.StoreTauntsTap, new string[]{ Parameters.TauntId_Custom, Parameters.DaysSinceInstalled, Parameters.LevelNumber, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.LevelNumber, Parameters.JadeCount, Parameters.JadeSpent, Parameters.Cost_Custom, Parameters.VIA}},
		{ Events.StorePurchaseFailed, new string[]{"Type",Parameters.CoinsCount,Parameters.JadeCount,Parameters.DaysSinceInstalled,Parameters.CoinsSpent,Parameters.JadeSpent,Parameters.VIA, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent}},
		{ Events.PurchasesMadeSuccess, new string[]{"Type", Parameters.GameElementID ,Parameters.VIA, Parameters.DaysSinceInstalled,Parameters.LevelNumber, Parameters.CoinsCount, Parameters.JadeCount,Parameters.CoinsSpent,Parameters.JadeSpent, Parameters.HighestLeagueAchieved,Parameters.LeagueCoins, Parameters.LeagueJade, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent}},
		{ Events.PlayerLevelFormat, new string[]{Parameters.DaysSinceInstalled, Parameters.RacesPlayed}},
		{ Events.PlayerLevelledUp, new string[]{Parameters.DaysSinceInstalled, Parameters.RacesPlayed, Parameters.CoinsCount, Parameters.JadeCount, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.CardCount, Parameters.LevelNumber}},
		{ Events.TutorialControlsPopUp, new string[]{Parameters.DaysSinceInstalled, Parameters.Username, Parameters.LevelNumber, Parameters.VIA, Parameters.Times}},
		{ Events.TutorialControlsPopUpClose, new string[]{Parameters.DaysSinceInstalled, Parameters.Username, Parameters.LevelNumber, Parameters.VIA, Parameters.Times}},
		{ Events.TutorialControlsPopUpNext, new string[]{ Parameters.DaysSinceInstalled, Parameters.Username, Parameters.LevelNumber, Parameters.VIA, Parameters.Times}},
		{ Events.TutorialPowersPopUp, new string[]{Parameters.DaysSinceInstalled, Parameters.Username, Parameters.LevelNumber, Parameters.VIA, Parameters.Times}},
		{ Events.TutorialPowersPopUpClose, new string[]{Parameters.DaysSinceInstalled, Parameters.Username, Parameters.LevelNumber, Parameters.VIA, Parameters.Times}},
		{ Events.TutorialPowersPopUpNext, new string[]{Parameters.DaysSinceInstalled, Parameters.Username, Parameters.LevelNumber, Parameters.VIA, Parameters.Times}},
		{ Events.TutorialInit, new string[]{Parameters.DaysSinceInstalled, Parameters.Username, Parameters.LevelNumber, Parameters.VIA, Parameters.Times}},
		{ Events.TutorialPaused, new string[]{Parameters.DaysSinceInstalled, Parameters.Username, Parameters.LevelNumber, Parameters.VIA, Parameters.Times}},
		{ Events.TutorialPauseRetry, new string[]{Parameters.DaysSinceInstalled, Parameters.Username, Parameters.LevelNumber, Parameters.VIA, Parameters.Times}},
		{ Events.TutorialPauseQuit, new string[]{Parameters.DaysSinceInstalled, Parameters.Username, Parameters.LevelNumber, Parameters.VIA, Parameters.Times}},
		{ Events.TutorialPauseResume, new string[]{Parameters.DaysSinceInstalled, Parameters.Username, Parameters.LevelNumber, Parameters.VIA, Parameters.Times}},
		{ Events.TutorialCompleted, new string[]{Parameters.DaysSinceInstalled, Parameters.Username, Parameters.LevelNumber, Parameters.VIA, Parameters.Times}},
		{ Events.RegisterScreenShown, new string[]{Parameters.DaysSinceInstalled, Parameters.Username, Parameters.LevelNumber, Parameters.VIA, Parameters.Times}},
		{ Events.RegisterDoneTap, new string[]{Parameters.DaysSinceInstalled, Parameters.Username, Parameters.LevelNumber, Parameters.VIA, Parameters.Times}},
		{ Events.RegisterNameConfirmPopupShown, new string[]{Parameters.DaysSinceInstalled, Parameters.Username, Parameters.LevelNumber, Parameters.VIA, Parameters.Times}},
		{ Events.RegisterNamePopupOK, new string[]{Parameters.DaysSinceInstalled, Parameters.Username, Parameters.LevelNumber, Parameters.VIA, Parameters.Times}},
		{ Events.RegisterNamePopupCancel, new string[]{Parameters.DaysSinceInstalled, Parameters.Username, Parameters.LevelNumber, Parameters.VIA, Parameters.Times}},
		{ Events.MultiplayerUnlockedPopUp, new string[]{Parameters.DaysSinceInstalled, Parameters.LevelNumber, Parameters.Username}},
        { Events.MultiplayerUnlockedRaceNow, new string[]{Parameters.DaysSinceInstalled, Parameters.LevelNumber, Parameters.Username}},
		{ Events.InsufficientCoinsPopupShown, new string[]{"Type",Parameters.VIA, Parameters.Cost_Custom, Parameters.LevelNumber}},
		{ Events.InsufficientCoinsPopupOkTapped, new string[]{"Type",Parameters.VIA, Parameters.Cost_Custom, Parameters.LevelNumber}},
		{ Events.InsufficientCoinsPopupCloseTapped, new string[]{"Type",Parameters.VIA, Parameters.Cost_Custom, Parameters.LevelNumber}},
		{ Events.InsufficientJadePopupShown, new string[]{"Type",Parameters.VIA, Parameters.Cost_Custom, Parameters.LevelNumber}},
		{ Events.InsufficientJadePopupOkTapped, new string[]{"Type",Parameters.VIA, Parameters.Cost_Custom, Parameters.LevelNumber}},
		{ Events.InsufficientJadePopupCancelTapped, new string[]{"Type",Parameters.VIA, Parameters.Cost_Custom, Parameters.LevelNumber}},

        { Events.NewStuffPopupShown, new string[]{}},
		{ Events.WelcomeScreenShown, new string[]{ }},
		{ Events.WelcomeScreenExistingUserTap, new string[]{}},
		{ Events.WelcomeScreenExistingUserBackTap, new string[]{}},
		{ Events.WelcomeScreenExistingUserLoginTap, new string[]{}},
		{ Events.WelcomeScreenExistingUserFacebookTap, new string[]{}},
		{ Events.WelcomeScreenExistingUserGameCenterTap, new string[]{}},
		{ Events.WelcomeScreenExistingUserLoginPopup, new string[]{}},
        { Events.WelcomeScreenNewUserTap, new string[]{}},
        { Events.FirstTimeScreenShown, new string[]{Parameters.DaysSinceInstalled}},
		{ Events.FirstTimeStartRaceTap, new string[]{Parameters.DaysSinceInstalled}},
		{ Events.FirstTimeStartTrainingTap, new string[]{Parameters.DaysSinceInstalled}},
		{ Events.FirstTimeStartTrainingLobbyBack, new string[]{Parameters.DaysSinceInstalled}},
		{ Events.TutorialRaceOnlineTap, new string[]{Parameters.DaysSinceInstalled, Parameters.PositionInRace_Custom, Parameters.TimeInRace_Custom}},
		{ Events.RegisterGetUnameTap, new string[]{Parameters.DaysSinceInstalled}},
		{ Events.RegisterRegisterTap, new string[]{Parameters.DaysSinceInstalled,"Type",Parameters.Username, Parameters.Tries_Custom, Parameters.Reason_Custom}},
		{ Events.HomeRateUsTap, new string[]{Parameters.DaysSinceInstalled, Parameters.TotalDollarPurchasesMade, Parameters.Username, Parameters.TotalDollarsSpent, Parameters.JadeCount, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.BoosterCards, Parameters.LevelNumber, Parameters.RacesPlayed}},
		{ Events.HomeAddFriendsTap, new string[]{Parameters.DaysSinceInstalled, Parameters.TotalDollarPurchasesMade, Parameters.Username, Parameters.TotalDollarsSpent, Parameters.JadeCount, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.BoosterCards, Parameters.LevelNumber, Parameters.RacesPlayed}},
		{ Events.RateUsFbTap, new string[]{Parameters.DaysSinceInstalled, Parameters.TotalDollarPurchasesMade, Parameters.Username, Parameters.TotalDollarsSpent, Parameters.JadeCount, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.BoosterCards, Parameters.LevelNumber, Parameters.RacesPlayed, Parameters.VIA}},
		{ Events.RateUsTwitterTap, new string[]{Parameters.DaysSinceInstalled, Parameters.TotalDollarPurchasesMade, Parameters.Username, Parameters.TotalDollarsSpent, Parameters.JadeCount, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.BoosterCards, Parameters.LevelNumber, Parameters.RacesPlayed, Parameters.VIA}},
		{ Events.RateUsSMSTap, new string[]{Parameters.DaysSinceInstalled, Parameters.TotalDollarPurchasesMade, Parameters.Username, Parameters.TotalDollarsSpent, Parameters.JadeCount, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.BoosterCards, Parameters.LevelNumber, Parameters.RacesPlayed, Parameters.VIA}},
		{ Events.RateUsEmailTap, new string[]{Parameters.DaysSinceInstalled, Parameters.TotalDollarPurchasesMade, Parameters.Username, Parameters.TotalDollarsSpent, Parameters.JadeCount, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.BoosterCards, Parameters.LevelNumber, Parameters.RacesPlayed, Parameters.VIA}},
		{ Events.RateUsLoveGameTap, new string[]{Parameters.DaysSinceInstalled, Parameters.TotalDollarPurchasesMade, Parameters.Username, Parameters.TotalDollarsSpent, Parameters.JadeCount, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.BoosterCards, Parameters.LevelNumber, Parameters.RacesPlayed, Parameters.VIA}},
		{ Events.RateUsCloseTap, new string[]{Parameters.DaysSinceInstalled, Parameters.TotalDollarPurchasesMade, Parameters.Username, Parameters.TotalDollarsSpent, Parameters.JadeCount, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.BoosterCards, Parameters.LevelNumber, Parameters.RacesPlayed, Parameters.VIA}},
		{ Events.HomeLeaguesTap, new string[]{Parameters.DaysSinceInstalled, Parameters.TotalDollarPurchasesMade, Parameters.Username, Parameters.TotalDollarsSpent, Parameters.JadeCount, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.BoosterCards, Parameters.LevelNumber, Parameters.RacesPlayed, Parameters.League}},
		{ Events.FriendRaceLobbyShown, new string[]{Parameters.DaysSinceInstalled, Parameters.JadeCount, Parameters.CoinsCount, Parameters.LevelNumber, Parameters.RoomId_Custom, Parameters.FriendsOnline, Parameters.FriendsOffline, Parameters.HasFriends}},
		{ Events.FriendRaceHostLeft, new string[]{Parameters.DaysSinceInstalled, Parameters.TotalDollarPurchasesMade, Parameters.Username, Parameters.TotalDollarsSpent, Parameters.JadeCount, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.BoosterCards, Parameters.LevelNumber, Parameters.RacesPlayed, Parameters.RoomId_Custom}},
		{ Events.FriendRaceLobbyBackTap, new string[]{Parameters.DaysSinceInstalled, Parameters.TotalDollarPurchasesMade, Parameters.Username, Parameters.TotalDollarsSpent, Parameters.JadeCount, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.BoosterCards, Parameters.LevelNumber, Parameters.RacesPlayed, Parameters.RoomId_Custom, Parameters.FriendInviteOnline_Custom, Parameters.FriendInviteOffline_Custom, Parameters.FriendJoinedOnline_Custom, Parameters.FriendJoinedOffline_Custom}},
		{ Events.FriendRaceLobbyRaceTap, new string[]{Parameters.DaysSinceInstalled, Parameters.TotalDollarPurchasesMade, Parameters.Username, Parameters.TotalDollarsSpent, Parameters.JadeCount, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.BoosterCards, Parameters.LevelNumber, Parameters.RacesPlayed, Parameters.RoomId_Custom, Parameters.FriendInviteOnline_Custom, Parameters.FriendInviteOffline_Custom, Parameters.FriendJoinedOnline_Custom, Parameters.FriendJoinedOffline_Custom}},
		{ Events.LobbyTauntGreet, new string[]{Parameters.LevelNumber, Parameters.CoinsCount, Parameters.JadeCount, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.VIA}},
		{ Events.LobbyTauntFarewell, new string[]{Parameters.LevelNumber, Parameters.CoinsCount, Parameters.JadeCount, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.VIA}},
		{ Events.LobbyTauntBrag, new string[]{Parameters.LevelNumber, Parameters.CoinsCount, Parameters.JadeCount, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.VIA}},
		{ Events.LobbyTauntInsult, new string[]{Parameters.LevelNumber, Parameters.CoinsCount, Parameters.JadeCount, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.VIA}},
		{ Events.PodiumTauntGreet, new string[]{Parameters.LevelNumber, Parameters.CoinsCount, Parameters.JadeCount, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.VIA}},
		{ Events.PodiumTauntFarewell, new string[]{Parameters.LevelNumber, Parameters.CoinsCount, Parameters.JadeCount, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.VIA}},
		{ Events.PodiumTauntBrag, new string[]{Parameters.LevelNumber, Parameters.CoinsCount, Parameters.JadeCount, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.VIA}},
		{ Events.PodiumTauntInsult, new string[]{Parameters.LevelNumber, Parameters.CoinsCount, Parameters.JadeCount, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.VIA}},
		{ Events.PodiumLeagueMore, new string[]{Parameters.DaysSinceInstalled, Parameters.LevelNumber, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.RacesPlayed, Parameters.PositionInRace_Custom}},
		{ Events.RaceTypePracticeTap, new string[]{Parameters.LevelNumber, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.RacesPlayed, Parameters.RacesWon, Parameters.Username}},
		{ Events.RaceTypeQuickTap, new string[]{Parameters.LevelNumber, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.RacesPlayed, Parameters.RacesWon, Parameters.Username}},
		{ Events.RaceTypeFriendsTap, new string[]{Parameters.LevelNumber, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.RacesPlayed, Parameters.RacesWon, Parameters.Username}},
		{ Events.RaceFinish, new string[]{Parameters.CoinsCount, Parameters.CardsEquippedForRace_Custom, Parameters.CardCount, Parameters.StartPositionInRace_Custom, Parameters.JadeCount, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.Username, "Type",Parameters.PositionInRace_Custom, Parameters.IsResultMismatch}},
		{ Events.RaceFinishFriends, new string[]{Parameters.CoinsCount, Parameters.CardsEquippedForRace_Custom, Parameters.CardCount, Parameters.StartPositionInRace_Custom, Parameters.JadeCount, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.Username, Parameters.GameServerPing, Parameters.IsResultMismatch, Parameters.PositionInRace_Custom, "Type"}},
		{ Events.RaceFinishPractice, new string[]{Parameters.CoinsCount, Parameters.CardsEquippedForRace_Custom, Parameters.CardCount, Parameters.StartPositionInRace_Custom, Parameters.JadeCount, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.Username, Parameters.PositionInRace_Custom, "Type"}},
		{ Events.RaceFinishQuick, new string[]{Parameters.CoinsCount, Parameters.CardsEquippedForRace_Custom, Parameters.CardCount, Parameters.StartPositionInRace_Custom, Parameters.JadeCount, Parameters.CoinsSpent, Parameters.JadeSpent, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.Username, Parameters.GameServerPing,Parameters.IsResultMismatch, Parameters.PositionInRace_Custom, "Type"}},
		{ Events.HomeDailyRewardTap, new string[]{Parameters.DaysSinceInstalled, Parameters.RacesPlayed, Parameters.LevelNumber, Parameters.StreakDays, Parameters.DailyReward}},
		{ Events.DailyRewardCollectTap, new string[]{Parameters.DaysSinceInstalled, Parameters.DailyReward, Parameters.LevelNumber,Parameters.StreakDays}},
		{ Events.DailyRewardsD20Tap, new string[]{Parameters.LevelNumber, Parameters.StreakDays}},
		{ Events.DailyRewardsD20Claimed, new string[]{Parameters.CostumesOwned,Parameters.LevelNumber}},
		{ Events.DailyRewardsD20Purchased, new string[]{Parameters.CostumesOwned, Parameters.LevelNumber, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent}},
        { Events.DailyRewardDoneTap, new string[]{Parameters.DaysSinceInstalled, Parameters.LevelNumber, Parameters.StreakDays, Parameters.RacesPlayed}},
        { Events.HomeWatchVideoTap, new string[]{Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.RacesPlayed, Parameters.LevelNumber, Parameters.LeagueCoins, Parameters.LeagueJade, Parameters.VideoAdsCount}},
        { Events.HomeWatchVideoShown, new string[] { Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.RacesPlayed, Parameters.LevelNumber, Parameters.LeagueCoins, Parameters.LeagueJade, Parameters.VideoAdsCount }},
		{ Events.HomeWatchVideoBtnShown, new string[]{Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.RacesPlayed, Parameters.LevelNumber, Parameters.LeagueCoins, Parameters.LeagueJade, Parameters.VideoAdsCount}},
        { Events.HomeTimeLimitedOfferButtonShown, new string[]{Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.LevelNumber, Parameters.LeagueCoins, Parameters.LeagueJade, Parameters.DaysSinceInstalled, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.OfferId_CustomFullName }},
        { Events.HomeTimeLimitedPopupShown, new string[]{Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.LevelNumber, Parameters.LeagueCoins, Parameters.LeagueJade, Parameters.DaysSinceInstalled, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.OfferId_CustomFullName }},
        { Events.HomeTimeLimitedPopupCancelButtonTap, new string[]{Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.LevelNumber, Parameters.LeagueCoins, Parameters.LeagueJade, Parameters.DaysSinceInstalled, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.OfferId_CustomFullName }},
        { Events.HomeTimeLimitedPopupBuyButtonTap, new string[]{Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.LevelNumber, Parameters.LeagueCoins, Parameters.LeagueJade, Parameters.DaysSinceInstalled, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.OfferId_CustomFullName }},
        { Events.HomeTimeLimitedPopupBuySuccess, new string[]{Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.LevelNumber, Parameters.LeagueCoins, Parameters.LeagueJade, Parameters.DaysSinceInstalled, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent, Parameters.OfferId_CustomFullName }},
        { Events.RateUsPopupShown, new string[]{Parameters.DaysSinceInstalled, Parameters.RacesPlayed, Parameters.LevelNumber}},
		{ Events.RateUsPopupRateBtnTap, new string[]{Parameters.DaysSinceInstalled, Parameters.RacesPlayed, Parameters.LevelNumber, Parameters.VIA}},
		{ Events.PodiumSpecialOffersTap, new string[]{Parameters.RacesPlayed, Parameters.LevelNumber, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.PositionInRace_Custom, Parameters.Size_Custom}},
        { Events.PodiumCardPack, new string[]{Parameters.RacesPlayed, Parameters.LevelNumber, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.PositionInRace_Custom}},
        { Events.PodiumCardPackBuySuccess, new string[]{Parameters.RacesPlayed, Parameters.LevelNumber, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.PositionInRace_Custom}},
        { Events.PodiumAddFriendTap, new string[]{Parameters.RacesPlayed, Parameters.LevelNumber, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.Size_Custom, Parameters.PositionInRace_Custom}},
        { Events.PodiumProfileEdit, new string[]{Parameters.RacesPlayed, Parameters.LevelNumber, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.PositionInRace_Custom}},
        { Events.PodiumSpecialOfferBtnShown, new string[]{ Parameters.RacesPlayed, Parameters.LevelNumber, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.PositionInRace_Custom, Parameters.Size_Custom}},
        { Events.PodiumVideoAdBtnShown, new string[]{Parameters.RacesPlayed, Parameters.LevelNumber, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.PositionInRace_Custom, Parameters.Size_Custom, Parameters.VideoAdsCount, Parameters.LeagueCoins, Parameters.LeagueJade}},
        { Events.PodiumVideoAdBtnTap, new string[]{Parameters.RacesPlayed, Parameters.LevelNumber, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.PositionInRace_Custom, Parameters.Size_Custom, Parameters.VideoAdsCount, Parameters.LeagueCoins, Parameters.LeagueJade}},
        { Events.PodiumVideoAdShown, new string[]{Parameters.RacesPlayed, Parameters.LevelNumber, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.JadeCount, Parameters.JadeSpent, Parameters.PositionInRace_Custom, Parameters.Size_Custom, Parameters.VideoAdsCount, Parameters.LeagueCoins, Parameters.LeagueJade}},
        { Events.FriendAddTutorialSeen, new string[]{Parameters.Friends, Parameters.RacesPlayed , Parameters.DaysSinceInstalled}},
        { Events.FriendAddTutorialButtonTap, new string[]{Parameters.Friends, Parameters.RacesPlayed , Parameters.DaysSinceInstalled}},
        { Events.CardsPurchaseSuccess, new string[]{Parameters.VIA, Parameters.LevelNumber, Parameters.RacesPlayed, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent}},
        { Events.AvatarPurchaseSuccess, new string[]{"Type",Parameters.VIA, Parameters.DaysSinceInstalled,Parameters.LevelNumber, Parameters.RacesPlayed, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent}},
        { Events.CardsDollarPurchaseSuccess, new string[]{Parameters.VIA, Parameters.LevelNumber, Parameters.RacesPlayed, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent}},
        { Events.TauntsPurchaseSuccess, new string[]{Parameters.VIA, Parameters.LevelNumber, Parameters.RacesPlayed, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent}},
        { Events.OffersPurchaseSucces, new string[]{Parameters.VIA, Parameters.LevelNumber, Parameters.RacesPlayed, Parameters.TotalDollarPurchasesMade, Parameters.TotalDollarsSpent}},
		{ Events.AchievementUnlockedLevel1, new string[]{ Parameters.AchievementCompleted, Parameters.RacesPlayed, Parameters.JadeCount, Parameters.JadeSpent, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.LevelNumber, Parameters.StreakDays, Parameters.LeagueJade, Parameters.LeagueCoins, Parameters.RewardType_Custom,Parameters.RewardValue_Custom } },
		{ Events.AchievementUnlockedLevel2, new string[]{ Parameters.AchievementCompleted, Parameters.RacesPlayed, Parameters.JadeCount, Parameters.JadeSpent, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.LevelNumber, Parameters.StreakDays, Parameters.LeagueJade, Parameters.LeagueCoins, Parameters.RewardType_Custom,Parameters.RewardValue_Custom } },
		{ Events.AchievementUnlockedLevel3, new string[]{ Parameters.AchievementCompleted, Parameters.RacesPlayed, Parameters.JadeCount, Parameters.JadeSpent, Parameters.CoinsCount, Parameters.CoinsSpent, Parameters.LevelNumber, Parameters.StreakDays, Parameters.LeagueJade, Parameters.LeagueCoins, Parameters.RewardType_Custom,Parameters.RewardValue_Custom } },
    };

    /// <summary>
    /// Each constant is both the reported event name and the lookup key into EventParameters, so
    /// changing a value changes both at once. A value containing {0} is a composite-format pattern,
    /// meant for the LogEvent overloads that take format arguments.
    /// </summary>
    public class Events
    {
		/// <summary>
		/// Its list holds only DeviceId, which GetParameterValue reads from Util.DeviceId; a null
		/// or empty device id is reported as NA.
		/// </summary>
		public const string AppFirstStart = "App-FirstStart";
		/// <summary>
		/// SessionEnded logs this name with the per-session race summary already in the payload, so
		/// GetParameterValue only computes the other keys in its list: RacesPlayed, BoosterCards,
		/// Username and LevelNumber.
		/// </summary>
		public const string AppGoesToBG = "App-GoesToBG";
		public const string FacebookConnectedSuccessful = "Facebook-Connected-Successfully";
		public const string FacebookPandaPopupShown = "FacebookPandaPopupShown";
		public const string FacebookPandaPopupConnectTap = "FacebookPandaPopupConnectTap";
        /// <summary>
        /// Both purchase events list the literal "Type" first. GetParameterValue has no case for
        /// it, so the caller must pass a Type value or the payload carries 0.
        /// </summary>
        public const string FirstPurchase = "FirstPurchase";
		public const string FirstMonetaryPurchase = "FirstMonetaryPurchase";
		public const string HourlyBonusCollect = "HourlyBonus-Collect";
		public const string HomeMyCards = "Home-MyCards";
		public const string HomeRace = "Home-Race";
		public const string HomeStore = "Home-Store";
		public const string HomeTutorial = "Home-Tutorial";
        public const string HomeHUDStore = "Home-HUDStore";
        public const string HomeRateUsTap = "Home-RateUsTap";
        public const string HomeAddFriendsTap = "Home-AddFriendsTap";
        public const string HomeLeaguesTap = "Home-LeaguesTap";
        public const string HomeDailyRewardTap = "Home-DailyRewardTap";
        public const string HomeWatchVideoTap = "Home-WatchVideoTap";
        public const string HomeWatchVideoShown = "Home-WatchVideoShown";
        public const string HomeWatchVideoBtnShown = "Home-WatchVideoBtnShown";
        public const string HomeTimeLimitedOfferButtonShown = "HomeTimeLimitedOfferButtonShown";
        public const string HomeTimeLimitedPopupShown = "HomeTimeLimitedPopupShown";
        public const string HomeTimeLimitedPopupCancelButtonTap = "HomeTimeLimitedPopupCancelButtonTap";
        public const string HomeTimeLimitedPopupBuyButtonTap = "HomeTimeLimitedPopupBuyButtonTap";
        public const string HomeTimeLimitedPopupBuySuccess = "HomeTimeLimitedPopupBuySuccess";
        public const string HomeSenseiTap = "Home-SenseiTap";
        public const string AchievementsShown = "AchievementsShown";
        /// <summary>
        /// The name reported and looked up is DailyMissionsShown, the value of this constant; the
        /// field name differs from it.
        /// </summary>
        public const string DailyMissionShown = "DailyMissionsShown";
        public const string DailyMissionsCompleted = "DailyMissionsCompleted";
        public const string DailyMissionsClaimed = "DailyMissionsClaimed";
		public const string InRacePause = "InRacePause";
		public const string InRacePauseHome = "InRacePauseHome";
		public const string InRacePauseResume = "InRacePauseResume";
		public const string JoinLeaguePopUp = "JoinLeague-PopUp";
		public const string JoinLeagueSuccess = "JoinLeague-Success";
		public const string LeagueAllTime = "League-AllTime";
		public const string LeagueFriends = "League-Friends";
		public const string LeagueLost = "LeagueLost";
		public const string LeagueWon = "LeagueWon";
		public const string LeagueRetained = "LeagueRetained";
		public const string PodiumHome = "Podium-Home";
		public const string PodiumRaceAgain = "Podium-RaceAgain";
		public const string PodiumShop = "Podium-Shop";
        public const string PodiumCardPack = "Podium-CardPack";
        /// <summary>
        /// Unlike PodiumCardPack and PodiumCardPackBuySuccess, this name has no EventParameters
        /// entry, so its payload holds only what the caller passes.
        /// </summary>
        public const string PodiumCardPackBuy = "Podium-CardPack-Buy";
        public const string PodiumCardPackBuySuccess = "Podium-CardPack-Buy-Success";
        public const string PodiumProfileEdit = "Podium-ProfileEdit";
        /// <summary>
        /// Neither this name nor the two after it has an EventParameters entry, so their payloads
        /// are exactly what the caller supplies.
        /// </summary>
        public const string PodiumProfileEditConnect = "Podium-ProfileEditConnect";
        public const string PodiumProfileEditConnectSuccess = "Podium-ProfileEditConnect-Success";
        public const string PodiumRateUs = "Podium-RateUs";
        public const string PodiumAvatarStore = "Podium-AvatarStore";
        /// <summary>
        /// Composite-format pattern. Passed with "5" to a format overload of LogEvent, it is
        /// reported as Level5Rewarded, while its key list is found under this unformatted pattern.
        /// Passed straight to the dictionary overload, the reported name keeps the literal {0}.
        /// </summary>
        public const string LevelUpReward = "Level{0}Rewarded";
        public const string PodiumSpecialOffersTap = "Podium-SpecialOffersTap";
        public const string PodiumAddFriendTap = "Podium-AddFriendTap";
        public const string PodiumSpecialOfferBtnShown = "Podium-SpecialOfferBtnShown";
        public const string PodiumVideoAdBtnShown = "Podium-VideoAdBtnShown";
        public const string PodiumVideoAdBtnTap = "Podium-VideoAdBtnTap";
        public const string PodiumVideoAdShown = "Podium-VideoAdShown";
        public const string FriendAddTutorialSeen = "FriendAddTutorialSeen";
        public const string FriendAddTutorialButtonTap = "FriendAddTutorialButtonTap";
        public const string RaceTypeAvatarStore = "RaceType-AvatarStore";
		public const string RaceTypeHUDStore = "RaceType-HUDStore";
		public const string RaceInit = "RaceInit";
		public const string RaceInitWithFriends = "RaceInit-WithFriends";
		public const string RaceInitPractice = "RaceInit-Practice";
		public const string RaceInitQuick = "RaceInit-QuickRace";
		public const string RaceLobby = "Race-Lobby";
		public const string RaceLobby3PackTap = "Race-Lobby-3PackTap";
		public const string RaceLobby3PackSuccess = "Race-Lobby-3PackSuccess";
		public const string RaceLobbyExit = "Race-Lobby-Exit";
		public const string RaceLobbyGo = "Race-Lobby-Go";
		public const string RaceLobbyHUDStore = "Race-Lobby-HUDStore";
		public const string MapSelectionFriends = "MapSelectionFriends";
		public const string MapSelectionPractice = "MapSelectionPractice";
		public const string WeatherSelectionFriends = "WeatherSelectionFriends";
		public const string WeatherSelectionPractise = "WeatherSelectionPractise";
		public const string SettingsRemoveAds = "Settings-RemoveAds-Tap";
        public const string SettingsRestorePurchases = "Settings-RestorePurchases-Tap";
        public const string SettingsRemoveAdsSuccess = "SettingsRemoveAdsSuccess";
        public const string SettingsRestorePurchasesSuccess = "SettingsRestorePurchasesTap";

		/// <summary>
		/// Its list holds only VIA, so unless the caller passes VIA, the payload carries ViaScreen,
		/// or NA while that is empty.
		/// </summary>
		public const string StoreShown = "StoreShown";
		public const string StoreAvatar = "Store-Avatar";
		public const string StoreAvatarCharTap = "Store-AvatarCharTap";
		public const string StoreAvatarColorSuccess = "Store-AvatarColorSuccess";
		public const string StoreAvatarColorTap = "Store-AvatarColorTap";
		public const string StoreAvatarEquipped = "Store-AvatarEquipped";
		public const string StoreAvatarSuccess = "Store-AvatarSuccess";
		public const string StoreCards = "Store-Cards";
		/// <summary>
		/// A format argument such as "3" gives Store-Cards-3PackSuccess. The format overloads look
		/// up the key list by this pattern before inserting the argument, so the formatted name
		/// never needs its own table entry.
		/// </summary>
		public const string StoreCardsPackSuccessFormat = "Store-Cards-{0}PackSuccess";
		public const string StoreCoins = "Store-Coins";
		/// <summary>
		/// With "500" as the format argument, the name becomes Store-Coins500-Success; the jade
		/// pattern below has the same shape and gives Store-Jade500-Success.
		/// </summary>
		public const string StoreCoinsSuccessFormat = "Store-Coins{0}-Success";
		public const string StoreJade = "Store-Jade";
		public const string StoreJadeSuccessFormat = "Store-Jade{0}-Success";
		public const string StoreTaunts = "Store-Taunts";
		public const string StoreTauntsSuccess = "Store-Taunts-Success";
		public const string StoreTauntsTap = "Store-Taunts-Tap";
		public const string StorePurchaseFailed = "Store-Purchase-Failed";
        public const string StoreSpecialOfferTap = "Store-SpecialOfferTap";
        public const string StoreSpecificOfferTap = "Store-SpecificOfferTap";
        public const string StoreSpecificOfferCanceled = "Store-SpecialOfferCancelled";
        public const string StoreSpecificOfferPurchased = "Store-SpecialOfferPurchased";
        
		/// <summary>
		/// Only the format overloads turn this into a concrete name, for example PlayerLevel7 for
		/// the argument "7". Its key list (DaysSinceInstalled and RacesPlayed) is stored under the
		/// pattern itself.
		/// </summary>
		public const string PlayerLevelFormat = "PlayerLevel{0}";
		public const string PlayerLevelledUp = "PlayerLevelledUp";
		public const string TutorialControlsPopUp = "Tutorial-Controls-PopUp";
		public const string TutorialControlsPopUpClose = "Tutorial-Controls-PopUp-Close";
		public const string TutorialControlsPopUpNext = "Tutorial-Controls-PopUp-Next";
		public const string TutorialPowersPopUp = "Tutorial-Powers-PopUp";
		public const string TutorialPowersPopUpClose = "Tutorial-Powers-PopUp-Close";
		public const string TutorialPowersPopUpNext = "Tutorial-Powers-PopUp-Next";
		public const string TutorialInit = "Tutorial-Init";
		public const string TutorialPaused = "Tutorial-Paused";
		public const string TutorialPauseRetry = "Tutorial-Pause-Retry";
		public const string TutorialPauseQuit = "Tutorial-Pause-Quit";
		public const string TutorialPauseResume = "Tutorial-Pause-Resume";
		public const string TutorialCompleted = "Tutorial-Completed";
		public const string MultiplayerUnlockedPopUp = "MultiplayerUnlockedPopUp";
		public const string MultiplayerUnlockedRaceNow = "MultiplayerUnlockedRaceNow";

		public const string WelcomeScreenShown = "WelcomeScreen-Shown";
		public const string WelcomeScreenExistingUserTap = "WelcomeScreen-ExistingUserTap";
		public const string WelcomeScreenExistingUserBackTap = "WelcomeScreen-ExistingUser-BackTap";
		public const string WelcomeScreenExistingUserLoginTap = "WelcomeScreen-ExistingUser-LoginTap";
		public const string WelcomeScreenExistingUserFacebookTap = "WelcomeScreen-ExistingUser-FBTap";
		public const string WelcomeScreenExistingUserGameCenterTap = "WelcomeScreen-ExistingUser-GCTap";
		public const string WelcomeScreenExistingUserLoginPopup = "WelcomeScreen-ExistingUser-LoginPopup";
		public const string WelcomeScreenNewUserTap = "WelcomeScreen-NewUserTap";
		public const string RegisterScreenShown = "Register-ScreenShown";
		public const string RegisterDoneTap = "Register-DoneTap";
		public const string RegisterNameConfirmPopupShown = "RegisterNameConfirmPopupShown";
		public const string RegisterNamePopupOK = "RegisterNamePopupOK";
		public const string RegisterNamePopupCancel = "RegisterNamePopupCancel";
		public const string RegisterGetUnameTap = "Register-GetUnameTap";
		public const string RegisterRegisterTap = "Register-RegisterTap";
		/// <summary>
		/// Has no EventParameters entry, so its payload is exactly what the caller supplies.
		/// </summary>
		public const string RegisterSuccessfullyRegistered = "Register-Successful";
		public const string InsufficientCoinsPopupShown = "Insufficient-CoinsPopup-Shown";
		public const string InsufficientCoinsPopupOkTapped = "Insufficient-CoinsPopup-Ok-Tapped";
		public const string InsufficientCoinsPopupCloseTapped = "Insufficient-CoinsPopup-Cancel-Tapped";
		public const string InsufficientJadePopupShown = "Insufficient-JadePopup-Shown";
		public const string InsufficientJadePopupOkTapped = "Insufficient-JadePopup-Ok-Tapped";
		public const string InsufficientJadePopupCancelTapped = "Insufficient-JadePopup-Cancel-Tapped";

		public const string NewStuffPopupShown = "NewStuff-PopupShown";
		public const string FirstTimeScreenShown = "FirstTime-ScreenShown";
		public const string FirstTimeStartRaceTap = "FirstTime-StartRaceTap";
		public const string FirstTimeStartTrainingTap = "FirstTime-StartTrainingTap";
		public const string FirstTimeStartTrainingLobbyBack = "FirstTime-StartTraining-LobbyBack";
		public const string TutorialRaceOnlineTap = "Tutorial-RaceOnlineTap";

		public const string RateUsFbTap = "RateUs-FbTap";
		public const string RateUsTwitterTap = "RateUs-TwitterTap";
		public const string RateUsSMSTap = "RateUs-SMSTap";
		public const string RateUsEmailTap = "RateUs-EmailTap";
		public const string RateUsLoveGameTap = "RateUs-LoveGameTap";
		public const string RateUsCloseTap = "RateUs-CloseTap";

		public const string FriendRaceLobbyShown = "FriendRace-LobbyShown";
		public const string FriendRaceHostLeft = "FriendRace-HostLeft";
		public const string FriendRaceLobbyBackTap = "FriendRace-LobbyBackTap";
		public const string FriendRaceLobbyRaceTap = "FriendRace-LobbyRaceTap";
		public const string LobbyTauntGreet = "Lobby-TauntGreet";
		public const string LobbyTauntFarewell = "Lobby-TauntFarewellt";
		public const string LobbyTauntBrag = "Lobby-TauntBrag";
        public const string PodiumTauntGreet = "Podium-TauntGreet";
        public const string PodiumTauntFarewell = "Podium-TauntFarewellt";
        public const string PodiumTauntBrag = "Podium-TauntBrag";
        public const string PodiumTauntInsult = "Podium-TauntInsult";
		public const string LobbyTauntInsult = "Lobby-TauntInsult";
		public const string PodiumLeagueMore = "Podium-LeagueMore";

		public const string RaceTypePracticeTap = "RaceType-PracticeTap";
		public const string RaceTypeQuickTap = "RaceType-QuickTap";
		public const string RaceTypeFriendsTap = "RaceType-FriendsTap";

        public const string RaceFinish = "RaceFinish";
		public const string RaceFinishFriends = "RaceFinish-Friends";
		public const string RaceFinishQuick = "RaceFinish-Quick";
		public const string RaceFinishPractice = "RaceFinish-Practice";
        public const string DailyRewardCollectTap = "DailyReward-CollectTap";
        public const string DailyRewardsD20Tap = "DailyRewards-D20Tap";
        public const string DailyRewardsD20Claimed = "DailyRewards-D20Claimed";
        public const string DailyRewardsD20Purchased = "DailyRewards-D20Purchased";
        public const string DailyRewardDoneTap = "DailyReward-DoneTap";

		public const string RateUsPopupShown = "RateUsPopupShown";
		public const string RateUsPopupRateBtnTap = "RateUsPopup-RateBtnTap";
        public const string CardsPurchaseSuccess = "CardsPurchaseSuccess";
        public const string AvatarPurchaseSuccess = "AvatarPurchaseSuccess";
        public const string CardsDollarPurchaseSuccess = "CardsDollarPurchaseSuccess";
        public const string TauntsPurchaseSuccess = "TauntsPurchaseSuccess";
        public const string OffersPurchaseSucces = "OffersPurchaseSucces";
        public const string PurchasesMadeSuccess = "PurchasesMadeSuccess";

        public const string AchievementUnlockedLevel1 = "AchievementUnlockedLevel1";
        public const string AchievementUnlockedLevel2 = "AchievementUnlockedLevel2";
        public const string AchievementUnlockedLevel3 = "AchievementUnlockedLevel3";
        /// <summary>
        /// Has no EventParameters entry, so its payload is exactly what the caller supplies.
        /// </summary>
        public const string UpdateNotesShown = "UpdateNotesShown";
        public const string FriendInviteSent = "FriendInviteSent";
        public const string FriendRequstAccepted = "FriendRequstAccepted";
        public const string FriendRequstDeclined = "FriendRequstDeclined";
    }

    /// <summary>
    /// Each short constant is the key written into payloads and the case label GetParameterValue
    /// switches on. The matching FullName constants are used only as values in ParametersFullForms.
    /// Case labels in one switch must differ, so two constants sharing a value cannot both be cases
    /// there. Keys without a case in GetParameterValue are still valid in lists, but they yield 0
    /// unless the caller supplies them.
    /// </summary>
    public class Parameters
    {
        /// <summary>
        /// GetParameterValue fills this with the text from
        /// PlayerProfile.GetCardShortNamesWithCountsAsFormattedString, unchanged; a null or empty
        /// result becomes NA.
        /// </summary>
        public const string BoosterCards = "BC";
		public const string BoosterCardsFullName = "Booster-Cards";
		public const string CoinsCount = "CC";
		public const string CoinsCountFullName = "Coin-Count";
		/// <summary>
		/// BCC is the owned-card total from PlayerProfile.TotalCardsOwnedCount. It is distinct from
		/// BC above and BCE below, which carry formatted card text rather than a count.
		/// </summary>
		public const string CardCount = "BCC";
		public const string CardCountFullName = "Card-Count";
		public const string CoinsSpent = "CS";
		public const string CoinsSpentFullName = "Coins-Spent";
		public const string DeviceId = "DI";
		public const string DeviceIdFullName = "Device-Id";
		public const string DaysSinceInstalled = "DS";
		public const string DaysSinceInstalledFullName = "Days-Since";
		/// <summary>
		/// The short key and the full name are both Power. The value is the ToString text of the
		/// in-game human player's m_CurrentPower, or the starting 0 while
		/// GameManager.Instance.m_IngameHumanPlayer is null.
		/// </summary>
		public const string CurrentEquippedPower = "Power";
		public const string CurrentEquippedPowerFullName = "Power";
		public const string JadeCount = "JC";
		public const string JadeCountFullName = "Jade-Count";
		public const string JadeSpent = "JS";
		public const string JadeSpentFullName = "Jade-Spent";
		/// <summary>
		/// Filled from NinjumpAPI.League.Type. A null League leaves 0, and a null Type gives
		/// bronze, so the payload can show three kinds of value for this key.
		/// </summary>
		public const string League = "LE";
		public const string LeagueFullName = "League";
		public const string RankInLeague = "LR";
		public const string RankInLeagueFullName = "Rank-In-League";
		public const string LevelNumber = "LN";
		public const string LevelNumberFullName = "Level-Number";
		public const string MedalCount = "MC";
		public const string MedalCountFullName = "Medal-Count";
		/// <summary>
		/// IAP and IAV below are read from PlayerInteractionEvents.TotalDollarPurchasesCount and
		/// TotalDollarsSpent and written in their default ToString form.
		/// </summary>
		public const string TotalDollarPurchasesMade = "IAP";
		public const string TotalDollarPurchasesMadeFullName = "Total-Dollar-Purchase-Count";
		public const string TotalDollarsSpent = "IAV";
		public const string TotalDollarsSpentFullName = "Total-Dollars-Spent";
		public const string PlayerDeaths = "PD";
		public const string PlayerDeathsFullName = "Player-Deaths";
		/// <summary>
		/// Requesting this key yields the fixed text PP, the key's own value, not any profile data.
		/// </summary>
		public const string PlayerProfile = "PP";
		public const string PlayerProfileFullName = "Player-Profile";
		/// <summary>
		/// Derived rather than stored: GetParameterValue subtracts PlayerProfile.RacesWon from
		/// PlayerProfile.RacesTotal.
		/// </summary>
		public const string RacesLost = "RL";
		public const string RacesLostFullName = "Races-Lost";
		public const string RacesPlayed = "RP";
		public const string RacesPlayedFullName = "Races-Played";
		public const string RacesWon = "RW";
		public const string RacesWonFullName = "Races-Won";
		public const string TrophyCount = "TC";
		public const string TrophyCountFullName = "Trophy-Count";
		/// <summary>
		/// GetParameterValue sets this to an empty string, which the final check turns into NA, so
		/// XP is reported as NA.
		/// </summary>
		public const string XPValue = "XP";
		public const string XPValueFullName = "Experience-Value";
		/// <summary>
		/// GetParameterValue has a case for this key that assigns nothing, so it yields the
		/// starting 0. That is what the tutorial and registration lists carry when no Times value
		/// is passed.
		/// </summary>
		public const string Times = "Times";
		public const string TimesFullName = "Times";
		/// <summary>
		/// Taken straight from PlayerProfile.Username; a null or empty name is reported as NA.
		/// </summary>
		public const string Username = "Uname";
		public const string UsernameFullName = "UserName";
		public const string DeviceModel = "DM";
		public const string DeviceModelFullName = "DeviceModel";
		/// <summary>
		/// Short key and full name are both VIA; the value comes from GameEvents.ViaScreen.
		/// </summary>
		public const string VIA = "VIA";
		public const string VIAFullName = "VIA";
		/// <summary>
		/// No case in GetParameterValue reads this key, so a real value appears only when a caller
		/// supplies it, as SessionEnded does with the per-session race summary.
		/// </summary>
		public const string RacesPlayedInSession = "Race";
		public const string RacesPlayedInSessionFullName = "RacesPlayed";
		/// <summary>
		/// Reported as none when there is no GameManager instance, no m_HumanStats, or a null
		/// formatted string; an empty formatted string becomes NA instead.
		/// </summary>
		public const string CardsEquippedForRace_Custom = "BCE";
		public const string CardsEquippedForRace_CustomFullName = "Cards-Equipped-B4-Race";
		public const string AvatarColor_Custom = "AC";
		public const string AvatarColor_CustomFullName = "Avatar-Color";
		public const string AvatarEquipped_Custom = "AE";
		public const string AvatarEquipped_CustomFullName = "Avatar-Equipped";
		public const string AvatarPurchased_Custom = "AP";
		public const string AvatarPurchased_CustomFullName = "Purchsed-Avatar";
		/// <summary>
		/// GetParameterValue always yields 0 for this key, so podium and race-finish events show a
		/// real position only when the caller passes Pos itself.
		/// </summary>
		public const string PositionInRace_Custom = "Pos";
		public const string PositionInRace_CustomFullName = "Position";
		public const string NoOfPlayers_Custom = "NP";
		public const string NoOfPlayers_CustomFullName = "Number-of-Players";
		/// <summary>
		/// This key, like PurchaseMadeFor_Custom, Cost_Custom and ExitFrom_Custom below, has no
		/// case in GetParameterValue, so any list naming it reports 0 unless the caller passes the
		/// value.
		/// </summary>
		public const string TauntId_Custom = "Uid";
		public const string TauntId_CustomFullName = "Taunt-Id";
		public const string PurchaseMadeFor_Custom = "FR";
		public const string PurchaseMadeFor_CustomFullName = "For";
		public const string CurrentPositionInRace_Custom = "CurrPos";
		public const string CurrentPositionInRace_CustomFullName = "Current-Position";
		public const string StartPositionInRace_Custom = "StartPos";
		public const string StartPositionInRace_CustomFullName = "Start-Position";
		public const string Cost_Custom = "Cost";
		public const string Cost_CustomFullName = "Cost";
		public const string ExitFrom_Custom = "Exit";
		public const string ExitFrom_CustomFullName = "Exit";
        /// <summary>
        /// Two different payload keys are in use. The store offer lists name OfferId_Custom (OF),
        /// while the HomeTimeLimited lists name OfferId_CustomFullName, so those payloads carry the
        /// key Offer-Id. Neither has a case in GetParameterValue, so the caller must supply the key
        /// that the event's list uses, or that key is filled with 0.
        /// </summary>
        public const string OfferId_Custom = "OF";
        public const string OfferId_CustomFullName = "Offer-Id";
        /// <summary>
        /// Its value equals the literal "Type" used in many EventParameters lists, so a caller can
        /// pass Parameters.Type_Custom to satisfy them; there is no case for it in
        /// GetParameterValue.
        /// </summary>
        public const string Type_Custom = "Type";
        public const string Type_CustomFullName = "Type";
        /// <summary>
        /// These three keys have no FullName counterpart and map to themselves in
        /// ParametersFullForms. None has a case in GetParameterValue, so they must come from the
        /// caller.
        /// </summary>
        public const string TimeInRace_Custom = "Time";
        public const string Tries_Custom = "Tries";
        public const string Reason_Custom = "Reason";
        /// <summary>
        /// No case in GetParameterValue reads pg, so the race events that list it report 0 unless
        /// the caller measures and passes the ping.
        /// </summary>
        public const string GameServerPing = "pg";
		public const string RoomId_Custom = "RoomId";
		/// <summary>
		/// Both counts come from NinjumpAPI.Friends and fall back to 0 when that object is null.
		/// </summary>
		public const string FriendsOnline = "FrndsOn";
		public const string FriendsOffline = "FrndsOff";
		public const string FriendInviteOnline_Custom = "InvtOn";
		public const string FriendInviteOffline_Custom = "InvtOff";
		public const string FriendJoinedOnline_Custom = "JoinOn";
		public const string FriendJoinedOffline_Custom = "JoinOff";
		/// <summary>
		/// Reported as 1 when NinjumpAPI.Friends is non-null with a Count above zero, otherwise 0.
		/// This key has no entry in ParametersFullForms.
		/// </summary>
		public const string HasFriends = "HasFriends";
		/// <summary>
		/// Reported as NinjumpAPI.Friends.Count, with 0 both for a null friends object and for an
		/// empty one.
		/// </summary>
		public const string Friends = "Friends";
		/// <summary>
		/// Reported as the ToString text of GameManager.Instance.m_IsResultsMismatchedInLastRace,
		/// or the literal False when there is no GameManager instance.
		/// </summary>
		public const string IsResultMismatch = "MM";
		/// <summary>
		/// Filled from NinjumpAPI.DailyRewards.LastClaimedDay, or 0 when DailyRewards is null.
		/// </summary>
		public const string StreakDays = "SD";
		public const string StreakDaysFullName = "StreakDays";
		/// <summary>
		/// Filled with the current daily reward's SmallIcon text. A null DailyRewards or
		/// CurrentReward gives an empty string, which is then reported as NA.
		/// </summary>
		public const string DailyReward = "DR";
		public const string DailyRewardFullName = "DailyReward";
		/// <summary>
		/// Reported as the comma-joined Ids of CharacterManager.PurchasedCharacters; no characters,
		/// or a null list, gives NA.
		/// </summary>
		public const string CostumesOwned = "COS";
		/// <summary>
		/// No case in GetParameterValue reads SIZE, so the podium lists carry 0 for it unless the
		/// caller passes a value.
		/// </summary>
		public const string Size_Custom = "SIZE";
		/// <summary>
		/// Filled from NinjumpAPI.Player.PlayerStat.ShieldType. A missing Player or PlayerStat
		/// gives bronze, and a null or empty ShieldType gives NA.
		/// </summary>
		public const string HighestLeagueAchieved = "HLA";
		public const string HighestLeagueAchievedFullName = "HigestLeague";
		/// <summary>
		/// TM and TA have no case in GetParameterValue, so the sensei, achievement and mission
		/// events carry 0 for them unless the caller supplies counts.
		/// </summary>
		public const string TotalMissionCompleted = "TM";
		public const string TotalAchievementsCompleted = "TA";
		/// <summary>
		/// LC and LJ are read from PlayerProfile.LeagueCoinCount and PlayerProfile.LeagueJadeCount.
		/// </summary>
		public const string LeagueCoins = "LC";
		public const string LeagueCoinsFullName = "LeagueCoins";
		public const string LeagueJade = "LJ";
		public const string LeagueJadeFullName = "LeagueJade";
		/// <summary>
		/// GetParameterValue always returns 0 for this key, whatever the video ad state is.
		/// </summary>
		public const string VideoAdsCount = "AdC";
		public const string VideoAdsCountFullName = "VideoAdCount";
		public const string MissionId_Custom = "Mission";
		public const string RewardType_Custom = "RewardType";
		public const string RewardValue_Custom = "RewardValue";
		/// <summary>
		/// GE and AID have no case in GetParameterValue; purchase and achievement events must pass
		/// them or report 0.
		/// </summary>
		public const string GameElementID = "GE";
		public const string AchievementCompleted = "AID";
		/// <summary>
		/// MP and WT have no case in GetParameterValue, so the race-init and selection events
		/// report 0 for them unless the caller passes map and weather names.
		/// </summary>
		public const string MapName = "MP";
		public const string WeatherType = "WT";
        
        /// <summary>
        /// Maps a short payload key to its readable name; several keys without a FullName constant
        /// map to themselves. Keys must be distinct, or the initializer's Add throws while the type
        /// is set up. Not every payload key has an entry: HasFriends and the Offer-Id key of the
        /// HomeTimeLimited lists are absent. A lookup by payload key should therefore use
        /// TryGetValue or ContainsKey instead of the indexer, which throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<string, string> ParametersFullForms = new Dictionary<string, string> 
        {
            {Parameters.BoosterCards,Parameters.BoosterCardsFullName},
			{ Parameters.CoinsCount,Parameters.CoinsCountFullName},
			{ Parameters.CardCount,Parameters.CardCountFullName},
			{ Parameters.CoinsSpent,Parameters.CoinsSpentFullName},
			{ Parameters.DeviceId,Parameters.DeviceIdFullName},
			{ Parameters.DaysSinceInstalled,Parameters.DaysSinceInstalledFullName},
			{ Parameters.JadeCount,Parameters.JadeCountFullName},
			{ Parameters.JadeSpent,Parameters.JadeSpentFullName},
			{ Parameters.League,Parameters.LeagueFullName},
			{ Parameters.RankInLeague,Parameters.RankInLeagueFullName},
			{ Parameters.LevelNumber,Parameters.LevelNumberFullName},
			{ Parameters.MedalCount,Parameters.MedalCountFullName},
			{ Parameters.TotalDollarPurchasesMade,Parameters.TotalDollarPurchasesMadeFullName},
			{ Parameters.TotalDollarsSpent,Parameters.TotalDollarsSpentFullName},
			{ Parameters.PlayerDeaths,Parameters.PlayerDeathsFullName},
			{ Parameters.PlayerProfile,Parameters.PlayerProfileFullName},
			{ Parameters.RacesLost,Parameters.RacesLostFullName},
			{ Parameters.RacesPlayed,Parameters.RacesPlayedFullName},
			{ Parameters.RacesWon,Parameters.RacesWonFullName},
			{ Parameters.TrophyCount,Parameters.TrophyCountFullName},
			{ Parameters.XPValue,Parameters.XPValueFullName},
			{ Parameters.Times,Parameters.TimesFullName},
			{ Parameters.Username,Parameters.UsernameFullName},
			{ Parameters.DeviceModel,Parameters.DeviceModelFullName},
			{ Parameters.VIA,Parameters.VIAFullName},
			{ Parameters.RacesPlayedInSession,Parameters.RacesPlayedInSessionFullName},
			{ Parameters.CardsEquippedForRace_Custom,Parameters.CardsEquippedForRace_CustomFullName},
			{ Parameters.AvatarColor_Custom,Parameters.AvatarColor_CustomFullName},
			{ Parameters.AvatarEquipped_Custom,Parameters.AvatarEquipped_CustomFullName},
			{ Parameters.AvatarPurchased_Custom,Parameters.AvatarPurchased_CustomFullName},
			{ Parameters.PositionInRace_Custom,Parameters.PositionInRace_CustomFullName},
			{ Parameters.NoOfPlayers_Custom,Parameters.NoOfPlayers_CustomFullName},
			{ Parameters.TauntId_Custom,Parameters.TauntId_CustomFullName},
			{ Parameters.PurchaseMadeFor_Custom,Parameters.PurchaseMadeFor_CustomFullName},
			{ Parameters.CurrentPositionInRace_Custom,Parameters.CurrentPositionInRace_CustomFullName},
			{ Parameters.StartPositionInRace_Custom,Parameters.StartPositionInRace_CustomFullName},
			{ Parameters.CurrentEquippedPower,Parameters.CurrentEquippedPowerFullName},
			{ Parameters.Cost_Custom,Parameters.Cost_CustomFullName},
			{ Parameters.ExitFrom_Custom,Parameters.ExitFrom_CustomFullName},
			{ Parameters.OfferId_Custom, Parameters.OfferId_CustomFullName},
            { Parameters.Type_Custom, Parameters.Type_CustomFullName},
			{ Parameters.TimeInRace_Custom, Parameters.TimeInRace_Custom},
			{ Parameters.Tries_Custom, Parameters.Tries_Custom},
			{ Parameters.Reason_Custom, Parameters.Reason_Custom},
			{ Parameters.GameServerPing, Parameters.GameServerPing},
			{ Parameters.RoomId_Custom, Parameters.RoomId_Custom},
            { Parameters.FriendsOnline, Parameters.FriendsOnline},
            { Parameters.FriendsOffline, Parameters.FriendsOffline},
            { Parameters.FriendInviteOnline_Custom, Parameters.FriendInviteOnline_Custom},
            { Parameters.FriendInviteOffline_Custom, Parameters.FriendInviteOffline_Custom},
            { Parameters.FriendJoinedOnline_Custom, Parameters.FriendJoinedOnline_Custom},
            { Parameters.FriendJoinedOffline_Custom, Parameters.FriendJoinedOffline_Custom},
			{ Parameters.IsResultMismatch,Parameters.IsResultMismatch},
			{ Parameters.StreakDays,Parameters.StreakDaysFullName},
			{ Parameters.DailyReward,Parameters.DailyRewardFullName},
			{ Parameters.CostumesOwned, Parameters.CostumesOwned},
			{ Parameters.Size_Custom, Parameters.Size_Custom},
			{Parameters.HighestLeagueAchieved,Parameters.HighestLeagueAchievedFullName },
			{Parameters.TotalMissionCompleted, Parameters.TotalMissionCompleted},
			{ Parameters.TotalAchievementsCompleted, Parameters.TotalAchievementsCompleted},
			{ Parameters.LeagueCoins, Parameters.LeagueCoinsFullName},
			{ Parameters.LeagueJade, Parameters.LeagueJadeFullName},
			{ Parameters.VideoAdsCount, Parameters.VideoAdsCountFullName},
			{ Parameters.RewardType_Custom, Parameters.RewardType_Custom},
			{ Parameters.RewardValue_Custom, Parameters.RewardValue_Custom },
			{ Parameters.GameElementID, Parameters.GameElementID },
            { Parameters.AchievementCompleted, Parameters.AchievementCompleted },
			{ Parameters.MapName,Parameters.MapName},
			{Parameters.WeatherType,Parameters.WeatherType },
			{ Parameters.Friends, Parameters.Friends }

        };
    }
   
	/// <summary>
	/// Per-session race counters: SessionStarted zeroes them and SessionEnded prints them. The
	/// print order is practice, quick, then friends, which differs from the order of these
	/// declarations.
	/// </summary>
	static int practiceRaceCount;
	static int friendsRaceCount;
	static int quickRaceCount;
	/// <summary>
	/// Clears only ViaScreen. The race counters keep their values until the next SessionStarted
	/// call.
	/// </summary>
	public static void ResetParams()
	{
		ViaScreen = string.Empty;
	}


    /// <summary>
    /// Turns one payload key into its current value as text. The result starts as "0" and the
    /// switch may replace it; keys with no case, such as Type, MP or pg, keep "0". After the
    /// switch, any null or empty result is replaced by "NA", so the method returns neither null nor
    /// an empty string. Several cases fall back to a fixed default when a game object is absent.
    /// </summary>
    private static string GetParameterValue(string parameter)
    {
        var value = "0";
        switch (parameter)
        {
			case Parameters.DeviceId:
                value = Util.DeviceId;
                break;
			case Parameters.DeviceModel:
                value = Util.DeviceModel;
                break;
			case Parameters.DaysSinceInstalled:
                value = PlayerProfile.DaysSinceInstall.ToString();
                break;
			case Parameters.RacesPlayed:
                value = PlayerProfile.RacesTotal.ToString();
                break;
			case Parameters.CoinsCount:
                value = PlayerProfile.Coins.ToString();
                break;
			case Parameters.CardsEquippedForRace_Custom:
				// Both GameManager.Instance and its m_HumanStats are checked before the property
				// is read, so this key can be requested outside a race.
				if (null != GameManager.Instance && GameManager.Instance.m_HumanStats != null)
				{
					// The ?? only catches null. An empty formatted string passes through here and
					// is turned into NA by the final check.
					value = GameManager.Instance.m_HumanStats.CardUsedInRaceFormattedString ?? "none";
				}
				else
				{
					value = "none";
				}
                break;
			case Parameters.CurrentEquippedPower:
                // Only the player reference is tested here; when it is null, value keeps its
                // starting "0".
                if(null != GameManager.Instance.m_IngameHumanPlayer)
                {
                    value = GameManager.Instance.m_IngameHumanPlayer.m_CurrentPower.ToString();
                }
                break;
			case Parameters.CurrentPositionInRace_Custom:
                if(null != GameManager.Instance.m_IngameHumanPlayer)
                {
                    value = GameManager.Instance.m_IngameHumanPlayer.m_iPlayerCurrentRank.ToString();
                }
                break;
			case Parameters.PositionInRace_Custom:
                value = "0";
                break;
			// When m_HumanStats is null, the starting "0" is kept as the start position.
			case Parameters.StartPositionInRace_Custom:
                if( GameManager.Instance.m_HumanStats != null)
                {
                    value = GameManager.Instance.m_HumanStats.starting_pos.ToString();
                }
                break;
			case Parameters.TrophyCount:
                value = PlayerProfile.Trophies.ToString();
                break;
			case Parameters.BoosterCards:
                value = PlayerProfile.GetCardShortNamesWithCountsAsFormattedString();
                break;
			case Parameters.CardCount:
                value = PlayerProfile.TotalCardsOwnedCount.ToString();
                break;
			case Parameters.CoinsSpent:
                value = PlayerInteractionEvents.CoinsSpent.ToString();
                break;
			case Parameters.JadeCount:
                value = PlayerProfile.Jades.ToString();
                break;
			case Parameters.JadeSpent:
                value = PlayerInteractionEvents.JadeSpent.ToString();
                break;
			case Parameters.League:
                // A null League skips the assignment, so the key reports "0" rather than bronze;
                // bronze is used only when the League exists but its Type is null.
                if (NinjumpAPI.League != null)
                    value = NinjumpAPI.League.Type ?? "bronze";
                break;
			case Parameters.RankInLeague:
                if (NinjumpAPI.League != null)
                    value = NinjumpAPI.League.OwnerRank.ToString();
                break;
			case Parameters.LevelNumber:
                value = PlayerProfile.Level.ToString();
                break;
			case Parameters.MedalCount:
                value = PlayerProfile.Medals.ToString();
                break;
			case Parameters.TotalDollarPurchasesMade:
				value = PlayerInteractionEvents.TotalDollarPurchasesCount.ToString();
                break;
			case Parameters.TotalDollarsSpent:
				value = PlayerInteractionEvents.TotalDollarsSpent.ToString();
				break;
			case Parameters.PlayerDeaths:
                value = PlayerProfile.DeathsTotal.ToString();
                break;
			case Parameters.PlayerProfile:
                value = "PP";
                break;
			case Parameters.RacesLost:
                // Losses are computed as total races minus wins: with RacesTotal 10 and RacesWon
                // 4, the payload gets "6".
                value = (PlayerProfile.RacesTotal - PlayerProfile.RacesWon).ToString();
                break;
			case Parameters.RacesWon:
                value = PlayerProfile.RacesWon.ToString();
                break;
			case Parameters.XPValue:
                // The empty string set here is replaced by "NA" after the switch, so XP is never
                // reported as empty.
                value = string.Empty;
                break;
			case Parameters.Times:
                // No assignment, so Times reports the starting "0"; only a caller-supplied value
                // changes it.
                break;
			case Parameters.Username:
                // A null or empty username falls through to the "NA" replacement below.
                value = PlayerProfile.Username;
                break;
			case Parameters.VIA:
				// Reads the shared ViaScreen at the moment the event is built; after ResetParams
				// it is empty and reported as "NA".
				value = GameEvents.ViaScreen;
                break;
            case Parameters.FriendsOnline:
                // The null check covers the friends object only; with a friends object present,
                // its counts are reported even when they are zero.
                value = NinjumpAPI.Friends != null ? NinjumpAPI.Friends.OnlineCount.ToString() : "0";
                break;
			case Parameters.FriendsOffline:
				value = NinjumpAPI.Friends != null ? NinjumpAPI.Friends.OfflineCount.ToString() : "0";
				break;
			case Parameters.HasFriends:
                // Gives "1" only when a friends object exists and its Count is above zero; both a
                // null object and an empty list give "0".
                value = (NinjumpAPI.Friends != null && NinjumpAPI.Friends.Count > 0) ? "1" : "0";
                break;
			case Parameters.IsResultMismatch:
                // With no GameManager instance, the literal "False" is reported instead of the
                // field's text.
                value = (GameManager.Instance != null) ? GameManager.Instance.m_IsResultsMismatchedInLastRace.ToString() : "False";
                break;
			case Parameters.StreakDays:
				// A null DailyRewards reports "0" as the streak.
				value = NinjumpAPI.DailyRewards != null ? NinjumpAPI.DailyRewards.LastClaimedDay.ToString() : "0";
				break;
			case Parameters.DailyReward:
				// Both DailyRewards and its CurrentReward must be non-null to read SmallIcon;
				// otherwise an empty string is assigned, which becomes "NA".
				value = NinjumpAPI.DailyRewards != null && NinjumpAPI.DailyRewards.CurrentReward != null ? NinjumpAPI.DailyRewards.CurrentReward.SmallIcon : string.Empty;
				break;
			case Parameters.CostumesOwned:
				// A null character list gives an empty string here, which the final check reports
				// as "NA".
				if (null != CharacterManager.PurchasedCharacters)
				{
					// Each purchased character's Id is joined with commas: Ids a and b give "a,b".
					// An empty list joins to an empty string, which also becomes "NA".
					value = string.Join(",",
						CharacterManager.PurchasedCharacters.ConvertAll<string>(c => c.Id).ToArray());
				}
				else
				{
					value = string.Empty;
				}
				break;
			case Parameters.HighestLeagueAchieved:
				// Falls back to "bronze" when the player or its stats are missing. A null or empty
				// ShieldType is not caught here and is reported as "NA" by the check below.
				value = NinjumpAPI.Player != null && NinjumpAPI.Player.PlayerStat != null ? 
					NinjumpAPI.Player.PlayerStat.ShieldType : "bronze";
				break;
			case Parameters.LeagueCoins:
				value = PlayerProfile.LeagueCoinCount.ToString();
				break;
			case Parameters.LeagueJade:
				value = PlayerProfile.LeagueJadeCount.ToString();
				break;
			case Parameters.VideoAdsCount:
				// Fixed value; no game state is read for the video ad count.
				value = "0";
				break;
                case Parameters.Friends:
                    // A null friends object and an empty one both report "0"; otherwise the count
                    // is written as text.
                    if(NinjumpAPI.Friends == null || NinjumpAPI.Friends.Count == 0)
                    {
                        value = "0";
                    }
                    else
                    {
                        value = NinjumpAPI.Friends.Count.ToString();
                    }
                    break;
        }

        // Applies to every case: any null or empty result, such as a missing username, XP, or an
        // empty ViaScreen, is reported as "NA" rather than sent empty.
        if (string.IsNullOrEmpty(value))
            value = "NA";

        return value;
    }

    /// <summary>
    /// Fills the caller's dictionary in place with a computed value for each listed key that it
    /// does not already hold. Either argument being null makes this a no-op. Because the dictionary
    /// is changed in place, a dictionary reused for a later event keeps the earlier computed
    /// values, and they are not refreshed, since present keys are skipped.
    /// </summary>
    private static void AddMissingParameters(string[] parameterNames, Dictionary<string, string> parameters)
    {
        if (null != parameterNames && null != parameters)
        {
            foreach (string paramName in parameterNames)
            {
                // Caller-supplied values win over computed ones, and a key repeated in a list, as
                // JadeCount is in the FacebookPanda lists, is added only once. Without this check,
                // Dictionary.Add would throw on the second occurrence.
                if (!parameters.ContainsKey(paramName))
                {
                    // The value is computed only for keys actually missing, so game state is read
                    // only as needed.
                    parameters.Add(paramName, GetParameterValue(paramName));
                }
            }
        }
    }

	/// <summary>
	/// Starts from an empty dictionary, so every key in the event's EventParameters list is
	/// computed from current game state.
	/// </summary>
	public static void LogEvent(string eventName ,bool sendToKochava = false)
	{
		LogEvent(eventName, new Dictionary<string, string>(), sendToKochava);
	}

	/// <summary>
	/// Builds a one-entry dictionary from key and value. If key is also in the event's list, this
	/// value is kept and not recomputed. A null key makes the dictionary initializer throw.
	/// </summary>
	public static void LogEvent(string eventName,string key,string value,bool sendToKochava = false)
	{
		LogEvent(eventName, new Dictionary<string, string>() { {key,value} },sendToKochava);
	}

	/// <summary>
	/// For pattern events such as Events.StoreCoinsSuccessFormat. The key list is found under the
	/// unformatted pattern, the pattern is then formatted, and the dictionary is filled before it
	/// is handed on. With "500" as the argument, the event is reported as Store-Coins500-Success. A
	/// name without placeholders passes through string.Format unchanged, so this also works like
	/// the plain overload.
	/// </summary>
	public static void LogEvent(string eventFormat, string eventFormatParameter, Dictionary<string, string> parameterDictionary, bool sendToKochava = false)
	{
		// This lookup must use the unformatted pattern: after formatting, the name no longer
		// matches the EventParameters key.
		string[] parameterNamesForEvent = EventParameters.ContainsKey(eventFormat) ? EventParameters[eventFormat] : null;
        // The pattern must use only {0}; a pattern with {1} would make string.Format throw
        // FormatException here.
        string eventName = string.Format(eventFormat, eventFormatParameter);
		AddMissingParameters(parameterNamesForEvent, parameterDictionary);
		// The dictionary overload looks up the formatted name again. That usually finds no entry,
		// and any keys it did list are already present, so nothing is recomputed.
		LogEvent(eventName, parameterDictionary,sendToKochava);
	}
	/// <summary>
	/// Same order as the one-argument format overload, for patterns that use {0} and {1}; arguments
	/// beyond those the pattern references are ignored by string.Format.
	/// </summary>
	public static void LogEvent(string eventFormat, string eventFormatParameter_01,string eventFormatParameter_02, Dictionary<string, string> parameterDictionary, bool sendToKochava = false)
	{
		string[] parameterNamesForEvent = EventParameters.ContainsKey(eventFormat) ? EventParameters[eventFormat] : null;
		string eventName = string.Format(eventFormat, eventFormatParameter_01,eventFormatParameter_02);
		AddMissingParameters(parameterNamesForEvent, parameterDictionary);
		LogEvent(eventName, parameterDictionary,sendToKochava);
	}

	/// <summary>
	/// Every other overload ends here. The key list is found by exact name, keys the caller omitted
	/// are filled from game state, and the dictionary is passed on. A null eventName makes
	/// ContainsKey throw ArgumentNullException. A null dictionary skips filling and reaches
	/// ProviderLogEvent as null.
	/// </summary>
	public static void LogEvent(string eventName, Dictionary<string, string> parameterDictionary, bool sendToKochava = false)
	{
		// The name must match an EventParameters key exactly; a name already formatted from a
		// pattern, or one with no entry, gives null and the dictionary goes on with only the
		// caller's entries.
		string[] parameterNamesForEvent = EventParameters.ContainsKey(eventName) ? EventParameters[eventName] : null;
		AddMissingParameters(parameterNamesForEvent, parameterDictionary);
		ProviderLogEvent(eventName, parameterDictionary,sendToKochava);
	}

	/// <summary>
	/// Last step for every LogEvent overload: it receives the final event name and the filled
	/// dictionary, together with the boolean flag passed down from the caller.
	/// </summary>
	private static void ProviderLogEvent(string eventName, Dictionary<string, string> parameters,bool sendToKochava)
    {
		try
		{
		}
		catch (System.Exception e)
		{
			// Any exception caught here is written to the Unity console with the event name and
			// the exception text, and is not rethrown to the LogEvent caller.
			Debug.Log("EVENT ERROR " + eventName + "\n" + e);
		}
    }

	public static void SendEventToKochava(string eventFormat, string eventFormatParameter, Dictionary<string, string> parameterDictionary)
	{
	}

	private static void SendEventToKochava(string eventName, Dictionary<string, string> parameters)
	{
	}

    private static void LogLocalyticsEvent(string eventName, Dictionary<string, string> parameters)
    {
    }

	/// <summary>
	/// Flattens a payload into key:value pairs separated by semicolons, in the dictionary's
	/// enumeration order. With LN set to 5 and CC to 120, the result is LN:5;CC:120; an empty
	/// dictionary gives an empty string. d must not be null, because the foreach dereferences it.
	/// </summary>
	public static string FlurryParamFromDict(Dictionary<string, string> d)
	{
		StringBuilder logData = new StringBuilder();
		
		foreach(KeyValuePair<string, string> p in d)
		{
			// Keys and values are written as they are, without escaping, so a ':' or ';' inside a
			// value is indistinguishable from a separator.
			logData.Append(p.Key + ":" + p.Value + ";");	
		}
		
		string s = logData.ToString();
		// TrimEnd removes every trailing ';', not just the final separator, so a last value such
		// as "a;" is written as "a".
		s = s.TrimEnd(';');
		return s;
	}

    public static void Initialize()
    {
    }

	public static void LogInGameItemPurchaseSuccess(Tuple<string, string, bool> itemTuple)
	{
	}

	public static void LogInAppPurchase(string inAppGameElementId,bool isOffer)
	{
		
	}

	public static void LogPurchaseFailed(string inAppGameElementId,bool isOffer)
	{
	}

	/// <summary>
	/// Resets the per-session race counters to zero. ViaScreen is left alone; ResetParams clears
	/// it.
	/// </summary>
	public static void SessionStarted()
	{
      practiceRaceCount = 0;
      friendsRaceCount = 0;
      quickRaceCount = 0;
	}

    /// <summary>
    /// Logs AppGoesToBG with the counters packed into the RacesPlayedInSession key. The remaining
    /// keys in that event's list are filled from game state by the dictionary overload.
    /// </summary>
    public static void SessionEnded()
    {
      // The summary string takes the counters in the order practice, quick, friends: with counts
      // 2, 1 and 0 it reads prac(2);quick(1);friends(0).
      GameEvents.LogEvent(GameEvents.Events.AppGoesToBG,new Dictionary<string, string>() { 
			{GameEvents.Parameters.RacesPlayedInSession,string.Format("prac({0});quick({1});friends({2})",practiceRaceCount,quickRaceCount,friendsRaceCount) } 
      });
    }

	public static void LogRaceInitEvent(string m_RaceType,int position)
	{
		
	}

	public static void LogRaceFinishEvent(string m_RaceType,int position)
	{
	}

	public static void LogLevelUpEvent()
	{
	}
}
