/*
 * BepInEx plugin entry point. On Start it builds the shared helpers once and then hooks game
 * events. At each run start the server reloads Data and registers every network user with the game
 * manager, while each client sends its local player's items. At client game over, points are
 * awarded before the game's own handler runs. Enabling the pre-game controller clears queued
 * items; loading the title scene clears them and rebuilds the menu UI.
 */
using BepInEx;
using MiniRpcLib;
using R2API.Utils;
using RoR2;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

namespace FenveRia.EarnStartingItemsConsumable {
    [BepInDependency("dev.wildbook.libminirpc")]
    [BepInDependency("com.bepis.r2api")]
    [BepInPlugin("com.FenveRia.EarnStartingItemsConsumable", "EarnStartingItemsConsumable", "1.0")]
    [R2APISubmoduleDependency("PrefabAPI")]
    public class EarnStartingItemsConsumable : BaseUnityPlugin {
        public static EarnStartingItemsConsumable earnStartingItemsConsumable;

        Data data = new Data();
        UIDrawer uiDrawer = new UIDrawer();
        UIVanilla uiVanilla = new UIVanilla();
        Util util;
        GameManager gameManager;
        public MiniRpcInstance miniRPC;
        Resources resources = new Resources();

        private string guid = "FenveRiaEarnStartingItemsConsumable";

        void OnceSetup() {
            earnStartingItemsConsumable = this;

            miniRPC = MiniRpc.CreateInstance(guid);

            // Util and GameManager are added as components on the plugin's GameObject, unlike the
            // other helpers, which are created with new.
            util = gameObject.AddComponent<Util>();
            Util.util = util;
            gameManager = gameObject.AddComponent<GameManager>();
            resources.LoadResources();

            // Must precede any RefreshInfo, which the Run.Start hook and OpenStartingItems call.
            data.PopulateItemCatalogues();

            SceneLoadSetup();
        }

        void Start() {
            OnceSetup();

            On.RoR2.PreGameController.OnEnable += (orig, self) => {
                gameManager.ClearItems();
                orig(self);
            };

            SceneManager.sceneLoaded += (scene, mode) => {
                if (scene.name == "title") {
                    gameManager.ClearItems();
                    SceneLoadSetup();
                }
            };

            On.RoR2.Run.Start += (orig, run) => {
                orig(run);

                if (NetworkServer.active) {
                    data.RefreshInfo();
                    foreach (NetworkUser thisUser in NetworkUser.readOnlyInstancesList) {
                        // Each user is keyed by network ID with three false flags, an empty item
                        // map and its character master.
                        gameManager.status.Add(thisUser.netId.Value, new List<bool> { false, false, false });
                        gameManager.items.Add(thisUser.netId.Value, new Dictionary<int, int>());
                        gameManager.SetCharacterMaster(thisUser.netId.Value, thisUser.masterController.master);
                    }
                }
                if (NetworkClient.active) {
                    foreach (NetworkUser thisUser in NetworkUser.readOnlyInstancesList) {
                        if (thisUser.isLocalPlayer) {
                            gameManager.SendItems(thisUser.netId.Value);
                        }
                    }
                }
            };

            On.RoR2.Run.OnClientGameOver += (orig, run, runReport) => {
                // Awarded before orig, so the new total is on disk before the game handles the
                // game over.
                data.UpdateUserPoints(run, runReport);
                orig(run, runReport);
            };
        }

        void SceneLoadSetup() {
            uiDrawer.CreateCanvas();
            uiVanilla.GetObjectsFromScene();
            uiVanilla.CreateMenuButton();
        }

        public void SetMenuStartingItems() {
            uiVanilla.menuController.SetDesiredMenuScreen(uiDrawer.startingItems);
        }

        public void SetMenuTitle() {
            uiVanilla.menuController.SetDesiredMenuScreen(uiVanilla.mainMenu);
        }

        /// <summary>
        /// Rereads the files first, so the menu shows the current profile and any edits made to the
        /// text files.
        /// </summary>
        public void OpenStartingItems() {
            data.RefreshInfo();
            uiDrawer.DrawUI();
        }
    }
}
