using UnityEngine;

/// <summary>
/// Watches the screen size and raises OnResize when it changes, e.g. on rotating the device.
/// </summary>
public class ResizeManager : MonoBehaviour
{
	public delegate void ResizeDelegate();
	public static ResizeDelegate OnResize;

	private int _width;
	private int _height;

	public static bool IsPortrait
	{
		get
		{
			return Screen.height > Screen.width;
		}
	}

	void Awake()
	{
		// The size at start is the reference; listeners lay themselves out for it on their own.
		_width = Screen.width;
		_height = Screen.height;
	}

	void Update()
	{
		if (Screen.width == _width && Screen.height == _height)
		{
			return;
		}

		_width = Screen.width;
		_height = Screen.height;

		if (OnResize != null)
		{
			OnResize();
		}
	}
}
