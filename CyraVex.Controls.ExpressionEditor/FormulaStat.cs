/*
 * Rewrites a formula by replacing each bracketed name found in fieldNames with a parenthesized
 * placeholder array expression typed from its DbType. Bracketed tokens containing ".Recalculate()"
 * are removed, and any other bracketed token is left as written. Build first turns the text into a
 * tree of bracketed tokens, with nested brackets becoming children. PerformTypeUpdate then walks
 * that tree from last to first and edits the formula string.
 */
using System;
using System.Collections.Generic;
using CyraVex.Types.Data;

namespace CyraVex.Controls.ExpressionEditor
{
	internal class FormulaStat
	{
		public enum TokenType { None, Recalculate, NonVariable }
		public string Token;
		public TokenType Type;
		/// <summary>
		/// Offset of the token text just after its '[' within the string Build scanned; for a child
		/// that string is the parent token's text.
		/// </summary>
		public int Start;
		public bool IndexerAfter;
		public List<FormulaStat> ChildTokens = new List<FormulaStat>();

		public static string Convert(string formula, Dictionary<string, DbType> fieldNames)
		{
			List<FormulaStat> stat = new List<FormulaStat>();
			// build the stack
			Build(formula,stat,null, fieldNames);
			// convert the stack
			PerformTypeUpdate(ref formula, stat, fieldNames);
			// return the converted version
			return formula;
		}

		public override string ToString() { return String.Format("[{0}] {1}",this.Start,Token); }

		/// <summary>
		/// Bracket depth decides where a token ends: at the ']' that brings depth back to zero,
		/// while idx stays just after the outermost '['. Each token's inner text is scanned again
		/// with the token as parent, so nested tokens land in ChildTokens and only outermost ones
		/// reach result.
		/// </summary>
		private static void Build(string formula, List<FormulaStat> result, FormulaStat parent, Dictionary<string, DbType> fieldNames)
		{
			int level = 0;
			int idx = 0;
			bool inReverse = false;
			for (int i = 0; i < formula.Length; i++)
			{
				char ch = formula[i];
				switch (ch)
				{
					case '[':
					if (!inReverse)
					{
						idx = i + 1;
					}
					inReverse = true;
					level++;
						break;
					case ']':
						level--;
						break;
				}

				if (level == 0 && inReverse)
				{
					// get everything in the brackets
					FormulaStat stat = new FormulaStat();
					stat.Token = formula.Substring(idx, i - idx);
					stat.Start = idx;
					stat.IndexerAfter = CheckIndexer(formula, i + 1);
					if (stat.Token.Contains(".Recalculate()")) // type safe inline macros
					{
						stat.Type = TokenType.Recalculate;
					}
					// Any other token not in fieldNames is marked NonVariable; a token marked
					// Recalculate keeps that type.
					else if (!fieldNames.ContainsKey(stat.Token))
					{
						stat.Type = TokenType.NonVariable;
					}

					if (parent == null)
					{
						result.Add(stat);
					}
					else
					{
						parent.ChildTokens.Add(stat);
					}

					Build(stat.Token, result, stat, fieldNames);
					level = 0;
					inReverse = false;
				}
			}
		}

		/// <summary>
		/// Walks back to the nearest '[' above index 0 and reports whether ']' sits right before
		/// it; false when no such '[' exists.
		/// </summary>
		private static bool CheckIsIndexer(string formula, int start)
		{
			for (int i = start; i >= 0; i--)
			{
				char ch = formula[i];
				if (!Char.IsWhiteSpace(ch) && ch == '[' && i > 0)
				{
					return formula[i - 1] == ']';
				}
			}

			return false;
		}

		/// <summary>
		/// A token with children is not itself rewritten, only its leaves, which are handled from
		/// last to first. For example, with "[a] + [b][1]", where a is Money and b is IntType:
		/// "[1]" stays as it is, "[b]" becomes "(new doubleType[0])" with no "[0]" because "[1]"
		/// follows, and "[a]" becomes "(new decimalType[0])[0]".
		/// </summary>
		private static void PerformTypeUpdate(ref string formula, List<FormulaStat> stats, Dictionary<string, DbType> fieldNames)
		{
			for (int i = stats.Count - 1 ;i >= 0; i--)
			{
				FormulaStat stat = stats[i];
				if (stat.ChildTokens.Count > 0)
				{
					PerformTypeUpdate(ref formula, stat.ChildTokens, fieldNames);
				}
				else
				{
					// A match at 0 or no match is skipped, because the rewrite needs the character
					// before the match, which is normally its '['.
					int start = formula.LastIndexOf(stat.Token) ;
					if (start > 0)
					{
						// ready to reverse
						string closeToken = string.Empty;
						string token = string.Empty;
						string openToken = string.Empty;
						switch (stat.Type)
						{
							case TokenType.Recalculate:
								token = string.Empty;
								break;
							case TokenType.NonVariable:
								token = stat.Token;
								openToken = "[";
								closeToken = "]";
								break;
							default: // some sort of variable
								// When the token's '[' directly follows ']', the rewrite is
								// wrapped in "[(" ... ")]" so the result still reads as an index.
								bool hasIndexerBefore = CheckIsIndexer(formula, start - 1);
								closeToken = ")";
								openToken = hasIndexerBefore ? "[(" : "(";
								// indexer BEFORE comes first
								if (!stat.IndexerAfter)
								{
									closeToken += "[0]"; // try and access the first element in most cases
								}
								if (hasIndexerBefore)
								{
									closeToken += "]";
								}
								token = ReplaceToken(stat.Token, fieldNames);
								break;
						}

						string firstPart = formula.Substring(0, start -1);
						string lastUnprocessedPart = formula.Substring(start- 1);
						formula = firstPart + lastUnprocessedPart.Replace("["+ stat.Token +"]", openToken + token + closeToken);
					}
				}
			}
		}

		private static bool CheckIndexer(string formula, int start)
		{
			for (int i = start; i < formula.Length ; i++)
			{
				char ch = formula[i];
				if (!Char.IsWhiteSpace(ch))
				{
					return (ch == '[');
				}
			}

			return false;
		}

		/// <summary>
		/// Money maps to a decimalType placeholder, the listed numeric types to doubleType and
		/// every other DbType to string; a name absent from fieldNames comes back unchanged.
		/// </summary>
		private static string ReplaceToken(string token, Dictionary<string, DbType> fieldNames)
		{
			if (fieldNames.ContainsKey(token))
			{
				switch (fieldNames[token])
				{
					case CyraVex.Types.Data.DbType.Money:
						return "new decimalType[0]";
					case CyraVex.Types.Data.DbType.LongType:
					case CyraVex.Types.Data.DbType.IntType:
					case CyraVex.Types.Data.DbType.DoubleType:
					case CyraVex.Types.Data.DbType.SmallType:
					case CyraVex.Types.Data.DbType.ByteType:
					case CyraVex.Types.Data.DbType.DecimalType:
					case CyraVex.Types.Data.DbType.FloatType:
						return "new doubleType[0]";
					default:
						return "new string[0]";
				}
			}
			return token;
		}
	}
}
