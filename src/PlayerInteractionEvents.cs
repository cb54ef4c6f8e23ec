/// <summary>
/// Counters of player actions reported with analytics events, kept in LocalStorage so they count
/// across sessions.
/// </summary>
public static class PlayerInteractionEvents
{
	/// <summary>
	/// Reads a stored counter through LocalStorage's GetIntOrDefault, so a key that was never
	/// incremented still yields a value rather than needing a separate existence check.
	/// </summary>
	private static int Get(string key)
	{
		return LocalStorage.Instance.GetIntOrDefault(key);
	}

	/// <summary>
	/// Saves right after each increment so the new count is written out at once and does not wait
	/// for some later save.
	/// </summary>
	private static void Increment(string key)
	{
		LocalStorage.Instance.Increment(key);
		LocalStorage.Instance.Save();
	}

	public static int CoinsSpent { get { return Get("coins_spent"); } }
	public static int JadeSpent { get { return Get("jade_spent"); } }
	public static int TotalDollarPurchasesCount { get { return Get("pie_dollar_purchases"); } }
	/// <summary>
	/// The dollar total is a float, so it is read with GetFloatOrDefault and cannot go through the
	/// int-only Get helper.
	/// </summary>
	public static float TotalDollarsSpent { get { return LocalStorage.Instance.GetFloatOrDefault("pie_dollars_spent"); } }
	public static int DailyBonusCollectedCount { get { return Get("pie_daily_bonus"); } }
	public static int TutorialInitCount { get { return Get("pie_tutorial_init"); } }
	public static int TutorialControlsPopupShownCount { get { return Get("pie_tut_controls_shown"); } }
	public static int TutorialControlsPopupClosedCount { get { return Get("pie_tut_controls_closed"); } }
	public static int TutorialControlsPopupNextTappedCount { get { return Get("pie_tut_controls_next"); } }
	public static int TutorialPowersPopupShownCount { get { return Get("pie_tut_powers_shown"); } }
	public static int TutorialPowersPopupClosedCount { get { return Get("pie_tut_powers_closed"); } }
	public static int TutorialPowersPopupNextTappedCount { get { return Get("pie_tut_powers_next"); } }

	/// <summary>
	/// Each increment method bumps exactly one key, and its string must match the getter's; for
	/// example, IncrementTutorialInitCount and TutorialInitCount both use "pie_tutorial_init", and
	/// a mismatch would make the getter read a different counter.
	/// </summary>
	public static void IncrementTotalDollarPurchasesCount() { Increment("pie_dollar_purchases"); }
	public static void IncrementDailyBonusCollectedCount() { Increment("pie_daily_bonus"); }
	public static void IncrementTutorialInitCount() { Increment("pie_tutorial_init"); }
	public static void IncrementTutorialQuickrace1InitCount() { Increment("pie_tutorial_quickrace1_init"); }
	public static void IncrementTutorialQuitCount() { Increment("pie_tutorial_quit"); }
	public static void IncrementTutorialResumedCount() { Increment("pie_tutorial_resumed"); }
	public static void IncrementTutorialControlsPopupShownCount() { Increment("pie_tut_controls_shown"); }
	public static void IncrementTutorialControlsPopupClosedCount() { Increment("pie_tut_controls_closed"); }
	public static void IncrementTutorialControlsPopupNextTappedCount() { Increment("pie_tut_controls_next"); }
	public static void IncrementTutorialPowersPopupShownCount() { Increment("pie_tut_powers_shown"); }
	public static void IncrementTutorialPowersPopupClosedCount() { Increment("pie_tut_powers_closed"); }
	public static void IncrementTutorialPowersPopupNextTappedCount() { Increment("pie_tut_powers_next"); }

	/// <summary>
	/// Read-modify-write: takes the current total from TotalDollarsSpent, adds the amount and
	/// stores the sum. For example, 4.99 stored plus an amount of 0.99 stores 5.98. It then saves
	/// immediately, like Increment.
	/// </summary>
	public static void IncrementTotalDollarsSpent(float amount)
	{
		LocalStorage.Instance.SetFloat("pie_dollars_spent", TotalDollarsSpent + amount);
		LocalStorage.Instance.Save();
	}
}
