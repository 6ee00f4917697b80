/*
 * Runs the point economy for starting items. It numbers every item and then every equipment into
 * one shared integer ID space, loads per-profile points and purchases and shared settings from
 * text files under the BepInEx config folder, and prices, filters and sorts those IDs.
 * PopulateItemCatalogues has to run before RefreshInfo, because purchases read from disk are
 * checked and priced against the ID maps. Buying and selling change userPoints and itemsPurchased
 * in memory and rewrite the purchases file at once. A points total is written only by
 * UpdateUserPoints and FinalizePurchases.
 */
using BepInEx;
using RoR2;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace FenveRia.EarnStartingItemsConsumable {
    public class Data : MonoBehaviour {
        /// <summary>
        /// Assigned inside PopulateItemCatalogues rather than at construction, so it stays unset
        /// until that call.
        /// </summary>
        public static Data data;

        public string modFolder;

        /// <summary>
        /// Forward and reverse maps between a shared ID and the game's item index. Equipment IDs
        /// continue the same counter, so an integer is in at most one of allItemIDs and
        /// allEquipmentIDs.
        /// </summary>
        public Dictionary<int, ItemIndex> allItemIDs = new Dictionary<int, ItemIndex>();
        public Dictionary<ItemIndex, int> allItemsIndexes = new Dictionary<ItemIndex, int>();
        /// <summary>
        /// Filled with every item that is in none of the tier 1, tier 2, tier 3 and lunar lists, so
        /// it is a catch-all rather than a strict boss set; GetItemPoints, GetItemTier and
        /// SortItems all rely on it.
        /// </summary>
        public List<ItemIndex> bossItems = new List<ItemIndex>();
        public Dictionary<int, EquipmentIndex> allEquipmentIDs = new Dictionary<int, EquipmentIndex>();
        public Dictionary<EquipmentIndex, int> allEquipmentIndexes = new Dictionary<EquipmentIndex, int>();
        /// <summary>
        /// Only equipment from equipmentList whose definition is lunar; any equipment missing from
        /// equipmentList goes to eliteEquipment instead.
        /// </summary>
        public List<EquipmentIndex> lunarEquipment = new List<EquipmentIndex>();
        public List<EquipmentIndex> eliteEquipment = new List<EquipmentIndex>();
        /// <summary>
        /// ItemExists rejects these items, so they are never shown and never loaded as purchases.
        /// </summary>
        private List<ItemIndex> badItems = new List<ItemIndex> { ItemIndex.ExtraLifeConsumed, ItemIndex.TonicAffliction, ItemIndex.TempestOnKill, ItemIndex.WarCryOnCombat, ItemIndex.BurnNearby, ItemIndex.CritHeal, ItemIndex.CrippleWardOnLevel };

        /// <summary>
        /// Default prices, replaced by ItemPrices.txt when it holds eight valid integers; the file
        /// lists them in this same field order.
        /// </summary>
        private int tier1Price = 40;
        private int tier2Price = 100;
        private int tier3Price = 400;
        private int bossPrice = 550;
        private int lunarPrice = 750;
        private int equipmentPrice = 350;
        private int lunarEquipmentPrice = 750;
        private int eliteEquipmentPrice = 550;

        /// <summary>
        /// The award uses one result factor times one difficulty factor; UpdateUserPoints shows a
        /// worked total.
        /// </summary>
        private float winMultiplier = 2.5f;
        private float lossMultiplier = 1.5f;
        private float obliterateMultiplier = 2f;
        private float easyMultiplier = 2f;
        private float normalMultiplier = 4f;
        private float hardMultiplier = 8f;

        /// <summary>
        /// -1 means not loaded yet; GetUserPoints turns it into 0 before returning.
        /// </summary>
        public int userPoints = -1;
        /// <summary>
        /// Maps a shared ID to how many of it the current profile has bought.
        /// </summary>
        public Dictionary<int, int> itemsPurchased = new Dictionary<int, int>();
        /// <summary>
        /// Name of the logged-in profile, also used as the subfolder for the per-profile files.
        /// </summary>
        public string userProfile = "";

        public string developerName = "FenveRia";
        public string modName = "Earn Starting Items Consumable";
        public string modNameMultiline = "Earn Starting Items\nConsumable";

        /// <summary>
        /// ProfileCredits.txt and ItemsPurchased.txt live in the profile subfolder; the other files
        /// sit in the mod folder and are shared by all profiles.
        /// </summary>
        private string userPointsFile = "ProfileCredits.txt";
        private string itemPricesFile = "ItemPrices.txt";
        private string itemsPurchasedFile = "ItemsPurchased.txt";
        private string showAllItemsFile = "ShowAllItems.txt";
        private string enabledFile = "Enabled.txt";
        private string rewardMultipliersFile = "RewardMultipliers.txt";
        private bool showAllItems = false;
        public bool modEnabled = true;

        /// <summary>
        /// Call this only once: Dictionary.Add throws on keys that are already present, so a second
        /// call would fail on the first item.
        /// </summary>
        public void PopulateItemCatalogues() {
            data = this;

            // One counter runs through the items and then the equipment. Example: with 3 items and
            // 2 equipment, the items get IDs 0 to 2 and the equipment gets 3 to 4.
            int counter = 0;
            foreach (ItemIndex itemIndex in ItemCatalog.allItems) {
                allItemIDs.Add(counter, itemIndex);
                allItemsIndexes.Add(itemIndex, counter);
                if (!ItemCatalog.tier1ItemList.Contains(itemIndex) && !ItemCatalog.tier2ItemList.Contains(itemIndex) && !ItemCatalog.tier3ItemList.Contains(itemIndex) && !ItemCatalog.lunarItemList.Contains(itemIndex)) {
                    bossItems.Add(itemIndex);
                }
                counter++;
            }

            foreach (EquipmentIndex equipmentIndex in EquipmentCatalog.allEquipment) {
                allEquipmentIDs.Add(counter, equipmentIndex);
                allEquipmentIndexes.Add(equipmentIndex, counter);
                // Equipment outside equipmentList counts as elite. Of the listed equipment, only
                // the lunar ones are tracked separately; the rest are priced as plain equipment.
                if (!EquipmentCatalog.equipmentList.Contains(equipmentIndex)) {
                    eliteEquipment.Add(equipmentIndex);
                } else {
                    if (EquipmentCatalog.GetEquipmentDef(equipmentIndex).isLunar) {
                        lunarEquipment.Add(equipmentIndex);
                    }
                }
                counter++;
            }
        }

        /// <summary>
        /// Directory.CreateDirectory also creates missing parent folders, so one call makes both
        /// the mod folder and the profile subfolder.
        /// </summary>
        public void MakeDirectoryExist() {
            if (!System.IO.Directory.Exists(Paths.BepInExRootPath + "/config/" + modFolder + "/" + userProfile)) {
                System.IO.Directory.CreateDirectory(Paths.BepInExRootPath + "/config/" + modFolder + "/" + userProfile);
            }
        }

        /// <summary>
        /// The order matters. The profile must be known before the directory and the per-profile
        /// paths are built. showAllItems, userPoints and the prices must all be loaded before
        /// GetItemsPurchased, which checks unlocks and deducts each loaded purchase from the
        /// points.
        /// </summary>
        public void RefreshInfo() {
            // modFolder contains a slash, so on disk it nests as two folders.
            modFolder = developerName + "/" + modName;

            GetUserProfileID();
            MakeDirectoryExist();
            GetEnabled();
            GetShowAllItems();
            GetUserPoints();
            GetRewardMultipliers();
            GetItemPrices();
            GetItemsPurchased();
        }

        /// <summary>
        /// If several profiles are logged in, the last one listed wins; if none is, userProfile
        /// keeps its previous value.
        /// </summary>
        void GetUserProfileID() {
            List<string> availableProfileNames = UserProfile.GetAvailableProfileNames();
            foreach (string userProfileName in availableProfileNames) {
                if (UserProfile.GetProfile(userProfileName).loggedIn) {
                    userProfile = userProfileName;
                }
            }
        }

        /// <summary>
        /// Any non-empty content disables the mod, whatever the text says. A missing file is
        /// created empty, which means enabled.
        /// </summary>
        void GetEnabled() {
            string filePath = Paths.BepInExRootPath + "/config/" + modFolder + "/" + enabledFile;
            modEnabled = true;
            if (File.Exists(filePath)) {
                StreamReader streamReader = new StreamReader(filePath);
                string textString = streamReader.ReadToEnd();
                streamReader.Close();
                if (!string.IsNullOrEmpty(textString)) {
                    modEnabled = false;
                }
            } else {
                StreamWriter streamWriter = new StreamWriter(filePath, false);
                streamWriter.Write("");
                streamWriter.Close();
            }
        }

        /// <summary>
        /// Any non-empty content turns on showAllItems, which makes UnlockedItem skip the profile
        /// checks; a missing file is created empty.
        /// </summary>
        void GetShowAllItems() {
            string filePath = Paths.BepInExRootPath + "/config/" + modFolder + "/" + showAllItemsFile;
            showAllItems = false;
            if (File.Exists(filePath)) {
                StreamReader streamReader = new StreamReader(filePath);
                string textString = streamReader.ReadToEnd();
                streamReader.Close();
                if (!string.IsNullOrEmpty(textString)) {
                    showAllItems = true;
                }
            } else {
                StreamWriter streamWriter = new StreamWriter(filePath, false);
                streamWriter.Write("");
                streamWriter.Close();
            }
        }

        /// <summary>
        /// A missing or empty file gives 0. Text that does not parse also gives 0, because
        /// int.TryParse writes 0 on failure. A file holding exactly -1 is read as 0 by the check
        /// below.
        /// </summary>
        void GetUserPoints() {
            string filePath = Paths.BepInExRootPath + "/config/" + modFolder + "/" + userProfile + "/" + userPointsFile;
            userPoints = -1;
            if (File.Exists(filePath)) {
                StreamReader streamReader = new StreamReader(filePath);
                string textString = streamReader.ReadToEnd();
                streamReader.Close();
                if (!string.IsNullOrEmpty(textString)) {
                    int.TryParse(textString, out userPoints);
                }
            } else {
                StreamWriter streamWriter = new StreamWriter(filePath, false);
                streamWriter.Write("");
                streamWriter.Close();
            }
            if (userPoints == -1) {
                userPoints = 0;
            }
        }

        /// <summary>
        /// Needs exactly eight comma-separated integers in the field order of the defaults; any
        /// other count, or one field that fails to parse, keeps every current price. int.TryParse
        /// accepts surrounding whitespace, so "40, 100" is fine. A missing file is written with the
        /// current prices, e.g. 40,100,400,550,750,350,750,550 on first run.
        /// </summary>
        void GetItemPrices() {
            string filePath = Paths.BepInExRootPath + "/config/" + modFolder + "/" + itemPricesFile;
            if (File.Exists(filePath)) {
                StreamReader streamReader = new StreamReader(filePath);
                string textString = streamReader.ReadToEnd();
                streamReader.Close();
                if (!string.IsNullOrEmpty(textString)) {
                    string[] stringSplit = textString.Split(',');
                    if (stringSplit.Length == 8) {
                        List<int> numbersGathered = new List<int>();
                        bool convertedSuccessfully = true;
                        foreach (string numberGathered in stringSplit) {
                            int convertedNumber = 0;
                            convertedSuccessfully = int.TryParse(numberGathered, out convertedNumber);
                            // Negative prices are clamped to 0.
                            numbersGathered.Add(Mathf.Max(0, convertedNumber));
                            // Stopping at the first failure leaves numbersGathered short, but it
                            // is then never read because convertedSuccessfully is false.
                            if (!convertedSuccessfully) {
                                break;
                            }
                        }
                        if (convertedSuccessfully) {
                            tier1Price = numbersGathered[0];
                            tier2Price = numbersGathered[1];
                            tier3Price = numbersGathered[2];
                            bossPrice = numbersGathered[3];
                            lunarPrice = numbersGathered[4];
                            equipmentPrice = numbersGathered[5];
                            lunarEquipmentPrice = numbersGathered[6];
                            eliteEquipmentPrice = numbersGathered[7];
                        }
                    }
                }
            } else {
                StreamWriter streamWriter = new StreamWriter(filePath, false);
                streamWriter.Write(tier1Price.ToString() + "," + tier2Price.ToString() + "," + tier3Price.ToString() + "," + bossPrice.ToString() + "," + lunarPrice.ToString() + "," + equipmentPrice.ToString() + "," + lunarEquipmentPrice.ToString() + "," + eliteEquipmentPrice.ToString());
                streamWriter.Close();
            }
        }

        /// <summary>
        /// Rebuilds the purchases from "id,count" lines and charges each one against userPoints, so
        /// the points in memory end up net of what is already bought. A line is skipped if a number
        /// fails to parse, ItemExists rejects the ID, the ID is not unlocked, the ID already
        /// appeared earlier in the file, or the line costs more than the points left.
        /// </summary>
        void GetItemsPurchased() {
            itemsPurchased.Clear();

            string filePath = Paths.BepInExRootPath + "/config/" + modFolder + "/" + userProfile + "/" + itemsPurchasedFile;
            if (File.Exists(filePath)) {
                StreamReader streamReader = new StreamReader(filePath);

                List<string> textStrings = new List<string>();
                while (streamReader.Peek() >= 0) {
                    textStrings.Add(streamReader.ReadLine());
                }
                streamReader.Close();

                foreach (string textString in textStrings) {
                    if (!string.IsNullOrEmpty(textString)) {
                        string[] stringSplit = textString.Split(',');
                        // Fields after the second are ignored.
                        if (stringSplit.Length > 1) {
                            int convertedID = 0;
                            int convertedAmount = 0;
                            bool parsedID = int.TryParse(stringSplit[0], out convertedID);
                            bool parsedAmount = int.TryParse(stringSplit[1], out convertedAmount);
                            if (parsedID && parsedAmount) {
                                if (ItemExists(convertedID)) {
                                    if (UnlockedItem(convertedID)) {
                                        if (!itemsPurchased.ContainsKey(convertedID)) {
                                            // The whole line is charged or dropped. Example: with
                                            // 100 points and a tier-1 price of 40, the line "5,3"
                                            // for a tier-1 item costs 120 and is dropped entirely,
                                            // not cut down to 2.
                                            if (userPoints >= GetItemPoints(convertedID) * convertedAmount) {
                                                itemsPurchased.Add(convertedID, convertedAmount);
                                                userPoints -= GetItemPoints(convertedID) * convertedAmount;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same rules as GetItemPrices, with six floats instead of eight integers. They
        /// are parsed and written in invariant culture, so a period is the decimal mark whatever
        /// the system locale.
        /// </summary>
        void GetRewardMultipliers() {
            string filePath = Paths.BepInExRootPath + "/config/" + modFolder + "/" + rewardMultipliersFile;
            if (File.Exists(filePath)) {
                StreamReader streamReader = new StreamReader(filePath);
                string textString = streamReader.ReadToEnd();
                streamReader.Close();
                if (!string.IsNullOrEmpty(textString)) {
                    string[] stringSplit = textString.Split(',');
                    if (stringSplit.Length == 6) {
                        List<float> numbersGathered = new List<float>();
                        bool convertedSuccessfully = true;
                        foreach (string numberGathered in stringSplit) {
                            float convertedNumber = 0f;
                            convertedSuccessfully = float.TryParse(numberGathered, NumberStyles.Float, CultureInfo.InvariantCulture, out convertedNumber);
                            numbersGathered.Add(Mathf.Max(0f, convertedNumber));
                            if (!convertedSuccessfully) {
                                break;
                            }
                        }
                        if (convertedSuccessfully) {
                            winMultiplier = numbersGathered[0];
                            lossMultiplier = numbersGathered[1];
                            obliterateMultiplier = numbersGathered[2];
                            easyMultiplier = numbersGathered[3];
                            normalMultiplier = numbersGathered[4];
                            hardMultiplier = numbersGathered[5];
                        }
                    }
                }
            } else {
                StreamWriter streamWriter = new StreamWriter(filePath, false);
                streamWriter.Write(winMultiplier.ToString(CultureInfo.InvariantCulture) + "," + lossMultiplier.ToString(CultureInfo.InvariantCulture) + "," + obliterateMultiplier.ToString(CultureInfo.InvariantCulture) + "," + easyMultiplier.ToString(CultureInfo.InvariantCulture) + "," + normalMultiplier.ToString(CultureInfo.InvariantCulture) + "," + hardMultiplier.ToString(CultureInfo.InvariantCulture));
                streamWriter.Close();
            }
        }

        /// <summary>
        /// An ID counts only if its definition has an icon sprite that is not named texNullIcon,
        /// and an item must also be absent from badItems. IDs in neither map return false.
        /// </summary>
        public bool ItemExists(int itemID) {
            if (allItemIDs.ContainsKey(itemID)) {
                if (ItemCatalog.GetItemDef(allItemIDs[itemID]).pickupIconSprite != null && ItemCatalog.GetItemDef(allItemIDs[itemID]).pickupIconSprite.name != "texNullIcon") {
                    if (!badItems.Contains(allItemIDs[itemID])) {
                        return true;
                    }
                }
            } else if (allEquipmentIDs.ContainsKey(itemID)) {
                if (EquipmentCatalog.GetEquipmentDef(allEquipmentIDs[itemID]).pickupIconSprite != null && EquipmentCatalog.GetEquipmentDef(allEquipmentIDs[itemID]).pickupIconSprite.name != "texNullIcon") {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// showAllItems bypasses the profile. Otherwise the logged-in profile needs both the
        /// unlockable and a discovered pickup. Unknown IDs return false.
        /// </summary>
        public bool UnlockedItem(int itemID) {
            if (allItemIDs.ContainsKey(itemID)) {
                if (showAllItems) {
                    return true;
                }
                if (UserProfile.GetProfile(userProfile).HasUnlockable(ItemCatalog.GetItemDef(allItemIDs[itemID]).unlockableName)) {
                    if (UserProfile.GetProfile(userProfile).HasDiscoveredPickup(new PickupIndex(allItemIDs[itemID]))) {
                        return true;
                    }
                }
            } else if (allEquipmentIDs.ContainsKey(itemID)) {
                if (showAllItems) {
                    return true;
                }
                if (UserProfile.GetProfile(userProfile).HasUnlockable(EquipmentCatalog.GetEquipmentDef(allEquipmentIDs[itemID]).unlockableName)) {
                    if (UserProfile.GetProfile(userProfile).HasDiscoveredPickup(new PickupIndex(allEquipmentIDs[itemID]))) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks run in a fixed order and the first match wins. Lunar equipment is checked before
        /// equipmentList because lunar equipment is drawn from that list and would otherwise get
        /// the plain equipment price. An ID that matches nothing costs 1000.
        /// </summary>
        public int GetItemPoints(int itemID) {
            if (allItemIDs.ContainsKey(itemID)) {
                if (ItemCatalog.tier1ItemList.Contains(allItemIDs[itemID])) {
                    return tier1Price;
                }
                if (ItemCatalog.tier2ItemList.Contains(allItemIDs[itemID])) {
                    return tier2Price;
                }
                if (ItemCatalog.tier3ItemList.Contains(allItemIDs[itemID])) {
                    return tier3Price;
                }
                if (bossItems.Contains(allItemIDs[itemID])) {
                    return bossPrice;
                }
                if (ItemCatalog.lunarItemList.Contains(allItemIDs[itemID])) {
                    return lunarPrice;
                }
            } else if (allEquipmentIDs.ContainsKey(itemID)) {
                if (lunarEquipment.Contains(allEquipmentIDs[itemID])) {
                    return lunarEquipmentPrice;
                }
                if (EquipmentCatalog.equipmentList.Contains(allEquipmentIDs[itemID])) {
                    return equipmentPrice;
                }
                if (eliteEquipment.Contains(allEquipmentIDs[itemID])) {
                    return eliteEquipmentPrice;
                }
            }
            return 1000;
        }

        /// <summary>
        /// Returns a display tier using the same order as GetItemPoints: tiers 1 to 3 give 0 to 2,
        /// boss items give 3, lunar items and lunar equipment share 4, and other equipment and
        /// unknown IDs give 5.
        /// </summary>
        public int GetItemTier(int givenID) {
            if (allItemIDs.ContainsKey(givenID)) {
                if (ItemCatalog.tier1ItemList.Contains(allItemIDs[givenID])) {
                    return 0;
                }
                if (ItemCatalog.tier2ItemList.Contains(allItemIDs[givenID])) {
                    return 1;
                }
                if (ItemCatalog.tier3ItemList.Contains(allItemIDs[givenID])) {
                    return 2;
                }
                if (bossItems.Contains(allItemIDs[givenID])) {
                    return 3;
                }
                if (ItemCatalog.lunarItemList.Contains(allItemIDs[givenID])) {
                    return 4;
                }
            } else if (allEquipmentIDs.ContainsKey(givenID)) {
                if (lunarEquipment.Contains(allEquipmentIDs[givenID])) {
                    return 4;
                }
                return 5;
            }
            return 5;
        }

        /// <summary>
        /// With too few points nothing changes. Otherwise one unit's price is deducted and the
        /// count rises by one. The purchases file is rewritten but the points are not;
        /// GetItemsPurchased re-derives the deduction from that file on the next load.
        /// </summary>
        public void BuyItem(int itemID) {
            if (userPoints >= GetItemPoints(itemID)) {
                if (!itemsPurchased.ContainsKey(itemID)) {
                    itemsPurchased.Add(itemID, 0);
                }

                itemsPurchased[itemID] += 1;
                userPoints -= GetItemPoints(itemID);
                MakeDirectoryExist();
                SaveItemsPurchased();
                UIDrawer.uiDrawer.Refresh();
            }
        }

        /// <summary>
        /// Refunds the current price, so a price change between buying and selling alters the net
        /// result.
        /// </summary>
        public void SellItem(int itemID) {
            if (itemsPurchased.ContainsKey(itemID)) {
                itemsPurchased[itemID] -= 1;

                // Removing a zero count keeps the file free of "id,0" lines.
                if (itemsPurchased[itemID] == 0) {
                    itemsPurchased.Remove(itemID);
                }

                userPoints += GetItemPoints(itemID);
                MakeDirectoryExist();
                SaveItemsPurchased();
                UIDrawer.uiDrawer.Refresh();
            }
        }

        /// <summary>
        /// Writes one "id,count" line per entry and trims the final newline. An empty dictionary
        /// writes an empty file, which GetItemsPurchased reads as no purchases.
        /// </summary>
        void SaveItemsPurchased() {
            string itemsPurchasedString = "";
            foreach (int thisItemID in itemsPurchased.Keys) {
                itemsPurchasedString = itemsPurchasedString + thisItemID.ToString() + "," + itemsPurchased[thisItemID] + "\n";
            }
            if (itemsPurchasedString.Length > 0) {
                itemsPurchasedString = itemsPurchasedString.Substring(0, itemsPurchasedString.Length - 1);
            }

            string filePath = Paths.BepInExRootPath + "/config/" + modFolder + "/" + userProfile + "/" + itemsPurchasedFile;
            StreamWriter streamWriter = new StreamWriter(filePath, false);
            streamWriter.Write(itemsPurchasedString);
            streamWriter.Close();
        }

        /// <summary>
        /// Returns the given IDs grouped by category: tier 1, tier 2, tier 3, boss, lunar items,
        /// plain equipment, lunar equipment, then elite equipment, each group in its list's order.
        /// IDs found in none of these lists are dropped. Each pass scans givenItems with Contains
        /// for every catalogue entry.
        /// </summary>
        public List<int> SortItems(List<int> givenItems) {
            List<int> newList = new List<int>();
            foreach (ItemIndex thisItem in ItemCatalog.tier1ItemList) {
                if (givenItems.Contains(allItemsIndexes[thisItem])) {
                    newList.Add(allItemsIndexes[thisItem]);
                }
            }
            foreach (ItemIndex thisItem in ItemCatalog.tier2ItemList) {
                if (givenItems.Contains(allItemsIndexes[thisItem])) {
                    newList.Add(allItemsIndexes[thisItem]);
                }
            }
            foreach (ItemIndex thisItem in ItemCatalog.tier3ItemList) {
                if (givenItems.Contains(allItemsIndexes[thisItem])) {
                    newList.Add(allItemsIndexes[thisItem]);
                }
            }
            foreach (ItemIndex thisItem in bossItems) {
                if (givenItems.Contains(allItemsIndexes[thisItem])) {
                    newList.Add(allItemsIndexes[thisItem]);
                }
            }
            foreach (ItemIndex thisItem in ItemCatalog.lunarItemList) {
                if (givenItems.Contains(allItemsIndexes[thisItem])) {
                    newList.Add(allItemsIndexes[thisItem]);
                }
            }
            foreach (EquipmentIndex thisEquipment in EquipmentCatalog.equipmentList) {
                // Lunar equipment is skipped here so it appears in the next pass instead.
                if (givenItems.Contains(allEquipmentIndexes[thisEquipment]) && !lunarEquipment.Contains(thisEquipment)) {
                    newList.Add(allEquipmentIndexes[thisEquipment]);
                }
            }
            foreach (EquipmentIndex thisEquipment in lunarEquipment) {
                if (givenItems.Contains(allEquipmentIndexes[thisEquipment])) {
                    newList.Add(allEquipmentIndexes[thisEquipment]);
                }
            }
            foreach (EquipmentIndex thisEquipment in eliteEquipment) {
                if (givenItems.Contains(allEquipmentIndexes[thisEquipment])) {
                    newList.Add(allEquipmentIndexes[thisEquipment]);
                }
            }
            return newList;
        }

        /// <summary>
        /// Flips the flag, persists it, and redraws the UI so the change shows at once.
        /// </summary>
        public void ToggleEnabled() {
            modEnabled = !modEnabled;
            SaveEnabled();
            UIDrawer.uiDrawer.Refresh();
        }

        /// <summary>
        /// Enabled writes an empty file and disabled writes "false"; GetEnabled only tests for
        /// emptiness, so the word itself is never read.
        /// </summary>
        void SaveEnabled() {
            string enabledString = "";
            if (!modEnabled) {
                enabledString = "false";
            }

            string filePath = Paths.BepInExRootPath + "/config/" + modFolder + "/" + enabledFile;
            StreamWriter streamWriter = new StreamWriter(filePath, false);
            streamWriter.Write(enabledString);
            streamWriter.Close();
        }

        /// <summary>
        /// Points earned = floor(stages cleared × result factor × difficulty factor). Example with
        /// the defaults: a won Normal run with 5 stages gives 5 × 2.5 × 4 = 50. An Unknown result
        /// uses the obliterate factor; any other result or difficulty leaves its factor at 1.
        /// </summary>
        public void UpdateUserPoints(Run run, RunReport runReport) {
            float multiplier = 1f;
            if (runReport.gameResultType == GameResultType.Won) {
                multiplier *= winMultiplier;
            } else if (runReport.gameResultType == GameResultType.Lost) {
                multiplier *= lossMultiplier;
            } else if (runReport.gameResultType == GameResultType.Unknown) {
                multiplier *= obliterateMultiplier;
            }

            if (run.selectedDifficulty == DifficultyIndex.Easy) {
                multiplier *= easyMultiplier;
            } else if (run.selectedDifficulty == DifficultyIndex.Normal) {
                multiplier *= normalMultiplier;
            } else if (run.selectedDifficulty == DifficultyIndex.Hard) {
                multiplier *= hardMultiplier;
            }

            // Reloads the saved total first, so the award is added to the value on disk rather
            // than to the in-memory value that GetItemsPurchased reduced.
            GetUserPoints();
            // FloorToInt drops the fraction, e.g. 3 stages × 2.5 gives 7.
            userPoints += Mathf.FloorToInt(run.stageClearCount * multiplier);
            SaveUserPoints();
        }

        void SaveUserPoints() {
            string filePath = Paths.BepInExRootPath + "/config/" + modFolder + "/" + userProfile + "/" + userPointsFile;
            StreamWriter streamWriter = new StreamWriter(filePath, false);
            streamWriter.Write(userPoints.ToString());
            streamWriter.Close();
        }

        /// <summary>
        /// Saves userPoints, which already has the purchases deducted, then empties the purchase
        /// list and saves it. After this the spent points stay spent, and nothing remains to sell
        /// back.
        /// </summary>
        public void FinalizePurchases() {
            SaveUserPoints();
            itemsPurchased.Clear();
            SaveItemsPurchased();
        }
    }
}
