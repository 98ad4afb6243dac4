// Stand-in for the Spine runtime's Event (named by src/Spine/Timeline): a named event fired at a
// time of an animation.
namespace Spine
{
	public class Event
	{
		public Event(float time, string name)
		{
			Time = time;
			Name = name;
		}

		public float Time { get; private set; }
		public string Name { get; private set; }
	}
}
