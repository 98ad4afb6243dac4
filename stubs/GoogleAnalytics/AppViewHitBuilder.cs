// Stand-in for the Google Analytics V3 plug-in's screen-view hit builder.
public class AppViewHitBuilder
{
	private string _screenName;

	public AppViewHitBuilder SetScreenName(string screenName)
	{
		_screenName = screenName;
		return this;
	}

	public string GetScreenName()
	{
		return _screenName;
	}
}
