// The start: does the game's part around the plug-in. It sets up the stand-in game, loads the
// plug-in as BepInEx does and loads the title scene, then carries out the player's actions given on
// the command line by clicking the UI and raising the game's hooks, printing the screen after each.
using System;
using System.IO;
using System.Linq;
using BepInEx;
using FenveRia.EarnStartingItemsConsumable;
using RoR2;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

namespace Example
{
	public static class Program
	{
		public const string Usage = "actions: shop | buy ID | sell ID | toggle | back | run easy|normal|hard | gameover won|lost|obliterated STAGES";

		/// <summary>
		/// The current run: set by StartRun, cleared by ToTitle and null while at the title. EndRun
		/// and the shop action check it.
		/// </summary>
		private static Run run;

		public static void Main(string[] args)
		{
			// Start must come first, because the actions click objects that the title scene
			// creates.
			Start(Path.Combine(Directory.GetCurrentDirectory(), "BepInEx"));
			Act(args);
		}

		public static void Start(string bepInExRoot)
		{
			// Setup clears all live objects, hooks and network flags, so a second Start also
			// begins from an empty world.
			StandInGame.Setup();
			Paths.BepInExRootPath = bepInExRoot;
			GameObject manager = new GameObject("BepInEx_Manager");
			// Keeps the manager, and the plug-in on it, alive across the later title, lobby and
			// title scene loads.
			UnityEngine.Object.DontDestroyOnLoad(manager);
			manager.AddComponent<EarnStartingItemsConsumable>();
			run = null;
			SceneManager.LoadScene("title");
			PrintScreen();
		}

		public static void Act(params string[] words)
		{
			for (int i = 0; i < words.Length; i++)
			{
				string action = words[i];
				// At the end of the words the argument is "", so a trailing "buy" looks for "Item
				// ", finds nothing and prints "nothing to click there".
				string argument = i + 1 < words.Length ? words[i + 1] : "";
				// The number of words after the action that belong to it. For "gameover won 5" at
				// i = 0 this gives 2, the echo is "> gameover won 5", and i becomes 2, so words[i]
				// in the gameover case is "5".
				int argumentCount = action == "gameover" ? 2 : action == "buy" || action == "sell" || action == "run" ? 1 : 0;
				Console.WriteLine("> " + string.Join(" ", words.Skip(i).Take(argumentCount + 1)));
				// Skips the arguments so they are not read as actions; the loop's own i++ then
				// moves on to the next action.
				i += argumentCount;
				switch (action)
				{
					case "shop":
						// The shop button is on the title screen, so an active run is left first.
						if (run != null)
						{
							ToTitle();
						}
						Click(Label("Consumable Shop"), PointerEventData.InputButton.Left);
						break;
					case "buy":
					case "sell":
						// ScrollCreator names each entry "Item " plus its id. ShopButton buys on a
						// left click and sells on a right click.
						Click(GameObject.Find("Item " + argument), action == "buy" ? PointerEventData.InputButton.Left : PointerEventData.InputButton.Right);
						break;
					case "toggle":
						// The toggle's label reads either Enabled or Disabled, depending on its
						// state, so whichever one exists is clicked.
						Click(Label("Enabled") ?? Label("Disabled"), PointerEventData.InputButton.Left);
						break;
					case "back":
						Click(Label("Back"), PointerEventData.InputButton.Left);
						break;
					case "run":
						// The parse ignores case, so "easy" gives Easy; an unknown word throws.
						StartRun(Enum.Parse<DifficultyIndex>(argument, true));
						break;
					case "gameover":
						// Any word other than won or lost, such as obliterated, becomes Unknown. A
						// stage count that is not a number makes int.Parse throw.
						EndRun(argument == "won" ? GameResultType.Won : argument == "lost" ? GameResultType.Lost : GameResultType.Unknown, int.Parse(words[i]));
						break;
					default:
						throw new ArgumentException("unknown action " + action + "; " + Usage);
				}
				PrintScreen();
			}
		}

