using System;
using System.Collections.Generic;

namespace CyraVex.Document.Template.RDLReport.RDL2005
{
    /// <summary>
    /// Summary description for MultiValuesDictionary.
    /// </summary>
	public class MultiValuesDictionary
	{
		Dictionary<string,object> dict= new Dictionary<string,object>();

		/// <summary>
		/// Gets the keys.
		/// </summary>
		public IEnumerable<string> GetKeys()
		{
			return dict.Keys;
		}

		/// <summary>
		/// Adds the specified name.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="o">The o.</param>
		public void Add(string name, object o)
		{
			// Null or empty names are dropped without error.
			if (string.IsNullOrEmpty(name))
			{
				return;
			}

			// A second value for an existing name turns the single stored value into a list
			// holding both, in the order added.
			if (dict.ContainsKey(name))
			{
				object existing = dict[name];
				List<object> lst = existing as List<object>;

				// Once a list is stored, further values are appended to it. A value that is itself
				// a List of object is taken for that list, so adding one as the first value makes
				// later values join it.
				if(lst != null)
				{
					lst.Add(o);
					return;
				}

				lst = new List<object>();
				lst.Add(existing);
				lst.Add(o);

				dict.Remove(name);
				dict.Add(name, lst);
			}
			else
			{
				dict.Add(name,o);
			}
		}

		/// <summary>
		/// Determines whether the specified key contains key.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns>
		/// 	<c>true</c> if the specified key contains key; otherwise, <c>false</c>.
		/// </returns>
		public bool ContainsKey(string key)
		{
			return dict.ContainsKey(key);
		}

		/// <summary>
		/// Gets the <see cref="System.Object"/> with the specified key.
		/// </summary>
		public object this[string key]
		{
			get 
			{
				// Throws KeyNotFoundException for an unknown key. The value is either a single
				// object or a List of object when the name was added more than once.
				return dict[key];
			}
		}
	}
}
