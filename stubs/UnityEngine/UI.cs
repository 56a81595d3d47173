// Stand-in of the Unity engine: uGUI (UnityEngine.UI, Events, EventSystems) and RectTransform, state only.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition, anchorMin, anchorMax, offsetMin, offsetMax;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public struct Navigation
	{
		public enum Mode { None = 0, Automatic = 3, Explicit = 4 }
		public Mode mode;
		public Selectable selectOnLeft, selectOnRight;
	}

	public struct SpriteState
	{
		public Sprite highlightedSprite, pressedSprite;
	}

	public class Selectable : MonoBehaviour
	{
		public Navigation navigation = new Navigation { mode = Navigation.Mode.Automatic };
		public SpriteState spriteState;
	}

	// The host's `ui OBJECT` clicks with onClick.Invoke().
	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		GameObject chosen;
		// A change of selection sends OnDeselect to the old object and OnSelect to the new one.
		public void SetSelectedGameObject(GameObject selected)
		{
			GameObject old = chosen;
			if (selected == old) return;
			chosen = selected;
			// SendMessage here reaches any method named OnDeselect or OnSelect, whereas Unity
			// calls only IDeselectHandler and ISelectHandler, with event data.
			if (old) old.SendMessage("OnDeselect", SendMessageOptions.DontRequireReceiver);
			if (selected) selected.SendMessage("OnSelect", SendMessageOptions.DontRequireReceiver);
		}
	}

	public class StandaloneInputModule : MonoBehaviour { }
	public class TouchInputModule : MonoBehaviour { }
}
