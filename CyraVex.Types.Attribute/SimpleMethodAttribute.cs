/*
 * Marks a property with a method name and finds that instance method on an object at runtime.
 */
using System;
using System.Reflection;

namespace CyraVex.Types.Attribute
{
	[
	AttributeUsage(AttributeTargets.Property)
	]
	public class SimpleMethodAttribute : System.Attribute
	{
		private string methodName;
		public string MethodName
		{
			get { return methodName; }
		}

		public SimpleMethodAttribute(string methodName)
		{
			this.methodName = methodName;
		}

		internal MethodInfo GetDynamicMethod(object target)
		{
			if (target != null)
			{
				Type t = target.GetType();
				while (t != null)
				{
					// GetMethod with NonPublic does not return private methods declared on base
					// classes, so the loop walks up BaseType. It returns the most-derived match,
					// or null when nothing matches or target is null.
					MethodInfo mi = t.GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
					if (mi != null)
					{
						return mi;
					}
					t = t.BaseType;
				}
			}
			return null;
		}
	}
}
