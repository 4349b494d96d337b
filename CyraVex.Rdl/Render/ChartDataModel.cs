using System;
using System.Collections.Generic;
using System.Linq;
using CyraVex.Renderer.Chart;
using CyraVex.Rdl.Runtime;
using CyraVex.DataEngine;

namespace CyraVex.Rdl.Render
{
	/// <summary>
	/// Contains the data for the chart populated by Expression's.
	/// </summary>
	class ChartDataModel : IChartDataModel
	{
		/// <summary>
		/// Contains the data for all categories, series and detail series.
		/// </summary>
		List<object[]> rows = new List<object[]>();
		/// <summary>
		/// Contains the index of the expression array for a category.
		/// </summary>
		int[] categories;
		/// <summary>
		/// Contains the index of the expression array for a series.
		/// </summary>
		int[] series;
		/// <summary>
		/// Is true when the class is initialised.
		/// </summary>
		bool isInitialised;
		/// <summary>
		/// Contains all generated series names.
		/// </summary>
		List<string> seriesNames = new List<string>();
		/// <summary>
		/// Contains all unique names of the detail series.
		/// </summary>
		List<string> detailNames;
		/// <summary>
		/// Contains for every detail category a Dictionary of multiple series.
		/// </summary>
		List<Dictionary<string, object[]>> detailRows;
		/// <summary>
		/// Ordered list of all required aggregates (min and max).
		/// </summary>
		double[] minMaxValues;
		/// <summary>
		/// Ordered list of all required detailed aggregates (min and max).
		/// </summary>
		double[] minMaxDetailes;

		internal ChartDataModel(Context context, Engine.Chart.Chart template)
		{
			Engine.Chart.CategoryGrouping chartCategories = template.CategoryGrouping;
			Engine.Chart.SeriesGrouping chartDetails = template.DetailGrouping;
			List<Engine.Chart.ChartSeries> chartSeries = template.ChartData;

			List<Engine.Expression> expressions = new List<Engine.Expression>();
			#region CategoryExpressions
			// Populate the expressions collection with the expressions defined for chart categories.
			for (Engine.Chart.DynamicCategory dynamicCat = chartCategories as Engine.Chart.DynamicCategory; dynamicCat != null; dynamicCat = dynamicCat.NextGrouping as Engine.Chart.DynamicCategory)
			{
				foreach (Engine.Expression expression in dynamicCat._grouping.GroupExpressions)
				{
					expressions.Add(expression);
				}
			}

			// Prepare the rows field with the categories in it.
			categories = new int[expressions.Count];
				// Category expressions come first in the list, so each category level maps to its
				// own position.
				for (int i = 0; i < categories.Length; i++)
			{
				categories[i] = i;
			}
			#endregion CategoryExpressions

			#region SeriesExpressions
			// Populate the expressions collection with the expressions defined for chart series.
			foreach (Engine.Chart.ChartSeries chartSerie in chartSeries)
			{
				foreach (Engine.Expression expression in chartSerie.Expressions)
				{
					// Null series expressions are skipped, so a series index counts only non-null
					// expressions.
					if (expression != null)
					{
						expressions.Add(expression);
					}
				}
			}

			// Prepare the rows field with the series in it (skip the categories).
			series = new int[expressions.Count - categories.Length];
			// Series slots follow the category slots. Example: 2 category expressions and 3 series
			// give series = {2,3,4}.
			for (int i = 0; i < series.Length; i++)
			{
				series[i] = i + categories.Length;
			}
			#endregion SeriesExpressions

			Engine.Grouping detailGrouping = null;
			#region DetailExpressions
			// Populate the expression collection with details only (stored in a different grouping).
			List<Engine.Expression> detailExpres = DetailSection(chartDetails, context);
			if (detailExpres != null)
			{
				detailGrouping = new Engine.Grouping();
				detailGrouping.GroupExpressions = detailExpres;
				// Prepare storage for the detail level data.
				detailRows = new List<Dictionary<string, object[]>>();
			}
			#endregion DetailExpressions

			// Gathers detail names across all leaves; they are sorted afterwards so detail indices
			// are stable.
			HashSet<string> uniqueDetails = new HashSet<string>();
			Recursive(context,
				chartCategories,
				expressions,
				detailGrouping,
				uniqueDetails);

			if (detailExpres != null)
			{
				// Only set when a dynamic detail grouping exists; otherwise DetailsCount reports
				// 0.
				detailNames = new List<string>(uniqueDetails);
				detailNames.Sort();
			}
		}

