/*
 * Builds and redraws the shop screen as a hidden overlay canvas. CreateCanvas runs first to make
 * the canvas, its menu-screen component and rootTransform. DrawUI then destroys anything from a
 * previous draw and rebuilds the item scroll, two buttons cloned from the game's back button, and
 * three text labels along one row beneath the scroll. Every drawn object is kept in shopInterfaces
 * so the next redraw can destroy it. The scroll fills images and texts keyed by item id, so
 * Refresh can recolor entries and update counts and the credit label without rebuilding anything.
 */
using RoR2;
using RoR2.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using R2API.Utils;
using MiniRpcLib;
using MiniRpcLib.Action;
using RoR2.UI.MainMenu;
using TMPro;
using UnityEngine.Events;

namespace FenveRia.EarnStartingItemsConsumable
{
	/// <summary>
	/// The Draw methods read rootTransform.rect for placement, so CreateCanvas must have run before
	/// DrawUI.
	/// </summary>
	public class UIDrawer : MonoBehaviour
	{
		/// <summary>
		/// Assigned in DrawUI. ClearShopInterfaces and ClearInventoryInterface clear their lists
		/// through this field, so it must be set before either runs.
		/// </summary>
		public static UIDrawer uiDrawer;
		public List<GameObject> inventoryInterfaces = new List<GameObject>();
		public List<GameObject> shopInterfaces = new List<GameObject>();

		/// <summary>
		/// Keyed by item id. Refresh recolors every image and text under a key and reads
		/// texts[id][1] as the count label, so each text list needs at least two entries.
		/// </summary>
		private Dictionary<int, List<UnityEngine.UI.Image>> images = new Dictionary<int, List<UnityEngine.UI.Image>>();
		private Dictionary<int, List<TextMeshProUGUI>> texts = new Dictionary<int, List<TextMeshProUGUI>>();

		public RectTransform rootTransform;
		public BaseMainMenuScreen startingItems;
		private TextMeshProUGUI pointText;
		private HGTextMeshProUGUI enabledText;

