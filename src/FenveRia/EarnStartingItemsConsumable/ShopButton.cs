using UnityEngine;
using UnityEngine.EventSystems;

namespace FenveRia.EarnStartingItemsConsumable
{
	/// <summary>
	/// The click handler of one shop entry: a left click buys one of its item, a right click sells
	/// one back.
	/// </summary>
	public class ShopButton : MonoBehaviour, IPointerClickHandler
	{
		public int itemID;

		public void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left)
			{
				Data.data.BuyItem(itemID);
			}
			else if (eventData.button == PointerEventData.InputButton.Right)
			{
				Data.data.SellItem(itemID);
			}
		}
	}
}
