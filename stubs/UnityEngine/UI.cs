// A plain stand-in for the Unity engine: UI components and events; values are kept, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }

		/// <summary>A copy whose listeners on mapped targets call the targets' clones.</summary>
		internal UnityEvent Copy(Func<object, object> map) => new UnityEvent
		{
			listeners = listeners.Select(l => l.Target == null ? l : (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), map(l.Target), l.Method)).ToList()
		};
	}
}

namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public enum Type { Simple, Filled }
		public Sprite sprite;
		public Color color = Color.white;
		public Type type;
		[SerializeField] float fill = 1;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent();
		public Image image => GetComponent<Image>();
	}
}
