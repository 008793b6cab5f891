// Stand-in for the Unity engine (UnityEngine.UI): Graphic, MaskableGraphic, Image, Text, Selectable, Button, ScrollRect, BaseMeshEffect, Shadow. Plain replacement so the game's scripts build and run without Unity.
// These keep the state the scripts set and read; nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		Color m_Color = new Color(1f, 1f, 1f, 1f);

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
	}

	public class Text : MaskableGraphic
	{
		string m_Text = "";

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value; }
		}

		public int fontSize { get; set; } = 14;
	}

	public class Selectable : UIBehaviour
	{
		bool m_Interactable = true;
		bool m_PointerDown;

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		// True while the pointer is held down on this control (set by the host, see SetPressed).
		protected bool IsPressed()
		{
			return gameObject.activeInHierarchy && enabled && m_PointerDown;
		}

		// Host-side, not Unity API: the pointer goes down on (true) or up from (false) this control.
		public void SetPressed(bool down)
		{
			m_PointerDown = down;
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}

		// The Button's own click handling. A subclass that re-implements IPointerClickHandler
		// takes the click over, as in Unity, unless it overrides this and calls it.
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!gameObject.activeInHierarchy || !enabled || !interactable)
				return;
			onClick.Invoke();
		}

		// Host-side, not Unity API: a tap on the button. Like Unity's EventSystem, sends
		// OnPointerClick to every enabled IPointerClickHandler on the button's object
		// (the Button's own handler invokes onClick).
		public void Click()
		{
			if (!gameObject.activeInHierarchy)
				return;
			PointerEventData data = new PointerEventData();
			foreach (MonoBehaviour mb in gameObject.GetComponents<MonoBehaviour>())
			{
				IPointerClickHandler handler = mb as IPointerClickHandler;
				if (handler != null && mb && mb.enabled)
					handler.OnPointerClick(data);
			}
		}
	}

	// Moves its content by its velocity each frame (real time), slowing as Unity's inertia does.
	public class ScrollRect : UIBehaviour
	{
		float m_HorizontalNormalizedPosition;
		Vector2 m_Velocity;

		// host-side: the scrolled content, set in the scene.
		public RectTransform content { get; set; }

		void LateUpdate()
		{
			if (content == null)
				return;
			float dt = Time.unscaledDeltaTime;
			content.localPosition += (Vector3)(m_Velocity * dt);
			m_Velocity *= Mathf.Pow(0.135f, dt);
		}

		public float horizontalNormalizedPosition
		{
			get { return m_HorizontalNormalizedPosition; }
			set { m_HorizontalNormalizedPosition = value; }
		}

		public Vector2 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; }
		}
	}

	public abstract class BaseMeshEffect : UIBehaviour
	{
	}

	public class Shadow : BaseMeshEffect
	{
	}
}
