// Stand-in for the plug-ins' ApplicationManager: turns the app's pause and focus messages into
// OnDeactivated when the player leaves and OnActivated(seconds away) when they return.
using System;

public class ApplicationManager : Singleton<ApplicationManager>
{
	public event Action<int> OnActivated;
	public event Action OnDeactivated;

	private bool _away;
	private DateTime _leftAt;

	// Pause and focus both arrive when leaving or returning; only the first of each counts.
	void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			Deactivate();
		}
		else
		{
			Activate();
		}
	}

	void OnApplicationFocus(bool focused)
	{
		if (focused)
		{
			Activate();
		}
		else
		{
			Deactivate();
		}
	}

	private void Deactivate()
	{
		if (_away)
		{
			return;
		}
		_away = true;
		_leftAt = DateTime.UtcNow;
		if (OnDeactivated != null)
		{
			OnDeactivated();
		}
	}

	private void Activate()
	{
		if (!_away)
		{
			return;
		}
		_away = false;
		int secondsAway = (int)(DateTime.UtcNow - _leftAt).TotalSeconds;
		if (OnActivated != null)
		{
			OnActivated(secondsAway);
		}
	}
}
