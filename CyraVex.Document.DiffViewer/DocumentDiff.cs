/*
 * Builds a two-column difference report from an embedded data space definition and hands it to a
 * report viewer. Callers add rows through AddDifference, AddMultiLineDifference and AddError, each
 * appending to one measure of the shared dataSpace by raising its row count. Show must come last:
 * it enables and indexes the rows loaded so far, adds the title row and localized captions, and
 * starts the viewer. AddMultiLineDifference aligns two multi-line texts line by line. It pairs
 * equal lines, emits unmatched lines with one side empty, and tags each row with an order number
 * and an attribute code.
 */
using System;
using System.IO;
using CyraVex.DataEngine;
using CyraVex.Rdl.Viewer;
using System.Reflection;
using CyraVex.Resources;
using CyraVex.Client;

namespace CyraVex.Document.DiffViewer
{
	using DataSpace = CyraVex.DataEngine.DataSpace;
	/// <summary>
	/// This class implements Differences viewer for Document Management System.
	/// </summary>
	class DocumentDiff
	{
		/// <summary>The measures of the differences data space (Files/RaportRoznic.i3edl).</summary>
		private enum Tables {
			/// <summary>
			/// Members are used as indexes into dataSpace.Measures, so their order has to follow
			/// the measures of the embedded definition.
			/// </summary>
			Sql,
			Error,
			Title
		}

		/// <summary>Its dimensions.</summary>
		private enum Columns {
			/// <summary>
			/// Used as indexes into dataSpace.Dimensions when Show sets their localized captions.
			/// </summary>
			CategoryA,
			CategoryB,
			CategoryC,
			EmptyAttrib,
			CategoryE
		}

		/// <summary>
		/// Column indexes of the Sql measure written by AddDifference; OrderBy and EmptyAttrib hold
		/// numbers, the others hold strings.
		/// </summary>
		private enum SqlColumns {
			CategoryA,
			NameA,
			CategoryB,
			NameB,
			CategoryC,
			DescriptionLeft,
			DescriptionRight,
			OrderBy,
			EmptyAttrib
		}

		/// <summary>
		/// Column indexes of the Error measure written by AddError.
		/// </summary>
		private enum ErrorColumns {
			CategoryA,
			NameA,
			Message
		}

		internal const int REMOVED = 1;
		internal const int ADDED = 2;
		/// <summary>
		/// Attribute codes that AddMultiLineDifference writes to EmptyAttrib: LEFT_EMPTY marks text
		/// only on the right, RIGHT_EMPTY text only on the left, and DIFF_SIDES a changed pair;
		/// matching pairs get 0.
		/// </summary>
		internal const int LEFT_EMPTY = 5;
		internal const int RIGHT_EMPTY = 6;
		internal const int DIFF_SIDES = 4;

		/// <summary>
		/// Lines shorter than this many characters are never searched for further down the other
		/// side; they pair only with the line directly opposite, and only when equal.
		/// </summary>
		private const int TEXT_LIMIT = 8;

		private DataSpace dataSpace;

		public DocumentDiff()
		{
			// The definition is read from a resource embedded in this assembly, and the stream is
			// closed once CreateDataSpace has consumed it.
			Stream stream = Assembly.GetExecutingAssembly()
				.GetManifestResourceStream("CyraVex.Document.DiffViewer.Files.RaportRoznic.i3edl");
			dataSpace = DataEngine.DataSpace.CreateDataSpace(stream, true);
			stream.Close();

			dataSpace.Reset();
		}


		public void AddMultiLineDifference(string categoryA, string nameA, string categoryB
			, string nameB, string categoryC, string descriptionLeft, string descriptionRight)
		{
			// This overload passes 0 as the attribute used when one whole side is null.
			AddMultiLineDifference(categoryA, nameA, categoryB, nameB, categoryC, descriptionLeft, descriptionRight, 0);
		}

