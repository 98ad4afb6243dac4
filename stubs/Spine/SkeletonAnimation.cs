// Stand-in for the Spine runtime's SkeletonAnimation component: keeps the skeleton's skin and the
// animation on each track; nothing advances or is drawn.
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
	public float timeScale = 1f;

	// Private so that Instantiate gives every copy its own skeleton and state.
	private Spine.Skeleton _skeleton;
	private Spine.AnimationState _state;

	public Spine.Skeleton skeleton
	{
		get
		{
			if (_skeleton == null)
			{
				_skeleton = new Spine.Skeleton();
			}
			return _skeleton;
		}
	}

	public Spine.AnimationState state
	{
		get
		{
			if (_state == null)
			{
				_state = new Spine.AnimationState();
			}
			return _state;
		}
	}
}
