/*
 * Checks that coins and unlocked items persist through LocalStorage, and that its hash check
 * catches edited data. Each run points GAME_DATA_PATH at its own subfolder of Folder. Restart
 * copies the stored files into a new folder so that a later run reads the same data.
 */
using System;
using System.IO;
using Xunit;

// J8: the local profile and economy through PlayerProfile and LocalStorage, and the storage hash check.
public class ProfileTests : GameRun
{
	public ProfileTests()
	{
		// Storage is pointed at run1 before any test touches LocalStorage.
		UseFolder("run1");
	}

	/// <summary>
	/// Only sets the environment variable; creating the folder is left to the caller.
	/// </summary>
	string UseFolder(string name)
	{
		string folder = Path.Combine(Folder, name);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", folder);
		return folder;
	}

	// A later start of the game on a copy of the stored data: LocalStorage reads it from disk again.
	string Restart(string from, string name)
	{
		string folder = UseFolder(name);
		Directory.CreateDirectory(folder);
		// Only the files directly in the folder are copied, not subfolders.
		foreach (string file in Directory.GetFiles(from))
			File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
		return folder;
	}

	[Fact]
	public void J8_CoinsAndUnlockedItemsPersistAndTamperedStorageIsWiped()
	{
		PlayerProfile.Initialize();
		Assert.True(LocalStorage.Instance.ValidateStorage());
		Assert.Equal(0, PlayerProfile.Coins);

		PlayerProfile.UpdateCoins(100);
		PlayerProfile.UpdateCoins(-30);
		Assert.Equal(70, PlayerProfile.Coins);
		// 100 earned, then 30 spent, gives 70 coins and 30 spent.
		Assert.Equal(30, PlayerProfile.CoinsSpent);
		Assert.Equal(20, PlayerProfile.RewardVideoWatched());
		// The reward video pays 20, so 70 + 20 = 90.
		Assert.Equal(90, PlayerProfile.Coins);

		Assert.False(PlayerProfile.IsPurchased("IGF-001"));
		PlayerProfile.AddFeatureToInventory("IGF-001");
		// Adding the same feature a second time still leaves a single unlocked item.
		PlayerProfile.AddFeatureToInventory("IGF-001");
		Assert.True(PlayerProfile.IsPurchased("IGF-001"));
		Assert.Single(PlayerProfile.UnlockedItems);
		// The data is saved before run1 is copied, so run2 sees 90 coins and the purchase.
		PlayerProfile.Save();

		string run2 = Restart(Path.Combine(Folder, "run1"), "run2");
		Assert.True(LocalStorage.Instance.ValidateStorage());
		Assert.Equal(90, PlayerProfile.Coins);
		Assert.True(PlayerProfile.IsPurchased("IGF-001"));

		string file = Path.Combine(run2, "LocalStorage.json");
		string text = File.ReadAllText(file);
		Assert.Contains("\"coins\":90", text);
		// Only the coin value is edited; the hash file is copied unchanged.
		File.WriteAllText(file, text.Replace("\"coins\":90", "\"coins\":99999"));

		Restart(run2, "run3");
		// The edited value is read back as it is, but validation then fails.
		Assert.Equal(99999, PlayerProfile.Coins);
		Assert.False(LocalStorage.Instance.ValidateStorage());
		// A factory reset drops the coins and the purchase and makes the storage valid again.
		GameManager.RestoreToFactoryDefaults();
		Assert.Equal(0, PlayerProfile.Coins);
		Assert.False(PlayerProfile.IsPurchased("IGF-001"));
		Assert.True(LocalStorage.Instance.ValidateStorage());
	}

	[Fact]
	public void SaveKeepsABrokenSealBrokenUntilSaveWithHash()
	{
		string folder = Path.Combine(Folder, "run1");
		LocalStorage.Instance.SetInt("coins", 5);
		LocalStorage.Instance.Save();
		Assert.True(LocalStorage.Instance.ValidateStorage());

		// Data from before the hash existed: no hash file beside it.
		File.Delete(Path.Combine(folder, "LocalStorage.hash"));
		Assert.False(LocalStorage.Instance.ValidateStorage());
		// A plain Save with no hash file keeps validation failing.
		LocalStorage.Instance.Increment("coins");
		LocalStorage.Instance.Save();
		Assert.False(LocalStorage.Instance.ValidateStorage());

		// SaveWithHash makes the storage valid again, and the value 5 + 1 = 6 is kept.
		LocalStorage.Instance.SaveWithHash();
		Assert.True(LocalStorage.Instance.ValidateStorage());
		Assert.Equal(6, LocalStorage.Instance.GetInt("coins"));

		// DeleteAll removes the key and still leaves the storage valid.
		LocalStorage.Instance.DeleteAll();
		Assert.False(LocalStorage.Instance.HasKey("coins"));
		Assert.True(LocalStorage.Instance.ValidateStorage());
	}
}
