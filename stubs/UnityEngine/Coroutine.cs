// Stand-in for the Unity engine: Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, Time, EndOfFrame }

		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		readonly IEnumerator routine;
		internal bool done;
		Wait wait;
		int resumeFrame;
		double resumeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
			Engine.coroutines.Add(this);
		}

		internal void Stop()
		{
			done = true;
			Engine.coroutines.Remove(this);
		}

		// Due in the coroutine phase of the frame (after Update).
		internal bool DueAfterUpdate()
		{
			if (done || Engine.frame < resumeFrame) return false;
			switch (wait)
			{
				case Wait.Frame: return true;
				case Wait.Time: return Time.timeExact >= resumeTime - 1e-6;
				default: return false;
			}
		}

		internal bool DueAtEndOfFrame()
		{
			return !done && wait == Wait.EndOfFrame && Engine.frame >= resumeFrame;
		}

		// Runs to the next yield and records what it waits for.
		internal void Step()
		{
			if (done) return;
			if (owner.destroyed || !owner.gameObject.activeInHierarchy)
			{
				Stop();
				return;
			}
			bool more;
			try
			{
				more = routine.MoveNext();
			}
			catch (Exception e)
			{
				Engine.ReportException(e);
				more = false;
			}
			if (done) return;
			if (!more)
			{
				Stop();
				return;
			}
			object current = routine.Current;
			resumeFrame = Engine.frame + 1;
			switch (current)
			{
				case WaitForSeconds w:
					wait = Wait.Time;
					resumeTime = Time.timeExact + w.seconds;
					break;
				case WaitForEndOfFrame _:
					wait = Wait.EndOfFrame;
					resumeFrame = Engine.inEndOfFrame ? Engine.frame + 1 : Engine.frame;
					break;
				// Any other yielded value, a Coroutine or AsyncOperation included, waits one frame
				// only, whereas Unity waits until a yielded coroutine ends or the operation is
				// done.
				default:
					wait = Wait.Frame;
					break;
			}
		}
	}
}
