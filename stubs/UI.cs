// Stand-in for UnityEngine.UI, UnityEngine.EventSystems and the Standard Assets' cross-platform
// input: only what the game's scripts and the host use.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
	/// <summary>
	/// A plain value: nothing keeps it within 0 to 1.
	/// </summary>
	public class Slider : Component
	{
		public float value;
	}

	public class Text : Component
	{
		public string text;
	}

	public class Button : Component
	{
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent
		{
			private Action calls;

			public void AddListener(Action call)
			{
				calls += call;
			}

			public void Invoke()
			{
				if(calls != null)calls();
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
	}

	public interface IPointerEnterHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}
}

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		/// <summary>
		/// The value that the host holds for the axis, else 0.
		/// </summary>
		public static float GetAxis(string name)
		{
			float value;
			Engine.axes.TryGetValue(name, out value);

			return value;
		}
	}
}