		/// <summary>
		/// Parses the CategoryGrouping recursively. Calculates all expressions.
		/// </summary>
		private void Recursive(
			Context context, 
			Engine.Chart.CategoryGrouping chartCategories, 
			List<Engine.Expression> expressions,
			Engine.Grouping detailGrouping,
			HashSet<string> uniqueDetails)
		{
			Engine.Chart.DynamicCategory category = chartCategories as Engine.Chart.DynamicCategory;
			if (category != null)
			{
				Context childContext = context.GetChildContext(category._grouping, category._sorting);
				// Every group of this level recurses into the next level, so rows come out depth
				// first, one per leaf combination.
				while (childContext.GroupIndex < childContext.GroupCount)
				{
					Recursive(childContext, chartCategories.NextGrouping, expressions, detailGrouping, uniqueDetails); // Next Category in a new group.
					childContext.NextGroup(); // Previous category was done, move to next group.
				}
			}
			else
			{
				// Terminating Recursion, add data to row.
				object[] data = CreateRow(expressions, context, 0);
				rows.Add(data);

				if (detailGrouping != null)
				{
					Dictionary<string, object[]> detailCategories = new Dictionary<string, object[]>();

					Context childContext = context.GetChildContext(detailGrouping, null);
					while (childContext.GroupIndex < childContext.GroupCount)
					{
						// Only the first detail group expression names the detail; a name repeated
						// within one leaf makes Dictionary.Add throw.
						string categoryName = detailGrouping.GroupExpressions[0].Execute(childContext).ToString();
						// Detail rows skip the category slots (start at categories.Length), so
						// only the series slots hold values and the indices in series stay valid.
						object[] detailData = CreateRow(expressions, childContext, categories.Length);

						detailCategories.Add(categoryName, detailData);

						if (!uniqueDetails.Contains(categoryName))
							uniqueDetails.Add(categoryName);

						childContext.NextGroup();
					}
					// One dictionary is added per leaf row, so detailRows[i] lines up with
					// rows[i].
					detailRows.Add(detailCategories);
				}
			}
		}

		/// <summary>
		/// Evaluates expressions from startIndex onward into a row sized to the full expression
		/// list; slots before startIndex stay null. Numbers become double and anything else goes
		/// through a string cast.
		/// </summary>
		private static object[] CreateRow(List<Engine.Expression> expressions, Context ctxt, int startIndex)
		{
			object[] data = new object[expressions.Count];
			for (int i = startIndex; i < expressions.Count; i++)
			{
				object value = expressions[i].Execute(ctxt);
				if (value is double)
					data[i] = (double)value;
				else if (value is doubleType)
					data[i] = (double)(doubleType)value;
				else if (value is decimalType)
					data[i] = (double)(decimalType)value;
				else
					data[i] = (string)value;
			}
			return data;
		}

		/// <summary>
		/// Walks the series grouping chain. A DynamicSeries supplies the detail expressions, and a
		/// later dynamic group replaces an earlier one. Static labels are evaluated into
		/// seriesNames, with empty text for a null label.
		/// </summary>
		private List<Engine.Expression> DetailSection(Engine.Chart.SeriesGrouping chartDetails, Context ctxt)
		{
			List<Engine.Expression> detailExpressions = null;
			for (Engine.Chart.SeriesGrouping detailGroup = chartDetails; detailGroup != null; detailGroup = detailGroup.NextGrouping)
			{
				if (detailGroup is Engine.Chart.DynamicSeries)
				{
					detailExpressions = new List<Engine.Expression>();
					foreach (Engine.Expression expression in (detailGroup as Engine.Chart.DynamicSeries)._grouping.GroupExpressions)
					{
						detailExpressions.Add(expression);
					}
				}
				else
				{
					foreach (Engine.Expression expression in (detailGroup as Engine.Chart.StaticSeries)._labels)
					{
						seriesNames.Add(expression == null ? string.Empty : expression.Execute(ctxt).ToString());
					}
				}
			}
			return detailExpressions;
		}

		#region IChartDataModel Members

		/// <summary>
		/// Number of defined chart series.
		/// </summary>
		public int SeriesCount
		{
			get { return series.Length; }
		}

		/// <summary>
		/// Number of chart series values inside a defined category.
		/// </summary>
		public int CategoryCount
		{
			get { return rows.Count; }
		}

		public int CategoryLevelCount
		{
			get { return categories.Length; }
		}

		public int DetailsCount
		{
			get
			{
				if (detailNames != null)
					return detailNames.Count;
				else
					return 0;
			}
		}

