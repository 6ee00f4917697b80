// Stand-in for the game's own types (RoR2): a few items and equipment of each kind in the
// catalogues, the logged-in profile with its unlockables and discovered pickups, the network users
// with their characters' inventories, and the run with its hooked methods. No game is played.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
	public enum ItemIndex
	{
		/// <summary>
		/// Only these few items exist here, unlike the game's full item list.
		/// </summary>
		Syringe, Bear, Hoof, Feather, Missile, Behemoth, Clover, Knurl, LunarDagger, BoostHp,
		ExtraLifeConsumed, TonicAffliction, TempestOnKill, WarCryOnCombat, BurnNearby, CritHeal, CrippleWardOnLevel
	}

	public enum EquipmentIndex { None = -1, CommandMissile, Blackhole, Meteor, AffixRed, AffixBlue }

	public class ItemDef
	{
		public Sprite pickupIconSprite;
		public string unlockableName = "";
	}

	public class EquipmentDef
	{
		public Sprite pickupIconSprite;
		public string unlockableName = "";
		public bool isLunar;
	}

	/// <summary>Items in no tier list are boss or hidden items; BoostHp has the null icon.</summary>
	public static class ItemCatalog
	{
		public static List<ItemIndex> tier1ItemList = new List<ItemIndex> { ItemIndex.Syringe, ItemIndex.Bear, ItemIndex.Hoof };
		public static List<ItemIndex> tier2ItemList = new List<ItemIndex> { ItemIndex.Feather, ItemIndex.Missile };
		public static List<ItemIndex> tier3ItemList = new List<ItemIndex> { ItemIndex.Behemoth, ItemIndex.Clover };
		public static List<ItemIndex> lunarItemList = new List<ItemIndex> { ItemIndex.LunarDagger };

		public static IEnumerable<ItemIndex> allItems => Enum.GetValues<ItemIndex>();

		public static ItemDef GetItemDef(ItemIndex itemIndex)
		{
			// Builds a new definition on every call, whereas the game's catalogue returns the
			// definitions it stores.
			return new ItemDef
			{
				pickupIconSprite = new Sprite { name = itemIndex == ItemIndex.BoostHp ? "texNullIcon" : "tex" + itemIndex + "Icon" },
				unlockableName = itemIndex == ItemIndex.Clover ? "Items.Clover" : itemIndex == ItemIndex.Bear ? "Items.Bear" : ""
			};
		}
	}

	/// <summary>Elite equipment (the affixes) is left out of equipmentList.</summary>
	public static class EquipmentCatalog
	{
		public static List<EquipmentIndex> equipmentList = new List<EquipmentIndex> { EquipmentIndex.CommandMissile, EquipmentIndex.Blackhole, EquipmentIndex.Meteor };

		public static IEnumerable<EquipmentIndex> allEquipment => Enum.GetValues<EquipmentIndex>().Where(equipmentIndex => equipmentIndex != EquipmentIndex.None);

		public static EquipmentDef GetEquipmentDef(EquipmentIndex equipmentIndex)
		{
			return new EquipmentDef { pickupIconSprite = new Sprite { name = "tex" + equipmentIndex + "Icon" }, isLunar = equipmentIndex == EquipmentIndex.Meteor };
		}
	}

	public readonly struct PickupIndex
	{
		private readonly int value;

		public PickupIndex(ItemIndex itemIndex)
		{
			value = (int)itemIndex;
		}

		public PickupIndex(EquipmentIndex equipmentIndex)
		{
			value = 1000 + (int)equipmentIndex;
		}
	}

	public class UserProfile
	{
		private static Dictionary<string, UserProfile> profiles = new Dictionary<string, UserProfile>();

		public bool loggedIn;
		public List<string> unlockables = new List<string>();
		public List<PickupIndex> discoveredPickups = new List<PickupIndex>();

		public static List<string> GetAvailableProfileNames() => profiles.Keys.ToList();

		public static UserProfile GetProfile(string name) => profiles[name];

		public bool HasUnlockable(string unlockableName) => unlockableName == "" || unlockables.Contains(unlockableName);

		public bool HasDiscoveredPickup(PickupIndex pickupIndex) => discoveredPickups.Contains(pickupIndex);

		/// <summary>One profile, "Player", logged in: Bear unlocked, Clover not; Hoof, Blackhole,
		/// AffixBlue and the hidden items not yet discovered.</summary>
		internal static void Reset()
		{
			UserProfile player = new UserProfile { loggedIn = true, unlockables = { "Items.Bear" } };
			ItemIndex[] undiscovered = { ItemIndex.Hoof, ItemIndex.BoostHp, ItemIndex.ExtraLifeConsumed, ItemIndex.TonicAffliction, ItemIndex.TempestOnKill, ItemIndex.WarCryOnCombat, ItemIndex.BurnNearby, ItemIndex.CritHeal, ItemIndex.CrippleWardOnLevel };
			player.discoveredPickups.AddRange(ItemCatalog.allItems.Except(undiscovered).Select(itemIndex => new PickupIndex(itemIndex)));
			player.discoveredPickups.AddRange(EquipmentCatalog.allEquipment.Except(new[] { EquipmentIndex.Blackhole, EquipmentIndex.AffixBlue }).Select(equipmentIndex => new PickupIndex(equipmentIndex)));
			profiles = new Dictionary<string, UserProfile> { { "Player", player } };
		}
	}

	public class Inventory : MonoBehaviour
	{
		private Dictionary<ItemIndex, int> itemStacks = new Dictionary<ItemIndex, int>();

		public EquipmentIndex currentEquipmentIndex { get; private set; } = EquipmentIndex.None;

		public void GiveItem(ItemIndex itemIndex, int count = 1)
		{
			itemStacks[itemIndex] = GetItemCount(itemIndex) + count;
		}

		public int GetItemCount(ItemIndex itemIndex) => itemStacks.GetValueOrDefault(itemIndex);

		public void SetEquipmentIndex(EquipmentIndex newEquipmentIndex)
		{
			currentEquipmentIndex = newEquipmentIndex;
		}
	}

	public class CharacterMaster : MonoBehaviour
	{
		public Inventory inventory;

		private void Awake()
		{
			inventory = gameObject.AddComponent<Inventory>();
		}
	}

	public class PlayerCharacterMasterController : MonoBehaviour
	{
		public CharacterMaster master;
	}

	public class NetworkUser : NetworkBehaviour
	{
		public PlayerCharacterMasterController masterController;

		/// <summary>
		/// Searches the live objects on every read, whereas the game keeps this list itself.
		/// </summary>
		public static NetworkUser[] readOnlyInstancesList => FindObjectsOfType<NetworkUser>();
	}

	/// <summary>The lobby; its OnEnable runs the hooks.</summary>
	public class PreGameController : MonoBehaviour
	{
		private void OnEnable()
		{
			// The original here does nothing, so only the hooks run; the game's OnEnable sets up
			// the lobby.
			On.RoR2.PreGameController.WrapOnEnable(self => { })(this);
		}
	}

	public enum DifficultyIndex { Easy, Normal, Hard }

	public enum GameResultType { Unknown, Lost, Won }

	public class RunReport
	{
		public GameResultType gameResultType;
	}

	/// <summary>Its Start gives each network user a character master; the hooks wrap Start and
	/// OnClientGameOver.</summary>
	public class Run : MonoBehaviour
	{
		public DifficultyIndex selectedDifficulty;
		public int stageClearCount;

		private void Start()
		{
			// Apart from the hooks, Start here only gives each user a bare master, whereas the
			// game's Start sets up the whole run.
			On.RoR2.Run.WrapStart(self =>
			{
				foreach (NetworkUser networkUser in NetworkUser.readOnlyInstancesList)
				{
					GameObject masterObject = new GameObject("PlayerMaster");
					networkUser.masterController = masterObject.AddComponent<PlayerCharacterMasterController>();
					networkUser.masterController.master = masterObject.AddComponent<CharacterMaster>();
				}
			})(this);
		}

		public void OnClientGameOver(RunReport runReport)
		{
			// The original is empty here, so only the hooks do anything.
			On.RoR2.Run.WrapOnClientGameOver((self, report) => { })(this, runReport);
		}
	}

	public class EventFunctions : MonoBehaviour
	{
	}

	public class ConsoleFunctions : MonoBehaviour
	{
	}
}
