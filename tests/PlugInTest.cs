using System;
using System.IO;
using System.Linq;
using Example;
using FenveRia.EarnStartingItemsConsumable;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>Each test loads the plug-in and the title scene as the start program does, with its own BepInEx root.</summary>
	public abstract class PlugInTest : IDisposable
	{
		private readonly string root = Directory.CreateTempSubdirectory().FullName;

		protected string ModFolder => Path.Combine(root, "config", "FenveRia", "Earn Starting Items Consumable");

		protected void Start(params string[] actions)
		{
			Program.Start(root);
			Program.Act(actions);
		}

		protected string Read(string file) => File.ReadAllText(Path.Combine(ModFolder, file));

		protected void Write(string file, string text)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(ModFolder, file)));
			File.WriteAllText(Path.Combine(ModFolder, file), text);
		}

		protected static string[] Labels() => UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>().Select(label => label.text).ToArray();

		protected static int[] Entries() => UnityEngine.Object.FindObjectsOfType<ShopButton>().Select(button => button.itemID).ToArray();

		/// <summary>An entry's children are its icon, its price and its count.</summary>
		protected static TextMeshProUGUI EntryLabel(int itemID, int child) => GameObject.Find("Item " + itemID).transform.GetChild(child).GetComponent<TextMeshProUGUI>();

		public void Dispose() => Directory.Delete(root, true);
	}
}
