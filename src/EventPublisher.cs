using System.Collections.Generic;

public interface EventListener
{
	void HandleEvent(GameEvent e);
}

/// <summary>
/// Keeps the listeners that scenes and popups add on Awake and remove on OnDestroy.
/// </summary>
public class EventPublisher
{
	private List<EventListener> listeners = new List<EventListener>();

	public void AddListener(EventListener listener)
	{
		listeners.Add(listener);
	}

	public void RemoveListener(EventListener listener)
	{
		listeners.Remove(listener);
	}
}
