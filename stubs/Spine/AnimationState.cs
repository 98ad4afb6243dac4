// Stand-in for the Spine runtime's AnimationState: which animation plays on each track, whether
// it loops and how long it has played.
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
			TrackEntry entry = new TrackEntry(new Animation(animationName), loop);
			_tracks[trackIndex] = entry;
			return entry;
		}

		/// <summary>The entry on that track, or null when the track is empty.</summary>
		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < _tracks.Count ? _tracks[trackIndex] : null;
		}

		public void ClearTracks()
		{
			_tracks.Clear();
		}

		public void Update(float delta)
		{
			foreach (TrackEntry entry in _tracks)
			{
				if (entry != null)
				{
					entry.Time += delta;
				}
			}
		}

		/// <summary>A playing animation moves the skeleton out of its setup pose.</summary>
		public void Apply(Skeleton skeleton)
		{
			foreach (TrackEntry entry in _tracks)
			{
				if (entry != null)
				{
					skeleton.InSetupPose = false;
				}
			}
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
		public float Time { get; set; }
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
