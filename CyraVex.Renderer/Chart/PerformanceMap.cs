/*
 * Draws a treemap: categories grouped by their level names become nested rectangles whose areas
 * follow the absolute values of the first series. Fill colours come from a palette driven by the
 * second series when there is one. Draw builds a tree from the data model, sorts siblings by
 * descending value and hands the root to RecursiveDraw, which splits a rectangle in two by value
 * until each part holds one node. Each drawn or hidden node is recorded in a RendererEventManager
 * that Draw returns; the eventManager field holds it only during one Draw call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyraVex.Rendering;
using System.Drawing;

namespace CyraVex.Renderer.Chart
{
	public class PerformanceMap
	{
		TreeStructure root;
		IChartDataModel dataModel;
		BasicChart settings;
		int colorSerieIndex;
		double splitMethod;
		Font font;
		Brush fontBrush;
		Pen groupingPen, positiveFrame, negativeFrame;
		Brush groupingBrush;
		StringFormat groupingStringFormat;
		RendererEventManager eventManager;
		public PerformanceMap(BasicChart properties)
		{
			this.settings = properties;
			dataModel = settings.Data;
			groupingStringFormat = new StringFormat();
			groupingStringFormat.FormatFlags = StringFormatFlags.NoWrap;
		}

		/// <summary>
		/// Records every descendant of tree with the same rectangle; used for groups too small to
		/// show their children.
		/// </summary>
		void AddHiddenElements(RectangleF rect, TreeStructure tree)
		{
			for (int i = 0; i < tree.Children.Count; i++)
			{
				TreeStructure item = tree.Children[i];
				eventManager.Add(new RendererEventItem(rect, RendererEventItemEnum.Element, item.Level, item.Category, 0));
				if (item.Children != null)
					AddHiddenElements(rect, item);
			}
		}
		/// <summary>
		/// Lays out tree.Children[lIndex..uIndex], whose absolute values sum to innerValue, inside
		/// rect. splitDirection 0 cuts the rectangle into top and bottom parts, and 1 into left and
		/// right parts.
		/// </summary>
		void RecursiveDraw(MetaGraphics canvas, RectangleF rect, TreeStructure tree, int lIndex, int uIndex, double innerValue, byte splitDirection)
		{
			// A range with a zero total draws nothing and registers no event item.
			if (innerValue == 0)
				return;
			if (lIndex == uIndex)
			{
				tree = tree.Children[lIndex];
                eventManager.Add(new RendererEventItem(rect, RendererEventItemEnum.Element, tree.Level, tree.Category, 0));
				//Rysowanie prostokąta
				String itemName = tree.Name;
				// Share of the parent: a value of 25 under a parent of 200 prints " (12.5%)".
				double userValue = Math.Abs(tree.Value) / tree.Parent.Value;
				String itemWithValue = itemName + userValue.ToString(" (#0.0%)");
                var param = new Dictionary<string, string>() { { "data-categoryindex", tree.Category.ToString() } };
				if (tree.Children == null)
				{
                    canvas.StartRegion("chartCategory", param, true);
                    canvas.DrawTextBox(itemWithValue, rect, tree.Value >= 0 ? positiveFrame : negativeFrame, settings.ColorSpace.GetBrush(dataModel.GetData(colorSerieIndex, tree.Category)), font, fontBrush);
                    canvas.EndRegion();
					return;
				}
				//Jeśli liść był pusty lub miał pustą nazwę, to bez grupy
				if (tree.Children.Count == 1 && tree.Children[0].Name == String.Empty)
				{
                    canvas.StartRegion("chartCategory", param, true);
					canvas.DrawTextBox(itemWithValue, rect, tree.Value >= 0 ? positiveFrame : negativeFrame, settings.ColorSpace.GetBrush(dataModel.GetData(colorSerieIndex, tree.Category)), font, fontBrush);
                    canvas.EndRegion();
					return;
				}
				//Grupa
                canvas.StartRegion("chartCategory", param, true);
				canvas.DrawTextBox(itemWithValue, rect, groupingPen, groupingBrush, font, fontBrush, groupingStringFormat);
                canvas.EndRegion();
				float lineH = font.Height;
				// Children are drawn only when the group is taller than 3.5 text lines; they go
				// below the header line, with 2 px margins at the sides and bottom.
				if (rect.Height > lineH * 3.5f)
				{
					rect.Offset(2, lineH + 3);
					rect.Height -= lineH + 5;
					rect.Width -= 4;
					RecursiveDraw(canvas, rect, tree, 0, tree.Children.Count - 1, tree.Value, splitDirection);
				}
				else
					AddHiddenElements(rect, tree);
			}
			else
			{
				double sum = 0;
				double fifty = innerValue * 0.5;
				// Walks the sorted range, adding absolute values until half of innerValue is
				// reached. With values 40, 30, 20, 10 (total 100), the loop stops at the second
				// item: the first part gets 40 + 30 = 70 and the rest gets 30.
				for (int j = lIndex; j <= uIndex; j++)
				{
					bool breakLoop;
					// Reaching the last item steps back one, so the second part always keeps at
					// least the last item and each recursion gets a smaller range.
					if (j == uIndex)
					{
						j--;
						breakLoop = true;
					}
					else
					{
						double val = tree.Children[j].Value;
						sum += val >= 0 ? val : -val;
						breakLoop = sum >= fifty;
					}
					if (breakLoop)
					{
						// With SplitMethod 0 the direction alternates, but it is flipped back to
						// cut across the long side when one side is more than twice the other. Any
						// other value cuts side by side when the width exceeds the height times
						// SplitMethod.
						if (splitMethod == 0)
						{
							splitDirection ^= 1;
							if (splitDirection == 0)
							{
								if (rect.Height * 2 < rect.Width)
									splitDirection ^= 1;
							}
							else
							{
								if (rect.Width * 2 < rect.Height)
									splitDirection ^= 1;
							}
						}
						else
							splitDirection = (rect.Height * splitMethod < rect.Width) ? (byte)1 : (byte)0;
						// Example: a 300 x 200 rect cut side by side with factor 0.7 gives a first
						// part 210 wide and a second part 90 wide.
						double factor = sum / innerValue;
						int width = (int)rect.Width;
						int height = (int)rect.Height;
						if (splitDirection == 0)
							height = (int)Math.Round(rect.Height * factor);
						else
							width = (int)Math.Round((rect.Width * factor));
						RecursiveDraw(canvas, new RectangleF(rect.X, rect.Y, width, height), tree, lIndex, j, sum, splitDirection);
						float width2 = rect.Width - (splitDirection == 0 ? 0 : width);
						float height2 = rect.Height - (splitDirection == 0 ? height : 0);
						// The second part is skipped when rounding has left it no area.
						if (width2 > 0 && height2 > 0)
							RecursiveDraw(canvas, new RectangleF(rect.X + (splitDirection == 0 ? 0 : width), rect.Y + (splitDirection == 0 ? height : 0), width2, height2), tree, j + 1, uIndex, innerValue - sum, splitDirection);
						break;
					}
				}
			}
		}

		internal RendererEventManager Draw(MetaGraphics canvas, RectangleF rect)
		{
            var retValue = eventManager = new RendererEventManager();
			// Without series, categories or category levels, nothing is drawn and an empty manager
			// is returned.
			if (dataModel.SeriesCount > 0 && dataModel.CategoryCount > 0 && dataModel.CategoryLevelCount > 0)
			{
				// Everything drawn ends one pixel short of the right and bottom edges of the given
				// area.
				rect.Width--;
				rect.Height--;
				//Init from properties
				this.splitMethod = settings.PerformanceMapProperties.SplitMethod;
				font = settings.PerformanceMapProperties.LabelFont;
				if (font == null)
					font = new Font("Arial", 10, GraphicsUnit.Pixel);
				fontBrush = new SolidBrush(settings.PerformanceMapProperties.LabelColor);
				positiveFrame = new Pen(settings.PerformanceMapProperties.PositiveFrame);
				negativeFrame = new Pen(settings.PerformanceMapProperties.NegativFrame);
				groupingPen = new Pen(settings.PerformanceMapProperties.GroupFrameColor);
				groupingBrush = new SolidBrush(settings.PerformanceMapProperties.GroupColor);

				//Setup data
                colorSerieIndex = dataModel.SeriesCount == 1 ? 0 : 1;				
                settings.ColorSpace.DynamicMinimalValue = dataModel.GetMinValue(colorSerieIndex);
                settings.ColorSpace.DynamicMaximalValue = dataModel.GetMaxValue(colorSerieIndex);      
				settings.ColorSpace.PrepareColorTable();

				//Build tree
				int maxIndex = dataModel.CategoryLevelCount - 1;
				// trees holds the node last created on each level. New nodes are made from the
				// first level whose name differs from the previous category's, and on every level
				// below it. The leaf level always gets a new node carrying the category's value,
				// with NaN counted as 0.
				TreeStructure[] trees = new TreeStructure[maxIndex + 1];
				for (int i = 0; i <= maxIndex; i++)
					trees[i] = new TreeStructure(String.Empty);
				root = new TreeStructure(String.Empty);
				for (int category = 0; category < dataModel.CategoryCount; category++)
				{
					double val = 0;
					bool change = false;
					TreeStructure parent = root;
					for (int level = 0; level <= maxIndex; level++)
					{
						string str = dataModel.GetCategory(level, category);
						if (trees[level].Name != str)
							change = true;
						if (change || (level == maxIndex))
						{
							if (level == maxIndex)
							{
								val = dataModel.GetData(0, category);
								if (Double.IsNaN(val))
									val = 0;
							}
							trees[level] = new TreeStructure(str, level, category, val);
							parent.AddChild(trees[level]);
						}
						parent = trees[level];
					}
				}
				//Sort tree
				root.Sort();
				//Draw
				canvas.FillRectangle(groupingBrush, rect);
				// root.Value is the sum of all absolute leaf values, built up by AddChild.
				RecursiveDraw(canvas, rect, root, 0, root.Children.Count - 1, root.Value, 0);
                // retValue keeps the manager after the field is cleared.
                eventManager = null;
			}
            return retValue;
		}

		class TreeStructure : IComparer<PerformanceMap.TreeStructure>
		{
			internal String Name;
			internal int Level;
			internal int Category;
			internal double Value;
			internal TreeStructure Parent;
			internal List<TreeStructure> Children;
			/// <summary>
			/// Adds the absolute value of the new child to this node and to every ancestor, so each
			/// Value is the absolute total of its subtree. A leaf keeps its signed value, which
			/// selects the positive or negative frame.
			/// </summary>
			internal void AddChild(TreeStructure item)
			{
				if (Children == null)
					Children = new List<TreeStructure>();
				Children.Add(item);
				item.Parent = this;
				TreeStructure le = this;
                double val = Math.Abs(item.Value);
				while (le != null)
				{
					le.Value += val;
					le = le.Parent;
				}
			}
			internal TreeStructure(string name)
			{
				this.Name = name;
                this.Value = 0;
			}
			internal TreeStructure(string name, int level, int category, double value)
			{
				this.Name = name;
				this.Level = level;
				this.Category = category;
				this.Value = value;
			}
			/// <summary>
			/// Orders nodes by descending Value.
			/// </summary>
			public int Compare(TreeStructure a, TreeStructure b)
			{
				double temp = a.Value - b.Value;
				if (temp < 0)
					return 1;
				else if (temp != 0)
					return -1;
				return 0;
			}
			/// <summary>
			/// Sorts children recursively, largest first; whether to recurse into the grandchildren
			/// is decided by the first child alone.
			/// </summary>
			internal void Sort()
			{
				if (Children != null)
				{
					if (Children[0].Children != null)
						foreach (TreeStructure item in Children)
							item.Sort();
					Children.Sort(new Comparison<TreeStructure>(Compare));
				}
			}
		}
	}
}