		/// <summary>Hosts a lobby for the one local player, then starts the run.</summary>
		private static void StartRun(DifficultyIndex difficulty)
		{
			SceneManager.LoadScene("lobby");
			NetworkServer.active = true;
			NetworkClient.active = true;
			// The user exists before PreGameController, whose OnEnable runs the lobby hooks, and
			// before Run, whose Start gives each user a character master.
			new GameObject("NetworkUser").AddComponent<NetworkUser>().isLocalPlayer = true;
			new GameObject("PreGameController").AddComponent<PreGameController>();
			run = new GameObject("Run").AddComponent<Run>();
			run.selectedDifficulty = difficulty;
		}

		private static void EndRun(GameResultType result, int stagesCleared)
		{
			if (run == null)
			{
				Console.WriteLine("no run to end");
				return;
			}
			// The stage count is set before game over, so hooks on OnClientGameOver can read it.
			run.stageClearCount = stagesCleared;
			run.OnClientGameOver(new RunReport { gameResultType = result });
			ToTitle();
		}

		private static void ToTitle()
		{
			run = null;
			NetworkServer.active = false;
			NetworkClient.active = false;
			SceneManager.LoadScene("title");
		}

		private static GameObject Label(string text)
		{
			// Returns the label's parent, the button object that carries the click handlers, or
			// null when no label has exactly this text.
			return UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>().FirstOrDefault(label => label.text == text)?.transform.parent.gameObject;
		}

		private static void Click(GameObject target, PointerEventData.InputButton button)
		{
			if (target == null)
			{
				Console.WriteLine("nothing to click there");
				return;
			}
			// Every click handler on the object receives the click; the event carries only the
			// button.
			foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
			{
				handler.OnPointerClick(new PointerEventData { button = button });
			}
		}

		/// <summary>
		/// Prints each active clickable object's name in brackets, each label's text (marked when
		/// dimmed) and each icon, indented by depth; during a run, the character's inventory.
		/// </summary>
		private static void PrintScreen()
		{
			// Only root objects are taken here; PrintObject walks down from each one.
			foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(transform => transform.parent == null))
			{
				PrintObject(root, "");
			}
			// Only users that have a master are listed, that is, those given one by Run.Start.
			foreach (NetworkUser user in NetworkUser.readOnlyInstancesList.Where(user => user.masterController != null))
			{
				Inventory inventory = user.masterController.master.inventory;
				// Lists each item whose count is above zero as "name xN"; the equipment shows None
				// when the slot is empty.
				Console.WriteLine("inventory: " + string.Join(", ", ItemCatalog.allItems.Where(item => inventory.GetItemCount(item) > 0).Select(item => item + " x" + inventory.GetItemCount(item))) + "; equipment: " + inventory.currentEquipmentIndex);
			}
		}

		private static void PrintObject(Transform transform, string indent)
		{
			if (transform.GetComponent<IPointerClickHandler>() != null)
			{
				Console.WriteLine(indent + "[" + transform.name + "]");
			}
			foreach (TextMeshProUGUI label in transform.gameObject.GetComponents<TextMeshProUGUI>())
			{
				// A label counts as dimmed when its red channel is below 1, so white shows as
				// undimmed.
				Console.WriteLine(indent + label.text.Replace("\n", " ") + (label.color.r < 1.0f ? " (dimmed)" : ""));
			}
			UnityEngine.UI.Image image = transform.GetComponent<UnityEngine.UI.Image>();
			if (image?.sprite != null)
			{
				Console.WriteLine(indent + "icon " + image.sprite.name + (image.color.r < 1.0f ? " (dimmed)" : ""));
			}
			for (int i = 0; i < transform.childCount; i++)
			{
				// An inactive child is skipped together with its whole subtree; the root itself is
				// printed whether active or not.
				if (transform.GetChild(i).gameObject.activeSelf)
				{
					PrintObject(transform.GetChild(i), indent + "  ");
				}
			}
		}
	}
}
