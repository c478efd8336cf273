/*
 * Defines the fixed catalogue of purchasable perks, each with an unlock level, a cash price and
 * localization keys for its title and description. The list is built lazily on first access to
 * PerkItems, and lookups and the unlock count both read from it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PerkItem
{
	public enum eID {
		none,
		instant_beast_mode,
		ammo_boost,
		more_powerups,
		rage,
		final_revenge,
		keep_combo
	}
	
	private eID _id;
	private int _requiredLevel;
	private int _cash;
	private string _name;
	private string _description;
	
	/// <summary>
	/// Built lazily in PerkItems and then reused for all later calls.
	/// </summary>
	private static List<PerkItem> _perkItems;

	public eID ID
	{
		get { return _id; }
	}

	public int RequiredLevel
	{
		get { return _requiredLevel; }
	}
	
	public int Cash
	{
		get { return _cash; }
	}

	public string Name
	{
		// The stored key is localized on every read, not cached.
		get { return Localization.Localize(_name); }
	}

	public string Description
	{
		get { return Localization.Localize(_description); }
	}

	public PerkItem(eID id, int requiredLevel, int cash, string name, string description)
	{
		_id = id;
		_requiredLevel = requiredLevel;
		_cash = cash;
		_name = name;
		_description = description;
	}

	public static List<PerkItem> PerkItems
	{
		get 
		{ 
			// The list is ordered by required level. The none and final_revenge values are not
			// included.
			if(_perkItems == null)
			{
				_perkItems = new List<PerkItem>();
				_perkItems.Add(new PerkItem(eID.instant_beast_mode, 5, 200,"PERK_1_title", "PERK_1_desc"));
				_perkItems.Add(new PerkItem(eID.ammo_boost, 10, 250,"PERK_2_title", "PERK_2_desc"));
				_perkItems.Add(new PerkItem(eID.rage, 15, 350, "PERK_4_title", "PERK_4_desc"));
				_perkItems.Add(new PerkItem(eID.keep_combo, 20, 500, "PERK_5_title", "PERK_5_desc"));
				_perkItems.Add(new PerkItem(eID.more_powerups, 25, 800, "PERK_3_title", "PERK_3_desc"));
			}
			
			return _perkItems;
		}
	}
	
	/// <summary>
	/// Returns null for an id with no entry, such as none or final_revenge.
	/// </summary>
	public static PerkItem GetPerkItem(eID id)
	{
		foreach(PerkItem pu in PerkItems)
		{
			if(pu.ID == id)
				return pu;
		}
		
		return null;
	}

	/// <summary>
	/// Counts perks whose required level the player has reached, or 0 when there is no player. For
	/// example, at level 12 the perks at levels 5 and 10 qualify, giving 2.
	/// </summary>
	public static int GetUnlockedPerksCount()
	{
		int count = 0;
		if(CGame.Instance.player != null)
		{
			foreach(PerkItem pu in PerkItems)
			{
				if(pu.RequiredLevel <= CGame.Instance.player.Level)
					count++;
			}
		}
		return count;
	}
}
