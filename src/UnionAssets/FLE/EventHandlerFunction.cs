namespace UnionAssets.FLE
{
	/// <summary>
	/// Event handler function.
	/// </summary>
	public delegate void EventHandlerFunction();
}
