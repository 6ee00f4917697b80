/*
 * Network message carrying an item ID, a count and a connection ID. Serialize and Deserialize must
 * handle the fields in the same order and types (int, int, uint), or values land in the wrong
 * fields. The defaulted constructor lets it be created without arguments.
 */
using UnityEngine.Networking;

namespace FenveRia.EarnStartingItemsConsumable {
    public class ItemPurchased : MessageBase {
        public int itemID;
        public int itemCount;
        public uint connectionID;

        public ItemPurchased(int givenItemID = -1, int givenItemCount = 0, uint givenConnectionID = 0) {
            this.itemID = givenItemID;
            this.itemCount = givenItemCount;
            this.connectionID = givenConnectionID;
        }

        public override void Serialize(NetworkWriter writer) {
            writer.Write(itemID);
            writer.Write(itemCount);
            writer.Write(connectionID);
        }

        public override void Deserialize(NetworkReader reader) {
            itemID = reader.ReadInt32();
            itemCount = reader.ReadInt32();
            connectionID = reader.ReadUInt32();
        }

        public override string ToString() {
            return string.Format("ItemPurchased: {0}, {1}, {2}", itemID, itemCount, connectionID);
        }
    }
}
