// Stand-in for the event object of Union Assets' flash-like event library (UnionAssets.FLE), which
// src/UnionAssets/FLE's DataEventHandlerFunction hands to its listeners.
namespace UnionAssets.FLE
{
	public class CEvent
	{
		public CEvent(string name, object data)
		{
			this.name = name;
			this.data = data;
		}

		public string name { get; private set; }
		public object data { get; private set; }
	}
}
