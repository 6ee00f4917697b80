/*
 * Checks the shop from the title menu on: where its button sits, which config files and defaults
 * it writes, which entries it lists and in what order, and how buying, selling, toggling and going
 * back change the labels and saved files. Entry labels are read by child index, with child 1 the
 * price and child 2 the count.
 */
using Example;
using System.Linq;
using FenveRia.EarnStartingItemsConsumable;
using RoR2;
using RoR2.UI;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ShopTests : PlugInTest
	{
		[Fact]
		public void LoadSetsUpThePlugInAndIndexesTheCatalogues()
		{
			Start();
			Assert.NotNull(Util.util);
			Assert.Single(FenveRia.EarnStartingItemsConsumable.Resources.resources.fonts);
			// Shop ids 0 to 16 are the 17 items and equipment ids continue from 17, so
			// allEquipmentIDs is keyed by shop id.
			Assert.Equal(17, Data.data.allItemIDs.Count);
			Assert.Equal(EquipmentIndex.CommandMissile, Data.data.allEquipmentIDs[17]);
			Assert.Contains(ItemIndex.Knurl, Data.data.bossItems);
			Assert.DoesNotContain(ItemIndex.LunarDagger, Data.data.bossItems);
			Assert.Equal(new[] { EquipmentIndex.Meteor }, Data.data.lunarEquipment);
			Assert.Equal(new[] { EquipmentIndex.AffixRed, EquipmentIndex.AffixBlue }, Data.data.eliteEquipment);
		}

		[Fact]
		public void TitleMenuShowsTheShopButtonDirectlyAboveTheUnlockablesButton()
		{
			Start();
			Transform panel = GameObject.Find("ButtonPanel (JUICED)").transform;
			string[] names = Enumerable.Range(0, panel.childCount).Select(i => panel.GetChild(i).name).ToArray();
			// The new button lands between Multiplayer and Unlockable, at sibling index 2.
			Assert.Equal(new[] { "Button, Singleplayer", "Button, Multiplayer", "Button, Item Shop", "Button, Unlockable", "Button, Settings", "Button, Quit" }, names);
			GameObject shopButton = panel.GetChild(2).gameObject;
			Assert.Equal("Consumable Shop", shopButton.transform.GetChild(0).GetComponent<HGTextMeshProUGUI>().text);
			Assert.Null(shopButton.GetComponent<ViewableTag>());
			Assert.Null(shopButton.GetComponent<ConsoleFunctions>());
			Assert.Null(shopButton.transform.GetChild(0).GetComponent<LanguageTextMeshController>());
		}

		[Fact]
		public void OpeningTheShopCreatesTheFilesAndListsUnlockedDiscoveredItemsInTierOrder()
		{
			Start("shop");
			// Opening the shop writes the default prices and multipliers and leaves the enabled,
			// show-all and credits files empty.
			Assert.Equal("40,100,400,550,750,350,750,550", Read("ItemPrices.txt"));
			Assert.Equal("2.5,1.5,2,2,4,8", Read("RewardMultipliers.txt"));
			Assert.Equal("", Read("Enabled.txt") + Read("ShowAllItems.txt") + Read("Player/ProfileCredits.txt"));
			// Only unlocked, discovered entries appear, ordered by tier rather than by id.
			Assert.Equal(new[] { 0, 1, 3, 4, 5, 7, 8, 17, 19, 20 }, Entries());
			Assert.Equal(new[] { "40 ¢", "100 ¢", "400 ¢", "550 ¢", "750 ¢", "350 ¢", "750 ¢", "550 ¢" }, new[] { 0, 3, 5, 7, 8, 17, 19, 20 }.Select(id => EntryLabel(id, 1).text));
			Assert.Equal("texSyringeIcon", GameObject.Find("Item 0").transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite.name);
			Assert.Contains("CREDITS: 0 ¢", Labels());
			Assert.Contains("Enabled", Labels());
			Assert.Contains("Back", Labels());
			Assert.Contains("LEFT CLICK to add - RIGHT CLICK to remove", Labels());
			Assert.Null(GameObject.Find("TitleMenu"));
		}

		[Fact]
		public void ShowAllItemsListsEveryItemAndEquipment()
		{
			Write("ShowAllItems.txt", "yes");
			Start("shop");
			// With everything shown, 8 follows 16, so the list order comes from tier and not from
			// id.
			Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 9, 10, 11, 12, 13, 14, 15, 16, 8, 17, 18, 19, 20, 21 }, Entries());
		}

		[Fact]
		public void BuyingTakesCreditsAndSavesThePurchase()
		{
			Write("Player/ProfileCredits.txt", "100");
			Start("shop", "buy", "0", "buy", "0");
			// Two buys at 40 each from 100 leave 20, and the count label of an owned entry has a
			// red channel of 1 against 0.25 for one not owned.
			Assert.Equal("2", EntryLabel(0, 2).text);
			Assert.Equal(1.0f, EntryLabel(0, 2).color.r);
			Assert.Equal(0.25f, EntryLabel(1, 2).color.r);
			Assert.Contains("CREDITS: 20 ¢", Labels());
			Assert.Equal("0,2", Read("Player/ItemsPurchased.txt"));

			// Item 3 costs 100, more than the 20 left, so the buy is refused and the count,
			// credits and file stay as they were.
			Program.Act("buy", "3");
			Assert.Equal("0", EntryLabel(3, 2).text);
			Assert.Contains("CREDITS: 20 ¢", Labels());
			Assert.Equal("0,2", Read("Player/ItemsPurchased.txt"));
		}

		[Fact]
		public void SellingRefundsThePrice()
		{
			Write("Player/ProfileCredits.txt", "100");
			// Only the first buy goes through (100 − 40 = 60, below item 3's price of 100), so
			// both sells meet a count of zero and leave 60.
			Start("shop", "buy", "0", "buy", "3", "sell", "3", "sell", "1");
			Assert.Equal("0", EntryLabel(3, 2).text);
			Assert.Contains("CREDITS: 60 ¢", Labels());
			Assert.Equal("0,1", Read("Player/ItemsPurchased.txt"));
		}

		[Fact]
		public void ToggleFlipsTheStateAndSavesIt()
		{
			Start("shop", "toggle");
			Assert.Contains("Disabled", Labels());
			// Disabling writes false, and enabling again writes an empty file.
			Assert.Equal("false", Read("Enabled.txt"));
			Program.Act("toggle");
			Assert.Contains("Enabled", Labels());
			Assert.Equal("", Read("Enabled.txt"));
		}

		[Fact]
		public void AnEmptyShopStillLabelsTheEnabledButton()
		{
			Start();
			// Clearing the profile's discovered pickups before the shop opens leaves it with no
			// entries.
			UserProfile.GetProfile("Player").discoveredPickups.Clear();
			Program.Act("shop");
			Assert.Empty(Entries());
			Assert.Contains("Enabled", Labels());
		}

		[Fact]
		public void WithoutTheGamesBackButtonTheShopStillOpensAndBuys()
		{
			Write("Player/ProfileCredits.txt", "100");
			Start();
			// With the game's back button prefab gone, opening and buying must still work.
			UIVanilla.uiVanilla.backButtonPrefab = null;
			Program.Act("shop", "buy", "0");
			Assert.Contains("CREDITS: 60 ¢", Labels());
			Assert.Equal("0,1", Read("Player/ItemsPurchased.txt"));
		}

		[Fact]
		public void BackReturnsToTheTitleMenu()
		{
			Start("shop", "back");
			Assert.NotNull(GameObject.Find("TitleMenu"));
			Assert.Contains("Consumable Shop", Labels());
			Assert.DoesNotContain("Back", Labels());
		}

		[Theory]
		[InlineData("1,2,3,4,5,6,7,8", new[] { "1 ¢", "2 ¢", "3 ¢", "4 ¢", "5 ¢", "6 ¢", "7 ¢", "8 ¢" })]
		[InlineData("1,2,x,4,5,6,7,8", new[] { "40 ¢", "100 ¢", "400 ¢", "550 ¢", "750 ¢", "350 ¢", "750 ¢", "550 ¢" })]
		[InlineData("1,2,3,4,5,6,7", new[] { "40 ¢", "100 ¢", "400 ¢", "550 ¢", "750 ¢", "350 ¢", "750 ¢", "550 ¢" })]
		public void ItemPricesReplaceTheDefaultsOnlyWhenTheyParse(string prices, string[] shown)
		{
			Write("ItemPrices.txt", prices);
			Start("shop");
			Assert.Equal(shown, new[] { 0, 3, 5, 7, 8, 17, 19, 20 }.Select(id => EntryLabel(id, 1).text));
		}

		[Fact]
		public void PurchasesThatAreNotAffordableOrNotUnlockedAreDroppedOnReading()
		{
			Write("Player/ProfileCredits.txt", "500");
			// Against 500 credits, 0,2 costs 80 and leaves 420; 6, 2 and 9 are not unlocked
			// entries, so they drop; 5,2 would cost 800 and drops; 3,1 costs 100 and leaves 320;
			// x,1 does not parse.
			Write("Player/ItemsPurchased.txt", "0,2\n6,1\n2,1\n9,1\n5,2\n3,1\nx,1");
			Start("shop");
			Assert.Equal(new[] { 0, 3 }, Data.data.itemsPurchased.Keys);
			Assert.Contains("CREDITS: 320 ¢", Labels());
		}
	}
}
