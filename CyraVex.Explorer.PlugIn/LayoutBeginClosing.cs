namespace CyraVex.Explorer.PlugIn
{
	/// <summary>
	/// must be fired prior to a Layout firing the close event; using this event a Layout can
	/// indicate whether the operation should be processed or aborted.  This is helpful for
	/// saving unsaved data or confirming closing of important content
	/// </summary>
	/// <param name="arg">if Abort is set to true, operation is cancelled</param>
	public delegate void LayoutBeginClosing(LayoutClosingArgs arg);
}
