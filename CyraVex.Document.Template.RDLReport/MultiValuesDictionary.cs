/*
 * Maps string names to a single object, or to a List<object> holding every value in the order
 * added once a name has been added twice.
 */
using System;
using System.Collections.Generic;

namespace CyraVex.Document.Template.RDLReport
{
  public class MultiValuesDictionary
  {
    private Dictionary<string, object> dict = new Dictionary<string, object>();

    public IEnumerable<string> GetKeys()
    {
      return dict.Keys;
    }

    public void Add(string name, object o)
    {
      // Null or empty names are dropped without error.
      if (String.IsNullOrEmpty(name))
        return;

      if (dict.ContainsKey(name))
      {
        object existingObject = dict[name];

        // A value that was itself added as a List<object> becomes the accumulator, so later values
        // for that name are appended into that same list.
        List<object> objList = existingObject as List<object>;

        if (objList != null)
        {
          objList.Add(o);
        }
        else
        {
          objList = new List<object>();
          objList.Add(existingObject);
          objList.Add(o);

          dict.Remove(name);
          dict.Add(name, objList);
        }
      }
      else
        dict.Add(name, o);
    }

    public bool ContainsKey(string key)
    {
      return dict.ContainsKey(key);
    }

    /// <summary>
    /// Throws KeyNotFoundException for an absent key, so callers check ContainsKey first and test
    /// whether the result is a List&lt;object&gt;.
    /// </summary>
    public object this[string key]
    {
      get { return dict[key]; }
    }
  }
}
