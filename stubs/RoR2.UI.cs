// Stand-in for the game's menus (RoR2.UI, RoR2.UI.MainMenu): the title screen's components and the
// main menu controller, which switches screens at once, without transitions.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace RoR2.UI
{
	public class MPEventSystemProvider : MonoBehaviour
	{
	}

	public class CustomButtonTransition : Button
	{
	}

	public class LanguageTextMeshController : MonoBehaviour
	{
	}

	public class HGTextMeshProUGUI : TextMeshProUGUI
	{
	}

	public class ViewableTag : MonoBehaviour
	{
	}
}

namespace RoR2.UI.MainMenu
{
	public class BaseMainMenuScreen : MonoBehaviour
	{
		public Transform desiredCameraTransform;
		public UnityEvent onEnter = new UnityEvent();
		public UnityEvent onExit = new UnityEvent();
	}

	/// <summary>On Start, which runs after the scene has loaded, it shows only the title menu.</summary>
	public class MainMenuController : MonoBehaviour
	{
		public BaseMainMenuScreen titleMenuScreen;
		private BaseMainMenuScreen currentMenuScreen;

		private void Start()
		{
			FindObjectsOfType<BaseMainMenuScreen>().Where(screen => screen != titleMenuScreen).ToList().ForEach(screen => screen.gameObject.SetActive(false));
			currentMenuScreen = titleMenuScreen;
		}

		public void SetDesiredMenuScreen(BaseMainMenuScreen newDesiredMenuScreen)
		{
			currentMenuScreen.onExit.Invoke();
			currentMenuScreen.gameObject.SetActive(false);
			currentMenuScreen = newDesiredMenuScreen;
			currentMenuScreen.gameObject.SetActive(true);
			currentMenuScreen.onEnter.Invoke();
		}
	}
}
