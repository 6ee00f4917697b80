/*
 * Finds the game's own menu objects in the loaded scene and adds a shop entry to the title menu.
 * GetObjectsFromScene must run first. It walks canvases by exact object names to find the title
 * screen, the unlockables menu's back button that UIDrawer clones, the single-player button used
 * as a template, and the unlockables button's position. CreateMenuButton then copies the template
 * into the same panel and points its click at SetMenuStartingItems.
 */
using RoR2;
using UnityEngine;
using UnityEngine.UI;
using R2API.Utils;
using RoR2.UI;
using RoR2.UI.MainMenu;
using UnityEngine.Events;

namespace FenveRia.EarnStartingItemsConsumable
{
	public class UIVanilla : MonoBehaviour
	{
		public static UIVanilla uiVanilla;
		public GameObject backButtonPrefab;

		private GameObject singleplayerButtonPrefab;
		/// <summary>
		/// Sibling index of "Button, Unlockable". It stays 0 if that button is not found, which
		/// puts the new button first in the panel.
		/// </summary>
		private int logbookIndex = 0;

		public MainMenuController menuController;
		public BaseMainMenuScreen mainMenu;

		public void GetObjectsFromScene()
		{
			uiVanilla = this;
			menuController = (MainMenuController)FindObjectOfType(typeof(MainMenuController));
			Canvas[] canvases = FindObjectsOfType<Canvas>();
			// Matching is by exact name at fixed depths, and if several objects match, the last
			// one found wins.
			foreach (Canvas canvas in canvases)
			{
				if (canvas.name == "TitleMenu")
				{
					mainMenu = canvas.GetComponent<BaseMainMenuScreen>();
				}
				if (canvas.name == "UnlockablesMenu")
				{
					for (int i = 0; i < canvas.transform.childCount; i++)
					{
						if (canvas.transform.GetChild(i).name == "StatsAndAchievementsPanel")
						{
							for (int a = 0; a < canvas.transform.GetChild(i).childCount; a++)
							{
								if (canvas.transform.GetChild(i).GetChild(a).name == "BaseFooter")
								{
									for (int b = 0; b < canvas.transform.GetChild(i).GetChild(a).childCount; b++)
									{
										if (canvas.transform.GetChild(i).GetChild(a).GetChild(b).name == "Button")
										{
											backButtonPrefab = canvas.transform.GetChild(i).GetChild(a).GetChild(b).gameObject;
											
										}
									}
								}
							}
						}
					}
				}
				if (canvas.name == "TitleMenu")
				{
					for (int i = 0; i < canvas.transform.childCount; i++)
					{
						if (canvas.transform.GetChild(i).name == "ButtonPanel (JUICED)")
						{
							for (int a = 0; a < canvas.transform.GetChild(i).childCount; a++)
							{
								if (canvas.transform.GetChild(i).GetChild(a).name == "Button, Singleplayer")
								{
									singleplayerButtonPrefab = canvas.transform.GetChild(i).GetChild(a).gameObject;
								}
								else if (canvas.transform.GetChild(i).GetChild(a).name == "Button, Unlockable")
								{
									logbookIndex = a;
								}
							}
						}
					}
				}
			}
			
		}

		public void CreateMenuButton()
		{
			if (singleplayerButtonPrefab != null) {
				GameObject menuButtonGameObject = Instantiate(singleplayerButtonPrefab, singleplayerButtonPrefab.transform.parent);
				menuButtonGameObject.name = "Button, Item Shop";
				// The copy is added as the panel's last child. Moving it to logbookIndex places it
				// directly above the unlockables button, which shifts down one slot.
				menuButtonGameObject.transform.SetSiblingIndex(logbookIndex);
				DestroyImmediate(menuButtonGameObject.GetComponent<ConsoleFunctions>());
				// A loop is used because the template may carry more than one ViewableTag, and
				// each DestroyImmediate removes one.
				while (menuButtonGameObject.GetComponent<ViewableTag>() != null)
				{
					DestroyImmediate(menuButtonGameObject.GetComponent<ViewableTag>());
				}
				CustomButtonTransition customButtonTransition = menuButtonGameObject.GetComponent<CustomButtonTransition>();
				if (customButtonTransition != null)
				{
					// A fresh event drops every listener copied from the single-player button.
					customButtonTransition.onClick = new Button.ButtonClickedEvent();
					customButtonTransition.onClick.AddListener(EarnStartingItemsConsumable.earnStartingItemsConsumable.SetMenuStartingItems);
				}

				for (int i = 0; i < menuButtonGameObject.transform.childCount; i++)
				{
					if (menuButtonGameObject.transform.GetChild(i).name == "ButtonText")
					{
						// The localizer is removed so the label keeps the fixed "Consumable Shop"
						// text set here.
						DestroyImmediate(menuButtonGameObject.transform.GetChild(i).GetComponent<LanguageTextMeshController>());
						menuButtonGameObject.transform.GetChild(i).GetComponent<HGTextMeshProUGUI>().text = "Consumable Shop";
					}
				}
			}
		}
	}
}
