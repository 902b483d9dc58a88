// Stand-in for the Unity engine: UnityEngine.Events (UnityEvent), UnityEngine.EventSystems
// (EventSystem, event data, the pointer handler), UnityEngine.UI (Graphic, Text, Image,
// Selectable, Button, Toggle, InputField, Slider) and the global LeanTween class.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		internal abstract UnityEventBase CloneEvent ();
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> calls = new List<UnityAction> ();
		public void AddListener (UnityAction call) { calls.Add (call); }
		public void RemoveAllListeners () { calls.Clear (); }

		public void Invoke ()
		{
			foreach (UnityAction a in calls.ToArray ())
				a ();
		}

		internal override UnityEventBase CloneEvent ()
		{
			UnityEvent e = (UnityEvent)MemberwiseClone ();
			e.calls = new List<UnityAction> (calls);
			return e;
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		List<UnityAction<T0>> calls = new List<UnityAction<T0>> ();
		public void AddListener (UnityAction<T0> call) { calls.Add (call); }

		public void Invoke (T0 arg0)
		{
			foreach (UnityAction<T0> a in calls.ToArray ())
				a (arg0);
		}

		internal override UnityEventBase CloneEvent ()
		{
			UnityEvent<T0> e = (UnityEvent<T0>)MemberwiseClone ();
			e.calls = new List<UnityAction<T0>> (calls);
			return e;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick (PointerEventData eventData);
	}

	public class BaseEventData
	{
		public BaseEventData (EventSystem eventSystem) { this.eventSystem = eventSystem; }
		public EventSystem eventSystem { get; private set; }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData (EventSystem eventSystem) : base (eventSystem) { }
	}

	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive () { return isActiveAndEnabled; }
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem> ();
		GameObject selected;
		public static EventSystem current { get { return systems.Count > 0 ? systems [0] : null; } }
		internal static void ResetStatic () { systems.Clear (); }

		internal static void Forget (List<GameObject> gone)
		{
			foreach (EventSystem es in systems)
				if (!ReferenceEquals (es.selected, null) && gone.Contains (es.selected))
					es.selected = null;
		}

		public GameObject currentSelectedGameObject { get { return selected ? selected : null; } }

		public void SetSelectedGameObject (GameObject selected)
		{
			SetSelectedGameObject (selected, new BaseEventData (this));
		}

		public void SetSelectedGameObject (GameObject selected, BaseEventData pointer)
		{
			// Only stores the object; Unity would also send deselect and select events to the old
			// and new selection.
			this.selected = selected;
		}

		void OnEnable ()
		{
			if (!systems.Contains (this))
				systems.Add (this);
		}

		void OnDisable () { systems.Remove (this); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
	}

	public class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		string value = "";

		public virtual string text {
			get { return value; }
			set { this.value = value ?? ""; }
		}
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		bool isInteractable = true;

		public bool interactable {
			get { return isInteractable; }
			set { isInteractable = value; }
		}

		public virtual bool IsInteractable () { return isInteractable; }

		// Navigation "down": the next active, interactable Selectable below this one in its parent.
		public Selectable FindSelectableOnDown ()
		{
			// Unity picks the next Selectable by its navigation mode and on-screen position; this
			// stub only walks the later siblings under the same parent.
			Transform p = transform.parent;
			if (p == null)
				return null;
			for (int i = transform.GetSiblingIndex () + 1; i < p.childCount; i++) {
				GameObject g = p.GetChild (i).gameObject;
				if (!g.activeInHierarchy)
					continue;
				Selectable s = g.GetComponent<Selectable> () ?? g.GetComponentInChildren<Selectable> ();
				if (s != null && s.IsActive () && s.IsInteractable ())
					return s;
			}
			return null;
		}

		public virtual void Select ()
		{
			EventSystem es = EventSystem.current;
			if (es != null)
				es.SetSelectedGameObject (gameObject);
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent ();

		public virtual void OnPointerClick (PointerEventData eventData)
		{
			// eventData is ignored, so a click from any mouse button counts, while Unity's Button
			// reacts only to the left button.
			if (IsActive () && IsInteractable ())
				onClick.Invoke ();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		bool on;
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent ();

		public bool isOn {
			get { return on; }
			set {
				if (on == value)
					return;
				on = value;
				onValueChanged.Invoke (value);
			}
		}

		public void SetIsOnWithoutNotify (bool value) { on = value; }

		public virtual void OnPointerClick (PointerEventData eventData)
		{
			if (IsActive () && IsInteractable ())
				isOn = !isOn;
		}
	}

	public class InputField : Selectable, IPointerClickHandler
	{
		string value = "";

		public string text {
			get { return value; }
			set { this.value = value ?? ""; }
		}

		/// <summary>
		/// Does nothing here; in Unity it starts editing, with a caret and, on touch devices, the
		/// on-screen keyboard.
		/// </summary>
		public void ActivateInputField () { }

		public virtual void OnPointerClick (PointerEventData eventData)
		{
			Select ();
			ActivateInputField ();
		}
	}

	public class Slider : Selectable
	{
		float current;

		public float value {
			get { return current; }
			// Clamps to a fixed 0..1 and fires no event, whereas Unity clamps to
			// minValue..maxValue and invokes onValueChanged.
			set { current = Mathf.Clamp (value, 0f, 1f); }
		}
	}
}

// Stand-in for the LeanTween tweening library: color() sets the end colour at once.
public class LeanTween
{
	public static LTDescr color (RectTransform rectTrans, Color to, float time)
	{
		Graphic g = rectTrans != null ? rectTrans.GetComponent<Graphic> () : null;
		if (g != null)
			g.color = to;
		return new LTDescr ();
	}
}

public class LTDescr
{
}