		public void AddMultiLineDifference(string categoryA, string nameA, string categoryB
			, string nameB, string categoryC, string descriptionLeft, string descriptionRight, int emptyAttrib)
		{
			// order numbers the emitted rows from 0 upward so the report keeps line sequence;
			// iLeft and iRight point at the next unconsumed line of each side.
			int order = 0;
			int iLeft = 0, iRight = 0;

			TextDiff leftLines = new TextDiff(descriptionLeft);
			TextDiff rightLines = new TextDiff(descriptionRight);

			// When one whole side is null, no alignment is done: every line of the other side
			// becomes its own row with the caller's emptyAttrib.
			if (descriptionLeft == null)
			{
				for (int i = 0; i < rightLines.Lines.Length; i++)
				{
					AddDifference(categoryA, nameA, categoryB, nameB, categoryC, null, 
						CorrectText(rightLines.Lines[i]), order++, emptyAttrib);
				}
				return;
			}
			if (descriptionRight == null)
			{
				for (int i = 0; i < leftLines.Lines.Length; i++)
				{
					AddDifference(categoryA, nameA, categoryB, nameB, categoryC,
						CorrectText(leftLines.Lines[i]), null, order++, emptyAttrib);
				}
				return;
			}
			// Each pass consumes at least one line, either in a flush, in a matched pair or as a
			// lone left line, so the loop ends.
			while (iLeft < leftLines.Lines.Length || iRight < rightLines.Lines.Length)
			{
				string oneLeftLine = leftLines.GetLine(iLeft);
				string oneRightLine = rightLines.GetLine(iRight);

				// Once GetLine gives null for the right side, all remaining left lines become
				// left-only rows marked RIGHT_EMPTY; the mirror case follows.
				if (oneRightLine == null)
				{
					// Pozostawiono puste zak³adki prawe
					for (; iLeft < leftLines.Lines.Length; iLeft++)
					{
						AddDifference(categoryA, nameA, categoryB, nameB, categoryC,
							CorrectText(leftLines.Lines[iLeft]), null, order++, RIGHT_EMPTY);
					}
				}
				else if (oneLeftLine == null)
				{
					// Pozostawiono puste zak³adki lewe
					for (; iRight < rightLines.Lines.Length; iRight++)
					{
						AddDifference(categoryA, nameA, categoryB, nameB, categoryC, null
							, CorrectText(rightLines.Lines[iRight]), order++, LEFT_EMPTY);
					}
				}
				else
				{
					// A long left line is searched for on the right from iRight onward, while a
					// short one counts as found only when the current right line is identical; -1
					// means no match.
					int startIndexRight = oneLeftLine.Length >= TEXT_LIMIT
						? rightLines.FindExactLine(oneLeftLine, leftLines.Codes[iLeft], iRight)
						: (oneRightLine == oneLeftLine ? iRight : -1);
					// Right lines passed over before the match become right-only rows, then the
					// matched pair is written with attribute 0 and both sides advance.
					if (startIndexRight >= 0)
					{
						// S¹ przesuniête / wstawione wiersze po prawej stronie - dodaj je
						for (; iRight < startIndexRight; iRight++)
						{
							AddDifference(categoryA, nameA, categoryB, nameB, categoryC,
								null, CorrectText(rightLines.Lines[iRight]), order++, LEFT_EMPTY);
						}
						AddDifference(categoryA, nameA, categoryB, nameB, categoryC, 
							CorrectText(leftLines.Lines[iLeft++]), CorrectText(rightLines.Lines[iRight++]), order++, 0);
					}
					else 
					{
						// With no match for the left line, the current right line is searched for
						// on the left the same way, but a short right line is never matched here.
						int startIndexLeft = oneRightLine.Length >= TEXT_LIMIT 
							? leftLines.FindExactLine(oneRightLine, rightLines.Codes[iRight], iLeft) : -1;
						// Left lines passed over become left-only rows before the matched pair.
						if (startIndexLeft >= 0)
						{
							// S¹ przesuniête / wstawione wiersze po lewej stronie - dodaj je
							for (; iLeft < startIndexLeft; iLeft++)
							{
								AddDifference(categoryA, nameA, categoryB, nameB, categoryC,
									CorrectText(leftLines.Lines[iLeft]), null, order++, RIGHT_EMPTY);
							}
							AddDifference(categoryA, nameA, categoryB, nameB, categoryC, 
								CorrectText(leftLines.Lines[iLeft++]), CorrectText(rightLines.Lines[iRight++]), order++, 0);
						}
						else
						{
							// Nie ma przesuniêtych wierszy - jest zmiana. Czy jest kontynuacja diffa ?
							string nextLeftLine = leftLines.GetLine(iLeft+1);
							string nextRightLine = rightLines.GetLine(iRight+1);
							// If the lines after both current lines are equal, the two are taken
							// as one changed line: both sides advance and the row is DIFF_SIDES.
							// Otherwise only the left line is emitted, marked RIGHT_EMPTY, and the
							// right line waits for the next pass. For short lines a,x,c against
							// a,y,c this gives a|a with 0, x|y with DIFF_SIDES because c equals c,
							// then c|c with 0.
							if (nextLeftLine == nextRightLine)
							{
								++iRight;
							}
							else
							{
								oneRightLine = null;
							}
							AddDifference(categoryA, nameA, categoryB, nameB, categoryC,
								CorrectText(leftLines.Lines[iLeft++]), CorrectText(oneRightLine), 
								order++, (oneRightLine == null ? RIGHT_EMPTY : DIFF_SIDES));
						}
					}
				}
			}
		}

