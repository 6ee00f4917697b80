/*
 * Holds only a static slot for a Util instance, with no behaviour.
 */
using UnityEngine;

namespace FenveRia.EarnStartingItemsConsumable {
    public class Util : MonoBehaviour {
        public static Util util;
    }
}
