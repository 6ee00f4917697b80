// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems): the components that the
// plug-in adds or finds, holding their settings. A pointer click reaches IPointerClickHandler; a
// Button runs its onClick on a left click. Nothing is drawn or laid out.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
	}

	public class PointerEventData
	{
		public enum InputButton { Left, Right }

		public InputButton button;
	}

	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		public bool raycastTarget = true;
	}

	public class Image : Graphic
	{
		public enum Type { Simple }

		public Sprite sprite;
		public Type type;
	}

	public class Button : UIBehaviour, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left)
			{
				onClick.Invoke();
			}
		}
	}

	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ScaleWithScreenSize }

		public ScaleMode uiScaleMode;
		public float matchWidthOrHeight;
		public Vector2 referenceResolution;
	}

	public class GraphicRaycaster : UIBehaviour
	{
	}

	public class RectMask2D : UIBehaviour
	{
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
		public RectTransform viewport;
		public bool horizontal;
		public bool vertical;
	}
}