		private string CorrectText(string original)
		{
			// Null stays null so that one-sided rows keep an empty side; each tab becomes four
			// spaces.
			if (original == null) return null;
			original = original.Replace("\t", "    ");
			return original;
		}

		/// <summary>
		/// Adds one difference to measures.
		/// </summary>
		/// <param name="categoryA">Category from Document "A"</param>
		/// <param name="nameA">Document Name from "A"</param>
		/// <param name="categoryB">Category from Document "B"</param>
		/// <param name="nameB">Document Name from "B"</param>
		/// <param name="categoryC">Category of the Difference</param>
		/// <param name="descriptionLeft">Description from Document "A"</param>
		/// <param name="descriptionRight">Description from Document "B"</param>
		public void AddDifference(string categoryA, string nameA, string categoryB
			, string nameB, string categoryC, string descriptionLeft, string descriptionRight)
		{
			// Order and attribute both default to 0.
			AddDifference(categoryA, nameA, categoryB, nameB, categoryC, descriptionLeft, descriptionRight, 0, 0);
		}

		/// <summary>
		/// Adds one difference to measures.
		/// </summary>
		/// <param name="categoryA">Category from Document "A"</param>
		/// <param name="nameA">Document Name from "A"</param>
		/// <param name="categoryB">Category from Document "B"</param>
		/// <param name="nameB">Document Name from "B"</param>
		/// <param name="categoryC">Category of the Difference</param>
		/// <param name="descriptionLeft">Description from Document "A"</param>
		/// <param name="descriptionRight">Description from Document "B"</param>
		/// <param name="order">Sort order of the row</param>
		/// <param name="attrib">Attribute of the row</param>
		public void AddDifference(string categoryA, string nameA, string categoryB
			, string nameB, string categoryC, string descriptionLeft, string descriptionRight, int order, int attrib)
		{
			MeasureSpace sqlMeasures = dataSpace.Measures[(int)Tables.Sql];
			// The post-increment yields the index of the new row while raising the count;
			// CheckAllocation runs after the count grows and before any column is written.
			int currentRow = sqlMeasures.LoadedRows++;
			sqlMeasures.CheckAllocation();
			// Null arguments are stored as empty strings.
			sqlMeasures.Columns[(int)SqlColumns.CategoryA].stringData[currentRow] = categoryA == null ? string.Empty : categoryA;
			sqlMeasures.Columns[(int)SqlColumns.NameA].stringData[currentRow] = nameA == null ? string.Empty : nameA;
			sqlMeasures.Columns[(int)SqlColumns.CategoryB].stringData[currentRow] = categoryB == null ? string.Empty : categoryB;
			sqlMeasures.Columns[(int)SqlColumns.NameB].stringData[currentRow] = nameB == null ? string.Empty : nameB;
			sqlMeasures.Columns[(int)SqlColumns.CategoryC].stringData[currentRow] = categoryC == null ? string.Empty : categoryC;
			sqlMeasures.Columns[(int)SqlColumns.DescriptionLeft].stringData[currentRow] = descriptionLeft == null ? string.Empty : descriptionLeft;
			sqlMeasures.Columns[(int)SqlColumns.DescriptionRight].stringData[currentRow] = descriptionRight == null ? string.Empty : descriptionRight;
			// order and attrib are stored as numbers of the measure's doubleType.
			sqlMeasures.Columns[(int)SqlColumns.OrderBy].doubleData[currentRow] = (doubleType)order;
			sqlMeasures.Columns[(int)SqlColumns.EmptyAttrib].doubleData[currentRow] = (doubleType)attrib;
		}

