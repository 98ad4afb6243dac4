namespace UnionAssets.FLE
{
	/// <summary>
	/// Data event handler function.
	/// </summary>
	public delegate void DataEventHandlerFunction(CEvent e);
}