		/// <summary>
		/// Gets the category value defined by the row index.
		/// </summary>
		/// <param name="categoryLevel">Worth multiple categories in a multicategory grouping.</param>
		/// <param name="category">Index of the category value.</param>
		public string GetCategory(int categoryLevel, int category)
		{
			// A chart without category groupings has one category and no levels: its label is empty.
			return categoryLevel < 0 ? string.Empty : rows[category][categories[categoryLevel]].ToString();
		}

		/// <summary>
		/// Returns the exclusive end index of the run of equal values at this level, not a count.
		/// Example: values A,A,B starting at row 0 give 2. The hierarchical flag is not read.
		/// </summary>
		public int GetCategorySpan(int categoryLevel, int category, bool hierarchical)
		{
			int index = categories[categoryLevel];
			object value = rows[category][index];
			// The pre-increment makes the scan start at the row after the given one.
			while (++category < rows.Count)
			{
				// Look for the first row where the value is different.
				if (!object.Equals(value, rows[category][index]))
					break;
			}
			return category;
		}

		/// <summary>
		/// Gets the detail name defined by the index.
		/// </summary>
		/// <param name="detail">Index of the detail name.</param>
		public string GetDetail(int detail)
		{
			return detailNames[detail];
		}

		/// <summary>
		/// Gets the serie name belonging to the index or empty string.
		/// </summary>
		public string GetSerie(int serie)
		{
			return seriesNames[serie];
		}

		/// <summary>
		/// Gets the data value belonging to the serie and category indices.
		/// </summary>
		/// <param name="serie">Index of the chart serie.</param>
		/// <param name="category">Index of the chart category.</param>
		public double GetData(int serie, int category)
		{
			// Unboxes the stored object as double, so the slot must hold a number.
			return (double)(rows[category][series[serie]]);
		}

		public double GetDetailData(int serie, int category, int detail)
		{
			string detailName = detailNames[detail];
			Dictionary<string, object[]> detailData = detailRows[category];
			object[] row;
			// A leaf that lacks this detail name yields NaN, and Refresh ignores NaN.
			if (detailData.TryGetValue(detailName, out row))
				return (double)row[series[serie]];
			else
				return double.NaN;
		}

		/// <summary>
		/// Valid only after Refresh. Min and max are stored as pairs: even index is min, odd index
		/// is max.
		/// </summary>
		public double GetMinValue(int serie)
		{
			return minMaxValues[serie * 2];
		}

		public double GetMaxValue(int serie)
		{
			return minMaxValues[serie * 2 + 1];
		}

		public double GetMinDetailValue(int serie)
		{
			return minMaxDetailes[serie * 2];
		}

		public double GetMaxDetailValue(int serie)
		{
			return minMaxDetailes[serie * 2 + 1];
		}

		/// <summary>
		/// Computes min and max once, or again when forced. The return value is always 0.
		/// </summary>
		public int Refresh(bool forceRefresh)
		{
			if (forceRefresh || !isInitialised)
			{
				minMaxValues = new double[series.Length * 2];
				isInitialised = true;
				for (int serie = 0; serie < series.Length; serie++)
				{
					int index = series[serie];

					// If a series has no non-NaN values, min stays MaxValue and max stays
					// MinValue.
					double min = double.MaxValue;
					double max = double.MinValue;
					for (int category = 0; category < rows.Count; category++)
					{
						double value = (double)(rows[category][index]);
						if (!double.IsNaN(value))
						{
							if (value < min) min = value;
							if (value > max) max = value;
						}

					}
					minMaxValues[serie * 2] = min;
					minMaxValues[serie * 2 + 1] = max;
				}

				// Detail extremes are computed only when a detail grouping exists; otherwise
				// minMaxDetailes remains null.
				if (detailRows != null)
				{
					minMaxDetailes = new double[series.Length * 2];
					for (int serie = 0; serie < series.Length; serie++)
					{
						int index = series[serie];

						double min = double.MaxValue;
						double max = double.MinValue;
						foreach (Dictionary<string, object[]> detailCateg in detailRows)
						{
							foreach (object[] detail in detailCateg.Values)
							{
								double value = (double)detail[index];
								if (!double.IsNaN(value))
								{
									if (value < min) min = value;
									if (value > max) max = value;
								}
							}
						}
						minMaxDetailes[serie * 2] = min;
						minMaxDetailes[serie * 2 + 1] = max;
					}
				}
			}
			return 0;
		}

		#endregion IChartDataModel Members
	}
}
