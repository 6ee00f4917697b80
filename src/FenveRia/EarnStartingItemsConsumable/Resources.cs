/*
 * Loads the plug-in's embedded asset bundle from memory and keeps its TextMeshPro fonts.
 * LoadResources also sets the static resources, and ScrollCreator's labels read fonts[0] from it,
 * so LoadResources must run before any scroll is built.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace FenveRia.EarnStartingItemsConsumable {
    public class Resources : MonoBehaviour {
        public static Resources resources;

        public List<TMP_FontAsset> fonts = new List<TMP_FontAsset>();

        public void LoadResources() {
            resources = this;

            AssetBundle assetBundle = AssetBundle.LoadFromMemory(ExamplePlugin.Properties.Resources.assets);
            fonts.AddRange(assetBundle.LoadAllAssets<TMP_FontAsset>());
        }
    }
}
