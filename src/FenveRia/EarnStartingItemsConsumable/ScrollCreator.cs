/*
 * Builds a scroll of item entries: a panel holding a viewport that clips a content strip, on which
 * the entries stand in the order given, down each column of `rows` rows and then on to the next
 * column. The strip scrolls sideways when it is wider than the viewport. Each entry shows its tier
 * colour behind the item's icon, its price and its purchase count; the icon and the two labels are
 * registered by item id for UIDrawer.Refresh, the tier colour is not, so Refresh's dimming leaves it.
 */
using RoR2;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace FenveRia.EarnStartingItemsConsumable
{
	public static class ScrollCreator
	{
		/// <summary>
		/// Indexed by Data.GetItemTier: tier 1, tier 2, tier 3, boss, lunar, equipment.
		/// </summary>
		private static Color[] tierColors = new Color[]
		{
			new Color(0.8f, 0.8f, 0.8f, 1.0f),
			new Color(0.3f, 0.8f, 0.3f, 1.0f),
			new Color(0.8f, 0.2f, 0.2f, 1.0f),
			new Color(0.9f, 0.8f, 0.2f, 1.0f),
			new Color(0.3f, 0.5f, 0.9f, 1.0f),
			new Color(1.0f, 0.5f, 0.1f, 1.0f)
		};

		/// <summary>
		/// Returns the panel, which holds everything the scroll draws. For type "buy", a left click
		/// on an entry buys one of its item and a right click sells one back.
		/// </summary>
		public static GameObject CreateScroll(RectTransform parent, int rows, List<int> itemIDs, float width, Vector3 position, string type, Dictionary<int, List<UnityEngine.UI.Image>> images, Dictionary<int, List<TextMeshProUGUI>> texts)
		{
			float entryWidth = UIConfig.itemButtonWidth + UIConfig.itemPaddingOuter * 2;
			float entryHeight = UIConfig.itemButtonHeight + UIConfig.itemPaddingOuter * 2;
			int columns = (itemIDs.Count + rows - 1) / rows;

			GameObject panel = CreateRectangle("Scroll", parent, position, width, entryHeight * rows + (UIConfig.scrollPadding + UIConfig.panelPadding) * 2);
			panel.AddComponent<UnityEngine.UI.Image>().color = new Color(0.0f, 0.0f, 0.0f, 0.5f);
			GameObject viewport = CreateRectangle("Viewport", panel.transform, new Vector3(UIConfig.panelPadding, -UIConfig.panelPadding, 0.0f), width - UIConfig.panelPadding * 2, entryHeight * rows + UIConfig.scrollPadding * 2);
			viewport.AddComponent<RectMask2D>();
			GameObject content = CreateRectangle("Content", viewport.transform, new Vector3(UIConfig.scrollPadding, -UIConfig.scrollPadding, 0.0f), entryWidth * columns, entryHeight * rows);
			ScrollRect scrollRect = viewport.AddComponent<ScrollRect>();
			scrollRect.viewport = viewport.GetComponent<RectTransform>();
			scrollRect.content = content.GetComponent<RectTransform>();
			scrollRect.vertical = false;
			scrollRect.horizontal = entryWidth * columns > width - (UIConfig.panelPadding + UIConfig.scrollPadding) * 2;

			for (int i = 0; i < itemIDs.Count; i++)
			{
				int itemID = itemIDs[i];
				GameObject entry = CreateRectangle("Item " + itemID, content.transform, new Vector3(entryWidth * (i / rows) + UIConfig.itemPaddingOuter, -entryHeight * (i % rows) - UIConfig.itemPaddingOuter, 0.0f), UIConfig.itemButtonWidth, UIConfig.itemButtonHeight);
				entry.AddComponent<UnityEngine.UI.Image>().color = tierColors[Data.data.GetItemTier(itemID)];
				if (type == "buy")
				{
					entry.AddComponent<ShopButton>().itemID = itemID;
				}

				GameObject icon = CreateRectangle("Icon", entry.transform, new Vector3(UIConfig.itemPaddingInner, -UIConfig.itemPaddingInner, 0.0f), UIConfig.itemButtonWidth - UIConfig.itemPaddingInner * 2, UIConfig.itemButtonHeight - UIConfig.itemPaddingInner * 2);
				UnityEngine.UI.Image iconImage = icon.AddComponent<UnityEngine.UI.Image>();
				iconImage.sprite = Data.data.allItemIDs.ContainsKey(itemID) ? ItemCatalog.GetItemDef(Data.data.allItemIDs[itemID]).pickupIconSprite : EquipmentCatalog.GetEquipmentDef(Data.data.allEquipmentIDs[itemID]).pickupIconSprite;
				iconImage.raycastTarget = false;
				images[itemID] = new List<UnityEngine.UI.Image> { iconImage };

				// The price stands at the top left, the count at the bottom right.
				TextMeshProUGUI priceText = CreateText("Price", entry.transform, 0.0f, TextAlignmentOptions.Left);
				priceText.text = Data.data.GetItemPoints(itemID).ToString() + " ¢";
				TextMeshProUGUI countText = CreateText("Count", entry.transform, -UIConfig.itemButtonHeight + UIConfig.itemTextSize * 1.5f, TextAlignmentOptions.Right);
				texts[itemID] = new List<TextMeshProUGUI> { priceText, countText };
			}
			return panel;
		}

		/// <summary>
		/// A child placed from the parent's top-left corner, with pivot (0,1) as in UIDrawer.
		/// </summary>
		private static GameObject CreateRectangle(string name, Transform parent, Vector3 position, float width, float height)
		{
			GameObject gameObject = new GameObject();
			gameObject.name = name;
			gameObject.transform.parent = parent;
			RectTransform rectTransform = gameObject.AddComponent<RectTransform>();
			rectTransform.anchorMin = new Vector2(0.0f, 1.0f);
			rectTransform.anchorMax = new Vector2(0.0f, 1.0f);
			rectTransform.pivot = new Vector2(0.0f, 1.0f);
			rectTransform.localPosition = position;
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
			rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
			return gameObject;
		}

		private static TextMeshProUGUI CreateText(string name, Transform entry, float y, TextAlignmentOptions alignment)
		{
			GameObject textGameObject = CreateRectangle(name, entry, new Vector3(UIConfig.itemPaddingOuter, y, 0.0f), UIConfig.itemButtonWidth - UIConfig.itemPaddingOuter * 2, UIConfig.itemTextSize * 1.5f);
			TextMeshProUGUI text = textGameObject.AddComponent<TextMeshProUGUI>();
			text.font = Resources.resources.fonts[0];
			text.fontSize = UIConfig.itemTextSize;
			text.alignment = alignment;
			text.raycastTarget = false;
			return text;
		}
	}
}
