/*
 * Collects on the server the items each user bought and gives them to that user's character once
 * both have arrived. On the client, SendItems sends one message per purchased item and then an end
 * marker whose item id is -1. The handler registered in Start adds each message's count into items
 * and, on the marker, sets the first status flag. SetCharacterMaster sets the second flag. Either
 * path then calls GiveItems, which gives only when both flags are set and the third is not, so the
 * two may come in either order and the items are given once. The handler and SetCharacterMaster
 * index status and items directly, so an entry must already exist for the netId; ClearItems
 * empties all three maps.
 */
using MiniRpcLib;
using MiniRpcLib.Action;
using RoR2;
using System.Collections.Generic;
using UnityEngine;

namespace FenveRia.EarnStartingItemsConsumable {
    public class GameManager : MonoBehaviour {
        // Keyed by the user's netId. The flags are: all items received, character master known, items given.
        public Dictionary<uint, List<bool>> status = new Dictionary<uint, List<bool>>();
        /// <summary>
        /// Per netId, a map from item id to the number bought.
        /// </summary>
        public Dictionary<uint, Dictionary<int, int>> items = new Dictionary<uint, Dictionary<int, int>>();
        private Dictionary<uint, CharacterMaster> characterMasters = new Dictionary<uint, CharacterMaster>();

        private IRpcAction<ItemPurchased> itemPurchasedAction;

        void Start() {
            itemPurchasedAction = EarnStartingItemsConsumable.earnStartingItemsConsumable.miniRPC.RegisterAction(Target.Server, (NetworkUser user, ItemPurchased itemPurchased) => {
                if (itemPurchased.itemID == -1) {
                    status[itemPurchased.connectionID][0] = true;
                } else {
                    Dictionary<int, int> userItems = items[itemPurchased.connectionID];
                    // Repeated messages for one id add up: counts 2 and then 3 give 5.
                    userItems[itemPurchased.itemID] = userItems.GetValueOrDefault(itemPurchased.itemID) + itemPurchased.itemCount;
                }
                GiveItems(itemPurchased.connectionID);
            });
        }

        public void SetCharacterMaster(uint netId, CharacterMaster characterMaster) {
            characterMasters[netId] = characterMaster;
            status[netId][1] = true;
            GiveItems(netId);
        }

        void GiveItems(uint netId) {
            if (status[netId][0] && status[netId][1] && !status[netId][2]) {
                Inventory inventory = characterMasters[netId].inventory;
                // Ids that are not items set the equipment slot, so when several equipment ids are
                // sent, the last one in sorted order is the one kept.
                foreach (int itemID in Data.data.SortItems(new List<int>(items[netId].Keys))) {
                    // Any id missing from allItemIDs is taken as equipment; an id found in neither
                    // map throws.
                    if (Data.data.allItemIDs.ContainsKey(itemID)) {
                        inventory.GiveItem(Data.data.allItemIDs[itemID], items[netId][itemID]);
                    } else {
                        inventory.SetEquipmentIndex(Data.data.allEquipmentIDs[itemID]);
                    }
                }
                status[netId][2] = true;
            }
        }

        public void SendItems(uint netId) {
            Data.data.RefreshInfo();
            if (Data.data.modEnabled) {
                foreach (int itemID in Data.data.itemsPurchased.Keys) {
                    itemPurchasedAction.Invoke(new ItemPurchased(itemID, Data.data.itemsPurchased[itemID], netId));
                }
                // Runs after every purchase message has been sent, and only when the mod is
                // enabled.
                Data.data.FinalizePurchases();
            }
            // The end marker is sent even when the mod is disabled, so the server still marks the
            // user done and gives an empty list.
            itemPurchasedAction.Invoke(new ItemPurchased(givenConnectionID: netId));
        }

        public void ClearItems() {
            status.Clear();
            items.Clear();
            characterMasters.Clear();
        }
    }
}
