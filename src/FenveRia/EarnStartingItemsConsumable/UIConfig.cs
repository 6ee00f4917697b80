/*
 * The shop screen's layout numbers, in canvas units. The scroll holds storeRows rows of item
 * buttons, each with itemPaddingOuter around it, inside scrollPadding and panelPadding; the row of
 * buttons and labels sits spacingVertical below it.
 */
namespace FenveRia.EarnStartingItemsConsumable
{
	public static class UIConfig
	{
		public const float offsetHorizontal = 100.0f;
		public const float offsetVertical = 150.0f;
		public const int storeRows = 2;
		public const float itemButtonWidth = 80.0f;
		public const float itemButtonHeight = 80.0f;
		public const float itemPaddingOuter = 5.0f;
		public const float itemPaddingInner = 10.0f;
		public const float itemTextSize = 16.0f;
		public const float scrollPadding = 10.0f;
		public const float panelPadding = 10.0f;
		public const float spacingVertical = 30.0f;
		public const float spacingHorizontal = 20.0f;
	}
}
