// Stand-in for the game's start-up and its scene content: Setup puts the engine and the game in
// their starting state (no objects, no hooks, the one logged-in profile); BuildScene lays out the
// title screen's objects, named as in the game, when the "title" scene loads. Other scenes are empty.
using RoR2.UI;
using RoR2.UI.MainMenu;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

namespace RoR2
{
	public static class StandInGame
	{
		public static void Setup()
		{
			Object.live.Clear();
			SceneManager.Reset();
			On.RoR2.PreGameController.Reset();
			On.RoR2.Run.Reset();
			NetworkServer.active = false;
			NetworkClient.active = false;
			UserProfile.Reset();
		}

		internal static void BuildScene(string sceneName)
		{
			if (sceneName != "title")
			{
				return;
			}
			MainMenuController menuController = new GameObject("MainMenu").AddComponent<MainMenuController>();
			GameObject titleMenu = Screen("TitleMenu", menuController.transform);
			menuController.titleMenuScreen = titleMenu.GetComponent<BaseMainMenuScreen>();
			Transform buttonPanel = Child("ButtonPanel (JUICED)", titleMenu.transform);
			GameObject singleplayer = Button("Button, Singleplayer", buttonPanel, "ButtonText", "Singleplayer");
			singleplayer.AddComponent<ConsoleFunctions>();
			singleplayer.AddComponent<ViewableTag>();
			singleplayer.AddComponent<ViewableTag>();
			Button("Button, Multiplayer", buttonPanel, "ButtonText", "Multiplayer");
			Button("Button, Unlockable", buttonPanel, "ButtonText", "Logbook");
			Button("Button, Settings", buttonPanel, "ButtonText", "Settings");
			Button("Button, Quit", buttonPanel, "ButtonText", "Quit");

			GameObject unlockablesMenu = Screen("UnlockablesMenu", menuController.transform);
			Transform footer = Child("BaseFooter", Child("StatsAndAchievementsPanel", unlockablesMenu.transform));
			Button("Button", footer, "TextMeshPro Text", "Back").AddComponent<EventFunctions>();
		}

		private static GameObject Screen(string name, Transform parent)
		{
			GameObject screen = Child(name, parent).gameObject;
			screen.AddComponent<Canvas>();
			screen.AddComponent<BaseMainMenuScreen>();
			return screen;
		}

		private static Transform Child(string name, Transform parent)
		{
			GameObject child = new GameObject(name);
			child.transform.parent = parent;
			return child.transform;
		}

		/// <summary>A button whose label is localized from a token, shown here in English.</summary>
		private static GameObject Button(string name, Transform parent, string labelName, string label)
		{
			GameObject button = Child(name, parent).gameObject;
			button.AddComponent<CustomButtonTransition>();
			GameObject text = Child(labelName, button.transform).gameObject;
			text.AddComponent<LanguageTextMeshController>();
			text.AddComponent<HGTextMeshProUGUI>().text = label;
			return button;
		}
	}
}
