/*
 * Supplies BaseConfig with the Characters resource, the Character root key and a converter that
 * wraps each entry as a Character, then sorts the loaded items by ascending Sequence. Static
 * helpers query the shared list by name, atlas, id or tier, list purchased characters and track a
 * purchase-cancel count in LocalStorage.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;

public class CharacterManager : BaseConfig<CharacterManager, Character>
{
	public static string BheemCharacterID = "IGR-004";

	#region implemented abstract members of BaseConfig
	public override void Save ()
	{
	}
	public override string ResourceName {
		get {
			return "Characters";
		}
	}
	public override string RootKey {
		get {
			return "Character";
		}
	}
		
	public override Func<IDictionary<string,object>,Character> ItemConverter
	{
		get{ return (doc) => new Character(doc); }
	}

	protected override void PostLoad ()
	{
		Items.Sort(Util.GetComparisonAscending<Character, int>((c)=>c.Sequence) );
	}
	#endregion

	#region Accessors
	public static List<Character> AllCharacters { get { return Instance.Items; } }
	public static List<Character> PurchasedCharacters { get { return AllCharacters.FindAll((c)=>c.IsPurchased); } }

	public static int CharacterPurchaseCancelCount
	{
		get
		{
			return LocalStorage.Instance.GetIntOrDefault("character_purchase_cancel");
		}
		set
		{
			LocalStorage.Instance.SetInt("character_purchase_cancel", value);
		}
	}
    #endregion

    public static Character GetCharacterByName(string characterName)
	{
		// The name match is case-sensitive, while the atlas match below ignores case.
		return AllCharacters.FirstOrDefault(c => 0 == string.Compare(c.Name, characterName));
	}
	public static Character GetCharacterByAtlas(string atlasName)
	{
		return AllCharacters.FirstOrDefault(c => 0 == string.Compare(c.CharacterAtlas, atlasName, true));
	}

	public static Character GetCharacterByNameOrAtlas(string characterNameOrAtlas)
	{
		var character = GetCharacterByName(characterNameOrAtlas);
		if (character == null) {
			character = GetCharacterByAtlas(characterNameOrAtlas);
		}
		return character;
	}

    public static Character GetCharacterById(string id)
    {
        return AllCharacters.FirstOrDefault(c => c.Id == id);
    }

    /// <summary>
    /// Picks a random character of the given tier, skipping excluded ids. When the exclusions empty
    /// the tier, it moves to the next tier and wraps from 5 to 1, so a fully excluded tier 5 tries
    /// tier 1.
    /// </summary>
    public static Character GetCharacterByTier(int tier, List<string> excludeIds)
	{
		var filtered = Util.FilterList(AllCharacters, c => c.Tier == tier);
		if (excludeIds != null && excludeIds.Count > 0 && filtered != null) {
			for (int i = 0; i < excludeIds.Count && filtered.Count > 0; i++) {
				filtered.RemoveAll (c => c.Id == excludeIds [i]);
			}

			while (filtered.Count <= 0) {
				tier = tier + 1;
				if (tier > 5) {
					tier = 1;
				}
				filtered = Util.FilterList(AllCharacters, c => c.Tier == tier);
				// In later tiers, removal stops while one candidate remains, so any non-empty tier
				// ends the loop even if all its ids are excluded.
				for (int i = 0; i < excludeIds.Count && filtered.Count > 1; i++) {
					filtered.RemoveAll (c => c.Id == excludeIds [i]);
				}
			}
		}
		int charIndex = UnityEngine.Random.Range(0,filtered.Count);
		return filtered[charIndex];
	}


	public static bool GotAllCharacters() {

		bool gotAll = true;
		foreach (Character character in CharacterManager.AllCharacters) {
			// A character that the store still offers counts as missing even if it has been
			// purchased.
			if (!character.IsPurchased || character.StoreItem != null) {
				gotAll = false;
				break;
			}
		}
		return gotAll;
	}
}
