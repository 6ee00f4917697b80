// Stand-in for TextMesh Pro: a text label's settings and the font asset. Nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public enum TextAlignmentOptions { Left, Center, Right }

	public class TMP_FontAsset : Object
	{
	}

	public class TextMeshProUGUI : Graphic
	{
		public string text = "";
		public TMP_FontAsset font;
		public float fontSize;
		public TextAlignmentOptions alignment;
		public Color faceColor;
	}
}
