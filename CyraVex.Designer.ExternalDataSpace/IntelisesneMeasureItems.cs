/*
 * Builds an autocomplete list for a measure's code from names declared in the parent code, a fixed
 * keyword set, bracketed field paths and <<macro>> names, and sorts it once. Index maps each
 * display position to a list position, and ResortForPhrase rearranges it so that entries starting
 * with the typed phrase come first. The phrase, context and type getters read through Index, and
 * GetCountOfFits reports cumulative bucket sizes.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Text.RegularExpressions;

using CyraVex.Document.Template.ExternalDataSpace;

namespace CyraVex.Designer.ExternalDataSpace
{
	internal class IntelisesneMeasureItems : Controls.IntelisenseList, IDisposable
	{
		internal IntelisesneMeasureItems(ExternalMeasureSpace measure)
		{
			if (!string.IsNullOrEmpty(measure.Parent.Code))
			{
				// Matches method-like declarations, meaning a type word followed by whitespace, []
				// or a generic part, then a name and parentheses; group 3 is the name, and group 4
				// is the text between the parentheses, used as context.
				foreach (Match match in Regex.Matches(measure.Parent.Code, @"\b(\w+\b(\s|\[\]|\<.*\>))\s*(\w+)\b\s*\((.*)\)"))
				{
					if (match.Groups.Count == 5)
					{
						this.Add(new Controls.SQLDataSource.ListElement(match.Groups[3].Value,
							match.Groups[4].Value,Controls.AutoCompleteTypes.KeyWord));
					}
				}

				// Matches variables of the listed types; a name followed directly by ( is skipped,
				// and the type word becomes the context.
				foreach (Match match in Regex.Matches(measure.Parent.Code, @"\b(string|double|int|bool|doubleType|DatePoint|MeasureSpace|ColumnBase|Dictionary|HashSet|List)(\[\]|\<.*\>)*\s+(\w+)\b(?!\()"))
				{
					if (match.Groups.Count == 4)
					{
						this.Add(new Controls.SQLDataSource.ListElement(match.Groups[3].Value, match.Groups[1].Value, Controls.AutoCompleteTypes.KeyWord));
					}
				}
			}

			foreach (string keyword in SQLKeyWords)
				this.Add(new Controls.SQLDataSource.ListElement(keyword, string.Empty, Controls.AutoCompleteTypes.KeyWord));

			foreach (ExternalField field in measure.Fields)
				LoadFields(field, string.Empty);

			foreach (ExternalMacro macro in measure.Parent.Macros)
				this.Add(new Controls.SQLDataSource.ListElement("<<" + macro.Name + ">>", string.Empty, Controls.AutoCompleteTypes.Tabele));

			CompleteList();
		}

		/// <summary>
		/// Entries flagged FIELD are not added themselves; if they are also ARRAY, their name
		/// becomes a path prefix for the children, so an array "Items" with a child "Price" gives
		/// "[Items.Price]".
		/// </summary>
		private void LoadFields(ExternalField field, string path)
		{
			if ((field.Settings & (int)ExternalField.FieldSettings.FIELD) > 0)
			{
				if ((field.Settings & (int)ExternalField.FieldSettings.ARRAY) > 0)
				{
					// The path is a local string, so the prefix reaches only this field's children
					// and not its siblings.
					path += field.ToString() + ".";
				}
			}
			else
			{
				this.Add(new Controls.SQLDataSource.ListElement("[" + path + field.ToString() + "]",
					field.Type.ToString(), Controls.AutoCompleteTypes.Field));
			}

			if (field.Fields != null)
			{
				foreach (ExternalField sub in field.Fields)
					LoadFields(sub, path); // try sub members
			}
		}

		int[] Index;
		/// <summary>
		/// Bucket counts indexed by onTheList; ResortForPhrase sets only the values 0 and 2.
		/// </summary>
		private int[] arrayOfFits = new int[4];
		readonly internal string[] SQLKeyWords = new string[] { "Length", "Substring", "if", "else", "switch", "case",
		"while", "true", "false", "Trim", "StartsWith", "IndexOf", "NULL", "for", "GetDate", "string", "return", "doubleType", "int", "AddDate", "SetDate", 
		"DatePoint", "double" , "Empty"};

		private void CompleteList()
		{
			Sort();
			// Index starts as the identity mapping of the sorted list and has one slot for each
			// entry present at construction.
			Index = new int[Count];
			for (int i = 0; i < Count; i++)
			{
				Index[i] = i;
			}
		}

		public void Dispose()
		{
			this.Clear();
		}

		internal override string GetPhrase(int index)
		{
			return (this[Index[index]] as Controls.SQLDataSource.ListElement).KeyWord;
		}

		internal override string GetContext(int index)
		{
			return (this[Index[index]] as Controls.SQLDataSource.ListElement).Context;
		}

		internal override Controls.AutoCompleteTypes GetType(int index)
		{
			return (this[Index[index]] as Controls.SQLDataSource.ListElement).Type;
		}

		internal override int GetCountOfFits(int index)
		{
			return arrayOfFits[index];
		}

		internal override void ResortForPhrase(string phrase, string context)
		{
			for (int i = 0; i < arrayOfFits.Length; i++)
				arrayOfFits[i] = 0;

			for (int i = 0; i < Count; i++)
			{
				Controls.SQLDataSource.ListElement element = this[i] as Controls.SQLDataSource.ListElement;
				// onTheList becomes 2 when the keyword starts with the phrase, ignoring case, and
				// 0 otherwise; that bucket's count is increased.
				arrayOfFits[(int)(element.onTheList = element.KeyWord.StartsWith(phrase,
					StringComparison.InvariantCultureIgnoreCase) ? (byte)2 : (byte)0)]++;
			}

			// With no matches and a phrase longer than one character, Index keeps its previous
			// order.
			if ((arrayOfFits[2] + arrayOfFits[3]) == 0 && phrase.Length > 1) return; // No results

			// Calculate places of the Items

			int[] Offsets = new int[4];
			// This is a counting sort with bucket 3 first, then 2, 1 and 0. For example, with 10
			// entries and 3 matches the starting offsets are 0 for the matches and 3 for the rest,
			// and each group keeps its sorted order.
			Offsets[2] = arrayOfFits[3];
			Offsets[1] = arrayOfFits[2] + Offsets[2];
			Offsets[0] = arrayOfFits[1] + Offsets[1];

			for (int i = 0; i < Count; i++)
				Index[Offsets[(this[i] as Controls.SQLDataSource.ListElement).onTheList]++] = i;

			// These sums make the counts cumulative, so GetCountOfFits(k) is the number of entries
			// whose bucket is k or higher; in the example, bucket 2 gives 3 and bucket 0 gives 10.
			arrayOfFits[2] += arrayOfFits[3];
			arrayOfFits[1] += arrayOfFits[2];
			arrayOfFits[0] += arrayOfFits[1];
		}

		internal override int Find(string key)
		{
			// The search relies on the order set by Sort in CompleteList and returns a list
			// position, not an Index position.
			return base.BinarySearch(key);
		}
	}
}