		/// <summary>
		/// uiDrawer is set before ClearShopInterfaces because that method clears the list through
		/// the static field. Old objects are destroyed first so a redraw does not stack a second
		/// copy of each element. Refresh comes last because it writes to pointText and enabledText,
		/// which DrawPoints and DrawEnabledButton assign.
		/// </summary>
		public void DrawUI()
		{
			uiDrawer = this;
			ResetRootPivot();
			ClearShopInterfaces();
			DrawShop();
			DrawBackButton();
			DrawModName();
			DrawEnabledButton();
			DrawPoints();
			DrawInstructions();
			Refresh();
		}
		public void UpdatePurchases()
		{
			ClearInventoryInterface();
			ResetRootPivot();
		}
		/// <summary>
		/// Pivot (0,1) is the top-left corner, so child positions use positive x to the right and
		/// negative y downward; this is why every vertical offset below is negated.
		/// </summary>
		public void ResetRootPivot()
		{
			rootTransform.pivot = new Vector2(0.0f, 1.0f);
		}
		/// <summary>
		/// The screen starts inactive, and its BaseMainMenuScreen calls OpenStartingItems through
		/// onEnter.
		/// </summary>
		public void CreateCanvas()
		{
			GameObject canvasGameObject = new GameObject();
			canvasGameObject.name = "Canvas";
			Canvas canvas = canvasGameObject.AddComponent<Canvas>();
			canvas.renderMode = RenderMode.ScreenSpaceOverlay;
			canvas.sortingOrder = -1;
			CanvasScaler canvasScaler = canvasGameObject.AddComponent<CanvasScaler>();
			// With matchWidthOrHeight at 1 the canvas scales by height only. Rect height stays
			// 1080 units and rect width follows the aspect ratio, for example 1920 on a 16:9
			// screen and 2520 on 21:9. The layout code divides rect.width for horizontal
			// placement.
			canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
			canvasScaler.matchWidthOrHeight = 1.0f;
			canvasScaler.referenceResolution = new Vector2(1920.0f, 1080.0f);
			canvasGameObject.AddComponent<GraphicRaycaster>();
			rootTransform = canvasGameObject.GetComponent<RectTransform>();
			ResetRootPivot();
			canvasGameObject.AddComponent<MPEventSystemProvider>();
			startingItems = canvasGameObject.AddComponent<BaseMainMenuScreen>();
			startingItems.desiredCameraTransform = new GameObject().transform;
			startingItems.desiredCameraTransform.position = new Vector3(20.0f, 40.0f, 0.0f);
			startingItems.desiredCameraTransform.eulerAngles = new Vector3(90.0f, 20.0f, 0.0f);
			startingItems.desiredCameraTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			startingItems.onEnter = new UnityEvent();
			startingItems.onEnter.AddListener(EarnStartingItemsConsumable.earnStartingItemsConsumable.OpenStartingItems);
			startingItems.onExit = new UnityEvent();

			// Background
			GameObject backgroundGameObject = new GameObject();
			backgroundGameObject.name = "Background";
			backgroundGameObject.transform.parent = canvasGameObject.transform;
			RectTransform backgroundRectTransform = backgroundGameObject.AddComponent<RectTransform>();
			backgroundRectTransform.anchorMin = new Vector2(0.0f, 0.0f);
			backgroundRectTransform.anchorMax = new Vector2(1.0f, 1.0f);
			backgroundRectTransform.offsetMin = new Vector2(0.0f, 0.0f);
			backgroundRectTransform.offsetMax = new Vector2(0.0f, 0.0f);
			UnityEngine.UI.Image backgroundImage = backgroundGameObject.AddComponent<UnityEngine.UI.Image>();
			// The image is fully transparent, yet as a raycast target stretched over the whole
			// canvas it still takes pointer hits anywhere on the screen.
			backgroundImage.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
			backgroundImage.type = UnityEngine.UI.Image.Type.Simple;
			backgroundImage.raycastTarget = true;
			
			// Kept hidden until the screen is opened.
			canvasGameObject.SetActive(false);
		}
		private void DrawBackButton()
		{
			// Skipped entirely when UIVanilla found no back button, so GetObjectsFromScene must
			// run before DrawUI for the buttons to appear.
			if (UIVanilla.uiVanilla.backButtonPrefab != null)
			{
				// The clone keeps the prefab's components. EventFunctions is removed and onClick
				// is replaced with a new event, so a click runs only SetMenuTitle and none of the
				// listeners copied from the source menu.
				GameObject backButton = Instantiate(UIVanilla.uiVanilla.backButtonPrefab, rootTransform.transform);
				DestroyImmediate(backButton.GetComponent<EventFunctions>());
				RectTransform backButtonRectTransform = backButton.GetComponent<RectTransform>();
				backButtonRectTransform.anchorMin = new Vector2(0.0f, 0.0f);
				backButtonRectTransform.anchorMax = new Vector2(1.0f, 1.0f);
				backButtonRectTransform.pivot = new Vector2(0.0f, 1.0f);
				// The y offset puts the button row just below the scroll: offsetVertical, plus
				// storeRows rows of itemButtonHeight with outer padding on both sides, plus scroll
				// and panel padding on both sides, plus spacingVertical. With two rows of height
				// 80 and padding 5, the rows alone take 2 × (80 + 10) = 180 units. The other
				// buttons and labels in this row use the same y.
				backButtonRectTransform.localPosition = new Vector3(UIConfig.offsetHorizontal, -UIConfig.offsetVertical - ((UIConfig.itemButtonHeight + (UIConfig.itemPaddingOuter * 2)) * (UIConfig.storeRows)) - (UIConfig.scrollPadding * 2) - (UIConfig.panelPadding * 2) - (UIConfig.spacingVertical), 0.0f);
				backButtonRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 193.5f);
				backButtonRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 42.0f);
				CustomButtonTransition customButtonTransition = backButton.GetComponent<CustomButtonTransition>();
				customButtonTransition.onClick = new Button.ButtonClickedEvent();
				customButtonTransition.onClick.AddListener(EarnStartingItemsConsumable.earnStartingItemsConsumable.SetMenuTitle);
				shopInterfaces.Add(backButton);
			}
		}
		private void DrawEnabledButton()
		{
			if (UIVanilla.uiVanilla.backButtonPrefab != null)
			{
				GameObject enabledButton = Instantiate(UIVanilla.uiVanilla.backButtonPrefab, rootTransform.transform);
				DestroyImmediate(enabledButton.GetComponent<EventFunctions>());
				RectTransform enabledButtonRectTransform = enabledButton.GetComponent<RectTransform>();
				enabledButtonRectTransform.anchorMin = new Vector2(0.0f, 0.0f);
				enabledButtonRectTransform.anchorMax = new Vector2(1.0f, 1.0f);
				enabledButtonRectTransform.pivot = new Vector2(0.0f, 1.0f);
				// Placed one back-button width (193.5) plus spacingHorizontal to the right of the
				// back button.
				enabledButtonRectTransform.localPosition = new Vector3(UIConfig.offsetHorizontal + 193.5f + UIConfig.spacingHorizontal, -UIConfig.offsetVertical - ((UIConfig.itemButtonHeight + (UIConfig.itemPaddingOuter * 2)) * (UIConfig.storeRows)) - (UIConfig.scrollPadding * 2) - (UIConfig.panelPadding * 2) - (UIConfig.spacingVertical), 0.0f);
				enabledButtonRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 193.5f);
				enabledButtonRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 42.0f);
				CustomButtonTransition customButtonTransition = enabledButton.GetComponent<CustomButtonTransition>();
				customButtonTransition.onClick = new Button.ButtonClickedEvent();
				customButtonTransition.onClick.AddListener(() => { Data.data.ToggleEnabled(); });
				// The label's LanguageTextMeshController is removed so its text is set only by
				// Refresh, which writes "Enabled" or "Disabled" to enabledText.
				for (int i = 0; i < enabledButton.transform.childCount; i++) {
					if (enabledButton.transform.GetChild(i).name == "TextMeshPro Text")
					{
						DestroyImmediate(enabledButton.transform.GetChild(i).GetComponent<LanguageTextMeshController>());
						enabledText = enabledButton.transform.GetChild(i).GetComponent<HGTextMeshProUGUI>();
					}
				}
				shopInterfaces.Add(enabledButton);
			}
		}
		private void DrawModName()
		{
			// Text
			GameObject textGameObject = new GameObject();
			textGameObject.name = "Text";
			textGameObject.transform.parent = rootTransform.transform;
			RectTransform textRectTransform = textGameObject.AddComponent<RectTransform>();
			textRectTransform.anchorMin = new Vector2(1.0f, 1.0f);
			textRectTransform.anchorMax = new Vector2(1.0f, 1.0f);
			textRectTransform.pivot = new Vector2(0.0f, 1.0f);
			// The 300-wide box starts 300 units plus offsetHorizontal left of the canvas's right
			// edge, so its right-aligned text ends offsetHorizontal from the right side.
			textRectTransform.localPosition = new Vector3(rootTransform.rect.width - UIConfig.offsetHorizontal - 300.0f, -UIConfig.offsetVertical - ((UIConfig.itemButtonHeight + (UIConfig.itemPaddingOuter * 2)) * (UIConfig.storeRows)) - (UIConfig.scrollPadding * 2) - (UIConfig.panelPadding * 2) - (UIConfig.spacingVertical), 0.0f);
			textRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 300.0f);
			textRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 42.0f);
			TextMeshProUGUI text = textGameObject.AddComponent<TextMeshProUGUI>();
			text.font = Resources.resources.fonts[0];
			// An alpha of 0.025 leaves the label almost invisible.
			text.color = new Color(1.0f, 1.0f, 1.0f, 0.025f);
			text.fontSize = 23.0f;
			text.alignment = TextAlignmentOptions.Right;
			text.text = Data.data.developerName + ":\n" + Data.data.modNameMultiline;
			text.raycastTarget = false;
			shopInterfaces.Add(textGameObject);
		}
		private void DrawInstructions()
		{
			// Text
			GameObject textGameObject = new GameObject();
			textGameObject.name = "Text";
			textGameObject.transform.parent = rootTransform.transform;
			RectTransform textRectTransform = textGameObject.AddComponent<RectTransform>();
			textRectTransform.anchorMin = new Vector2(1.0f, 1.0f);
			textRectTransform.anchorMax = new Vector2(1.0f, 1.0f);
			textRectTransform.pivot = new Vector2(0.5f, 1.0f);
			// A pivot x of 0.5 centers the 600-wide box on half the canvas width.
			textRectTransform.localPosition = new Vector3(rootTransform.rect.width / 2, -UIConfig.offsetVertical - ((UIConfig.itemButtonHeight + (UIConfig.itemPaddingOuter * 2)) * (UIConfig.storeRows)) - (UIConfig.scrollPadding * 2) - (UIConfig.panelPadding * 2) - (UIConfig.spacingVertical), 0.0f);
			textRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 600.0f);
			textRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 42.0f);
			TextMeshProUGUI text = textGameObject.AddComponent<TextMeshProUGUI>();
			text.font = Resources.resources.fonts[0];
			text.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			text.fontSize = 23.0f;
			text.alignment = TextAlignmentOptions.Center;
			text.text = "LEFT CLICK to add - RIGHT CLICK to remove";
			text.raycastTarget = false;
			shopInterfaces.Add(textGameObject);
		}
		private void DrawPoints()
		{
			// Text
			GameObject textGameObject = new GameObject();
			textGameObject.name = "Text";
			textGameObject.transform.parent = rootTransform.transform;
			RectTransform textRectTransform = textGameObject.AddComponent<RectTransform>();
			textRectTransform.anchorMin = new Vector2(1.0f, 1.0f);
			textRectTransform.anchorMax = new Vector2(1.0f, 1.0f);
			textRectTransform.pivot = new Vector2(0.5f, 1.0f);
			// Centered at three quarters of the canvas width, between the instructions and the mod
			// name; on a 1920-wide canvas that is x = 1440.
			textRectTransform.localPosition = new Vector3(rootTransform.rect.width / 4 * 3, -UIConfig.offsetVertical - ((UIConfig.itemButtonHeight + (UIConfig.itemPaddingOuter * 2)) * (UIConfig.storeRows)) - (UIConfig.scrollPadding * 2) - (UIConfig.panelPadding * 2) - (UIConfig.spacingVertical), 0.0f);
			textRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 200.0f);
			textRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 42.0f);
			TextMeshProUGUI text = textGameObject.AddComponent<TextMeshProUGUI>();
			text.font = Resources.resources.fonts[0];
			text.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			text.fontSize = 40.0f;
			text.alignment = TextAlignmentOptions.Center;
			text.raycastTarget = false;
			// Kept so Refresh can update the credit balance without redrawing.
			pointText = text;
			shopInterfaces.Add(textGameObject);
		}
		private void DrawShop()
		{
			// Ids are collected in display order: tier 1, 2 and 3, boss and lunar items, then
			// regular, lunar and elite equipment. Only ids for which UnlockedItem returns true are
			// kept. Items and equipment are mapped through allItemsIndexes and allEquipmentIndexes
			// into one id space, which Refresh also uses to look up itemsPurchased.
			List<int> itemIDs = new List<int>();
			foreach (ItemIndex index in ItemCatalog.tier1ItemList)
			{
				if (Data.data.UnlockedItem(Data.data.allItemsIndexes[index]))
				{
					itemIDs.Add(Data.data.allItemsIndexes[index]);
				}
			}
			foreach (ItemIndex index in ItemCatalog.tier2ItemList)
			{
				if (Data.data.UnlockedItem(Data.data.allItemsIndexes[index]))
				{
					itemIDs.Add(Data.data.allItemsIndexes[index]);
				}
			}
			foreach (ItemIndex index in ItemCatalog.tier3ItemList)
			{
				if (Data.data.UnlockedItem(Data.data.allItemsIndexes[index]))
				{
					itemIDs.Add(Data.data.allItemsIndexes[index]);
				}
			}
			foreach (ItemIndex index in Data.data.bossItems)
			{
				if (Data.data.UnlockedItem(Data.data.allItemsIndexes[index]))
				{
					itemIDs.Add(Data.data.allItemsIndexes[index]);
				}
			}
			foreach (ItemIndex index in ItemCatalog.lunarItemList)
			{
				if (Data.data.UnlockedItem(Data.data.allItemsIndexes[index]))
				{
					itemIDs.Add(Data.data.allItemsIndexes[index]);
				}
			}
			foreach (EquipmentIndex index in EquipmentCatalog.equipmentList)
			{
				// Lunar equipment is left out here so that the next loop lists it after all
				// regular equipment instead of among it.
				if (Data.data.UnlockedItem(Data.data.allEquipmentIndexes[index]) && !Data.data.lunarEquipment.Contains(index))
				{
					itemIDs.Add(Data.data.allEquipmentIndexes[index]);
				}
			}
			foreach (EquipmentIndex index in Data.data.lunarEquipment)
			{
				if (Data.data.UnlockedItem(Data.data.allEquipmentIndexes[index]))
				{
					itemIDs.Add(Data.data.allEquipmentIndexes[index]);
				}
			}
			foreach (EquipmentIndex index in Data.data.eliteEquipment)
			{
				if (Data.data.UnlockedItem(Data.data.allEquipmentIndexes[index]))
				{
					itemIDs.Add(Data.data.allEquipmentIndexes[index]);
				}
			}
			
			// The scroll spans the canvas width less offsetHorizontal on each side and starts at
			// the top-left offset. images and texts are passed in so each entry's widgets end up
			// registered by id for Refresh.
			shopInterfaces.Add(ScrollCreator.CreateScroll(rootTransform, UIConfig.storeRows, itemIDs, rootTransform.rect.width - UIConfig.offsetHorizontal * 2, new Vector3(UIConfig.offsetHorizontal, -UIConfig.offsetVertical, 0.0f), "buy", images, texts));
		}
		/// <summary>
		/// images and texts are emptied as well, because their widgets were just destroyed and
		/// Refresh would otherwise touch destroyed objects.
		/// </summary>
		private void ClearShopInterfaces()
		{
			foreach (GameObject gameObject in shopInterfaces)
			{
				DestroyImmediate(gameObject);
			}
			uiDrawer.shopInterfaces.Clear();
			images.Clear();
			texts.Clear();
		}
		/// <summary>
		/// Called by UpdatePurchases. Nothing in this class adds to inventoryInterfaces, so this
		/// only destroys objects placed there by other code.
		/// </summary>
		private void ClearInventoryInterface()
		{
			foreach (GameObject gameObject in inventoryInterfaces)
			{
				DestroyImmediate(gameObject);
			}
			uiDrawer.inventoryInterfaces.Clear();
		}
		/// <summary>
		/// An id with purchases is drawn in full white and shows its purchase count. Any other id
		/// is dimmed to dark gray and shows 0. Lookups use itemsPurchased.ContainsKey, so an id
		/// with no entry counts as not bought.
		/// </summary>
		public void Refresh()
		{
			pointText.text = "CREDITS: " + Data.data.userPoints.ToString() + " ¢";
			Color fullColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			Color darkColor = new Color(0.25f, 0.25f, 0.25f, 1.0f);
			foreach (int id in images.Keys)
			{
				if (Data.data.itemsPurchased.ContainsKey(id))
				{
					foreach (UnityEngine.UI.Image image in images[id])
					{
						image.color = fullColor;
					}
					foreach (TextMeshProUGUI text in texts[id])
					{
						text.color = fullColor;
					}
				}
				else
				{
					foreach (UnityEngine.UI.Image image in images[id])
					{
						image.color = darkColor;
					}
					foreach (TextMeshProUGUI text in texts[id])
					{
						text.color = darkColor;
					}
				}
				if (Data.data.itemsPurchased.ContainsKey(id))
				{
					// Index 1 of the id's text list is the count label.
					texts[id][1].text = Data.data.itemsPurchased[id].ToString();
				}
				else
				{
					texts[id][1].text = "0";
				}
			}
			// Without the game's back button DrawEnabledButton draws no on/off button, so there is
			// no label to set.
			if (enabledText == null)
			{
				return;
			}
			// The on/off label follows Data.data.modEnabled: white "Enabled" or gray
			// "Disabled", also when the shop holds no entry.
			if (Data.data.modEnabled)
			{
				enabledText.faceColor = fullColor;
				enabledText.text = "Enabled";
			}
			else
			{
				enabledText.faceColor = darkColor;
				enabledText.text = "Disabled";
			}
		}
	}
}
