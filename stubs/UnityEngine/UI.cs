// Stand-in for Unity: the UI components (Canvas, CanvasGroup; UnityEngine.UI's Graphic, Text, Image, Button, ScrollRect, CanvasScaler).
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public int sortingOrder;
	}

	/// <summary>Fades and locks a part of the UI; a non-interactable group makes the Selectables below it non-interactable.</summary>
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
		public bool ignoreParentGroups;
	}
}

namespace UnityEngine.UI
{
	/// <summary>Something drawn on the UI.</summary>
	public class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public bool raycastTarget = true;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = "";
		public Font font;
		public int fontSize = 14;
		public TextAnchor alignment;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		private float fill = 1f;
		public Sprite sprite;
		public Type type;
		public bool preserveAspect;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	/// <summary>A control that can be made non-interactable, also through CanvasGroups above it.</summary>
	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;

		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

		public bool IsInteractable()
		{
			if (!interactable) return false;
			for (var t = transform; t != null; t = t.parent)
			{
				var group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled)
				{
					if (!group.interactable) return false;
					if (group.ignoreParentGroups) break;
				}
			}
			return true;
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : Events.UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		/// <summary>Invokes onClick when active, enabled and interactable.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable()) onClick.Invoke();
		}
	}

	public class ScrollRect : UIBehaviour
	{
		public class ScrollRectEvent : Events.UnityEvent<Vector2> { }

		private Vector2 position = Vector2.one;
		public RectTransform content;
		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

		/// <summary>0 to 1 on both axes; (0, 1) is the top left. Setting it raises onValueChanged.</summary>
		public Vector2 normalizedPosition
		{
			get { return position; }
			set
			{
				if (position == value) return;
				position = value;
				onValueChanged.Invoke(value);
			}
		}

		public float verticalNormalizedPosition { get { return position.y; } set { normalizedPosition = new Vector2(position.x, value); } }
	}

	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }

		public ScaleMode uiScaleMode;
		public Vector2 referenceResolution = new Vector2(800f, 600f);
		public float matchWidthOrHeight;
	}
}
