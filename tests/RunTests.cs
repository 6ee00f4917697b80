/*
 * Drives whole runs through the plug-in: each test seeds the mod's files, replays shop and run
 * actions through Program, then checks the single player's inventory and the credits and purchases
 * files. The credits file holds the balance before purchases are paid for, and a purchase is
 * charged only when a run hands it out, so a disabled run leaves both files untouched.
 */
using System.Linq;
using Example;
using FenveRia.EarnStartingItemsConsumable;
using RoR2;
using Xunit;

namespace Tests
{
	public class RunTests : PlugInTest
	{
		/// <summary>
		/// Single throws unless exactly one NetworkUser exists when this is read.
		/// </summary>
		private static Inventory Inventory() => NetworkUser.readOnlyInstancesList.Single().masterController.master.inventory;

		[Fact]
		public void ARunGivesThePurchasesAndUsesThemUp()
		{
			Write("Player/ProfileCredits.txt", "2000");
			// At the shop's default prices this comes to 2000 − (2×40 + 100 + 750 + 350) = 720,
			// and the emptied purchases file shows the run used everything.
			Start("shop", "buy", "0", "buy", "0", "buy", "3", "buy", "19", "buy", "17", "back", "run", "normal");
			Assert.Equal(2, Inventory().GetItemCount(ItemIndex.Syringe));
			Assert.Equal(1, Inventory().GetItemCount(ItemIndex.Feather));
			Assert.Equal(0, Inventory().GetItemCount(ItemIndex.Bear));
			Assert.Equal(EquipmentIndex.Meteor, Inventory().currentEquipmentIndex);
			Assert.Equal("", Read("Player/ItemsPurchased.txt"));
			Assert.Equal("720", Read("Player/ProfileCredits.txt"));
		}

		[Fact]
		public void ARunWhileDisabledGivesNothingAndKeepsThePurchases()
		{
			Write("Player/ProfileCredits.txt", "100");
			Start("shop", "buy", "0", "toggle", "run", "hard");
			Assert.Equal(0, Inventory().GetItemCount(ItemIndex.Syringe));
			Assert.Equal("0,1", Read("Player/ItemsPurchased.txt"));
			Assert.Equal("100", Read("Player/ProfileCredits.txt"));
		}

		[Theory]
		[InlineData("", "won", "normal", "5", "50")]
		[InlineData("", "obliterated", "easy", "3", "12")]
		[InlineData("1,0.7,1,1,1,9", "lost", "easy", "3", "2")]
		public void GameOverEarnsCredits(string multipliers, string result, string difficulty, string stages, string credits)
		{
			if (multipliers != "")
			{
				Write("RewardMultipliers.txt", multipliers);
			}
			Start("run", difficulty, "gameover", result, stages);
			Assert.Equal(credits, Read("Player/ProfileCredits.txt"));
		}

		[Fact]
		public void AfterARunTheTitleHasTheShopButtonAndASecondRunStartsCleanly()
		{
			Write("Player/ProfileCredits.txt", "40");
			Start("run", "easy", "gameover", "won", "4");
			Assert.Contains("Consumable Shop", Labels());
			Program.Act("shop", "buy", "0", "back", "run", "normal");
			Assert.Equal(1, Inventory().GetItemCount(ItemIndex.Syringe));
		}
	}
}