		/// <summary>
		/// Adds error to measures.
		/// </summary>
		/// <param name="categoryA">Category</param>
		/// <param name="nameA">Name</param>
		/// <param name="message">Error message</param>
		public void AddError(string categoryA, string nameA, string message)
		{
			MeasureSpace sqlMeasures = dataSpace.Measures[(int) Tables.Error];
			// Same append pattern as AddDifference, applied to the Error measure.
			int currentRow = sqlMeasures.LoadedRows++;
			sqlMeasures.CheckAllocation();
			sqlMeasures.Columns[(int) ErrorColumns.CategoryA].stringData[currentRow] = categoryA == null ? string.Empty : categoryA;
			sqlMeasures.Columns[(int) ErrorColumns.NameA].stringData[currentRow] = nameA == null ? string.Empty : nameA;
			sqlMeasures.Columns[(int) ErrorColumns.Message].stringData[currentRow] = message == null ? string.Empty : message;
		}

		/// <summary>
		/// Adds title to the measures.
		/// </summary>
		/// <param name="description"></param>
		private void AddTitle(string[] description)
		{
			MeasureSpace titleMeasures = dataSpace.Measures[(int) Tables.Title];
			int currentRow = titleMeasures.LoadedRows++;
			titleMeasures.CheckAllocation();
			// Only as many strings are copied as both description and the loaded columns allow.
			// For example, 3 strings into 5 columns fill the first 3, and any extra strings are
			// dropped.
			int loadCount = titleMeasures.LoadedColumns > description.Length ? description.Length
				: titleMeasures.LoadedColumns;
			for(int j=0; j < loadCount; j++) {
				titleMeasures.Columns[j].stringData[currentRow] = description[j];
			}

			// All loaded title rows are enabled with an identity index, so row i is shown at
			// position i.
			titleMeasures.EnabledRows = titleMeasures.LoadedRows;
			for (int i = 0; i < titleMeasures.LoadedRows; i++)
			{
				titleMeasures.Index[i] = i;
			}
		}

		/// <summary>
		/// Shows the dialog with differences.
		/// </summary>
		internal void Show(string[] description, bool showDoc)
		{
			Assembly thisAssembly = Assembly.GetExecutingAssembly();
			MeasureSpace sqlMeasure = dataSpace.Measures[(int)Tables.Sql];
			// When no difference was added, an error row with localized texts is added instead.
			// This has to happen before the Error measure is enabled below, or the row would not
			// be counted.
			if (sqlMeasure.LoadedRows == 0)
			{
				AddError(Text.GetLocal(thisAssembly, "sameCatA"), Text.GetLocal(thisAssembly, "sameNameA"), Text.GetLocal(thisAssembly, "sameDesc"));
			}
			sqlMeasure.EnabledRows = sqlMeasure.LoadedRows;
			for (int i = 0; i < sqlMeasure.LoadedRows; i++)
			{
				sqlMeasure.Index[i] = i;
			}
			// The first five data space columns, as many as the Columns enum lists, are converted
			// to dictionaries only after all rows are loaded.
			for (int i = 0; i < 5; i++)
			{
				dataSpace.ConvertColumnToDictionary(dataSpace.Columns[i]);
			}

			sqlMeasure = dataSpace.Measures[(int) Tables.Error];
			sqlMeasure.EnabledRows = sqlMeasure.LoadedRows;
			for (int i = 0; i < sqlMeasure.LoadedRows; i++)
			{
				sqlMeasure.Index[i] = i;
			}

			// AddTitle appends a row on every call, so calling Show twice adds a second title row.
			AddTitle(description);
			dataSpace.Dimensions[(int)Columns.CategoryA].Text = Text.GetLocal(thisAssembly, "catA");
			dataSpace.Dimensions[(int)Columns.CategoryB].Text = Text.GetLocal(thisAssembly, "catB");
			dataSpace.Dimensions[(int)Columns.CategoryC].Text = Text.GetLocal(thisAssembly, "catC");
			dataSpace.Dimensions[(int)Columns.EmptyAttrib].Text = Text.GetLocal(thisAssembly, "catD");
			dataSpace.Dimensions[(int)Columns.CategoryE].Text = Text.GetLocal(thisAssembly, "catE");

			// Every dimension that holds rows gets "----" as its first caption.
			for (int i = 0; i < dataSpace.LoadedDimensions; i++)
			{
				if (dataSpace.Dimensions[i].LoadedRows > 0)
					dataSpace.Dimensions[i].Caption[0] = "----";
			}

			// The viewer receives the filled data space, and showDoc is passed through unchanged.
			RDLViewer rdlViewer = new RDLViewer();

			rdlViewer.Start(dataSpace, showDoc);
		}



	}
}
