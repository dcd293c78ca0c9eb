using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Event hub: handlers are added per event type, and Raise calls those added for the raised
/// event's exact type, in the order they were added.
/// </summary>
public class Events {
	private static Events s_instance;

	public static Events instance {
		get {
			if (s_instance == null) {
				s_instance = new Events();
			}
			return s_instance;
		}
	}

	private readonly Dictionary<System.Type, List<System.Action<EventBase>>> m_handlers = new Dictionary<System.Type, List<System.Action<EventBase>>>();

	public void AddListener<T>(System.Action<T> handler) where T : EventBase {
		List<System.Action<EventBase>> list;
		if (!m_handlers.TryGetValue(typeof(T), out list)) {
			list = new List<System.Action<EventBase>>();
			m_handlers[typeof(T)] = list;
		}
		list.Add(e => handler((T)e));
	}

	public void Raise(EventBase e) {
		List<System.Action<EventBase>> list;
		if (m_handlers.TryGetValue(e.GetType(), out list)) {
			foreach (System.Action<EventBase> handler in list.ToArray()) {
				handler(e);
			}
		}
	}
}

public class EventSlide : EventBase {}

public class EventSlideFast : EventBase {}

public class EventFallImpact : EventBase {
	public readonly float impact;

	public EventFallImpact(float impact) {
		this.impact = impact;
	}
}

public class EventHeadImpact : EventBase {
	public readonly float impact;

	public EventHeadImpact(float impact) {
		this.impact = impact;
	}
}
