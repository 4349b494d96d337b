/*
 * Parsing helpers that return a default instead of throwing, plus GetUniqueText. GetUniqueText
 * makes a name distinct from a list by adding or raising a "_number" suffix. It relies on the
 * private StringSplitter to split each name into its core and numeric suffix.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyraVex.Document.Template.DataSpace
{
	public static class Helper
	{
		public static int TryParseInt ( string intValue, int defaultValue ) 
		{
			if ( !String.IsNullOrEmpty ( intValue) )
			{
				int intresult;
				if ( Int32.TryParse ( intValue, out intresult ) ) 
					return intresult;
			}
			return defaultValue;
		}
		
		/// <summary>
		/// Parsing ignores case. Any failure, whether an unknown name or T not being an enum, is
		/// swallowed and the default is returned.
		/// </summary>
		public static T TryParseEnum <T> ( string stringValue, T defaultValue ) 
		{
			T result = defaultValue;
			if ( !string.IsNullOrEmpty ( stringValue ) ) {
				try {
					result = (T) Enum.Parse ( typeof(T), stringValue, true);
				} catch {
				}
			}
			return result;
		}
		
	    /// <summary>
	    /// Splits at the last separator only. "Sales_3" gives core "Sales" and suffix 3. "Sales_x",
	    /// and "_3" (separator at index 0), keep the whole text as the core with suffix 0.
	    /// </summary>
	    private class StringSplitter {
	        private readonly string core;
	        private readonly int suffix;
	        
	        public string Core {
	        	get { return core; }
	        }
	        
	        public int Suffix {
	        	get { return suffix; }
	        }
	        
		    public StringSplitter(string text, char separator) {
		        if (string.IsNullOrEmpty(text)) {
		        	core = string.Empty;
		        	suffix = 0;
		        	return;
		        }
		        int pos = text.LastIndexOf(separator);
		        if (pos > 0) {
		        	int value;
		        	if (int.TryParse (text.Substring (pos + 1), out value)) {
		        		core = text.Substring (0, pos);
		        		suffix = value;
		        		return;
		        	}
		        	core = text;
		        	return;
		        }
		        core = text;		        
		    }
	    }
	    
	    /// <summary>
	    /// Example: text "Sales" with list {"Sales", "Sales_2"}. The core is "Sales" and the suffix
	    /// starts at 0. The entry "Sales" equals text, so the suffix becomes 1. "Sales_2" has
	    /// suffix 2, which is not below 1, so the suffix becomes 3. The result is "Sales_3". The
	    /// outcome depends on list order: {"Sales_2", "Sales"} gives "Sales_4".
	    /// </summary>
	    public static string GetUniqueText(string text, IEnumerable <string> list) 
	    {
	    	IList<string> lst = list as IList<string>;
	    	if (lst == null)
	    		lst = new List <string>(list);
	    	// A text not yet in the list is returned unchanged.
	    	if (!lst.Contains (text))
	    		return text;
	    	StringSplitter ss = new StringSplitter(text, '_');
	    	int suffix = ss.Suffix;
	    	string core = ss.Core;
	    	foreach (string s in list) {
	    		StringSplitter ss2 = new StringSplitter(s, '_');
	    		if (ss2.Core == ss.Core) {
	    			if (s == text)
	    				suffix++;
	    			else if (suffix <= ss2.Suffix)
	    				suffix = ss2.Suffix + 1;
	    		}
	    	}
	    	if (suffix > 0)
	    		core = core + "_" + suffix.ToString ();
	    	return core;
	    }
	}
}
