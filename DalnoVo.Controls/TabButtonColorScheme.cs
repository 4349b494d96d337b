/*
 * A tab button color scheme: read-only colors for four states (normal, mouse over, active, down),
 * each giving a from and to color for a top and a bottom gradient, sixteen values in all.
 */
using System.Drawing;

namespace DalnoVo.Controls
{
		public interface TabButtonColorScheme
		{
				//
				// Normal State Gradient
				//
				Color DefaultTopFromColor { get; }

				/// <summary>
				/// Each state repeats this pattern of a from and to pair for the top and another
				/// for the bottom.
				/// </summary>
				Color DefaultTopToColor { get; }

				Color DefaultBottomFromColor { get; }

				Color DefaultBottomToColor { get; }

				//
				// Mouse Over Gradient
				//
				Color HoverTopFromColor { get; }

				Color HoverTopToColor { get; }

				Color HoverBottomFromColor { get; }

				Color HoverBottomToColor { get; }

				//
				// Active state
				//
				Color ActiveTopFromColor { get; }

				Color ActiveTopToColor { get; }

				Color ActiveBottomFromColor { get; }

				Color ActiveBottomToColor { get; }

				//
				// Down state
				//
				Color DownTopFromColor { get; }

				Color DownTopToColor { get; }

				Color DownBottomFromColor { get; }

				Color DownBottomToColor { get; }
		}
}
