/*
 * Event arguments with no data beyond what EventArgs itself provides.
 */
using System;

namespace CyraVex.Designer.PlugIn
{
	public class LayoutTabClickArgs : EventArgs
	{
		public LayoutTabClickArgs()
		{

		}
	}
}
