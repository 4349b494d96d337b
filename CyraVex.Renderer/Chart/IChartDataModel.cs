using System.Collections.Generic;
using System.Drawing;

namespace CyraVex.Renderer.Chart
{
    /// <summary>
    /// The data a chart draws: series over categories (categories may have several levels), each
    /// value optionally split into details. DataEngineModel (a data space) and the cube give it.
    /// </summary>
    public interface IChartDataModel
    {
        int SeriesCount { get; }
        int CategoryCount { get; }
        int CategoryLevelCount { get; }
        int DetailsCount { get; }
        /// <summary>Reads the data again; a negative result means there is nothing to draw</summary>
        int Refresh(bool forceRefresh);
        string GetSerie(int serie);
        string GetCategory(int categoryLevel, int category);
        /// <summary>How many categories from this one share its caption on that level</summary>
        int GetCategorySpan(int categoryLevel, int category, bool hierarchical);
        string GetDetail(int detail);
        double GetData(int serie, int category);
        double GetDetailData(int serie, int category, int detail);
        double GetMinValue(int serie);
        double GetMaxValue(int serie);
        double GetMinDetailValue(int serie);
        double GetMaxDetailValue(int serie);
    }

    /// <summary>A chart model that orders the members of a category level itself (legend order, colours)</summary>
    public interface IChartLevelOrder
    {
        string[] LevelOrder(int level, Dictionary<string, Brush> hashTable);
    }
}
