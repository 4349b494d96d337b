/*
 * Attaches a fixed integer order to a property, set once through the constructor.
 */
using System;

namespace CyraVex.Types.Attribute
{
	[
	AttributeUsage(AttributeTargets.Property)
	]
	public class SimpleOrderAttribute : System.Attribute
	{
		private int order;
		public int Order
		{
			get { return order; }
		}

		public SimpleOrderAttribute(int order)
		{
			this.order = order;
		}
	}
}
