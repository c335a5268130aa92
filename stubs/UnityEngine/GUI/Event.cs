// Stands in for the engine (UnityEngine): GUI events. Each frame has one repaint event; no key or mouse event ever comes.
namespace UnityEngine
{
	public class Event
	{
		private static Event currentEvent;
		private static int currentFrame = -1;

		public EventType type;
		public KeyCode keyCode;
		public Vector2 delta;

		public static Event current
		{
			get
			{
				if (Event.currentFrame != Time.frameCount || Event.currentEvent == null)
				{
					Event.currentEvent = new Event();
					Event.currentEvent.type = EventType.Repaint;
					Event.currentFrame = Time.frameCount;
				}
				return Event.currentEvent;
			}
		}

		public bool isKey
		{
			get { return this.type == EventType.KeyDown || this.type == EventType.KeyUp; }
		}

		public void Use()
		{
			this.type = EventType.Used;
		}
	}

	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		MouseDrag = 3,
		KeyDown = 4,
		KeyUp = 5,
		ScrollWheel = 6,
		Repaint = 7,
		Layout = 8,
		Used = 12,
		mouseDown = 0,
		keyDown = 4
	}
}
