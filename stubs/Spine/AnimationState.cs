// Stand-in for the Spine runtime's AnimationState: which animation plays on each track and whether
// it loops.
using System.Collections.Generic;

namespace Spine
{
	public class AnimationState
	{
		private readonly List<TrackEntry> _tracks = new List<TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			while (_tracks.Count <= trackIndex)
			{
				_tracks.Add(null);
			}
			// Any name is accepted, unlike Spine, which throws when the skeleton data lacks it.
			TrackEntry entry = new TrackEntry(new Animation(animationName), loop);
			_tracks[trackIndex] = entry;
			return entry;
		}

		public void ClearTracks()
		{
			_tracks.Clear();
		}
	}

	public class TrackEntry
	{
		public TrackEntry(Animation animation, bool loop)
		{
			Animation = animation;
			Loop = loop;
		}

		public Animation Animation { get; private set; }
		public bool Loop { get; private set; }
	}

	public class Animation
	{
		public Animation(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}
}
