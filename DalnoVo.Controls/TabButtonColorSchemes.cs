/*
 * Provides four ready-made button color schemes as shared static instances, Blue, Orange,
 * BlueOrange and Gray, plus a CustomColorScheme whose colors can be changed. Every scheme holds
 * sixteen colors: for each of four states (default, hover, active, down) a From/To pair for a top
 * part and another for a bottom part. The preset schemes set their colors once in their
 * constructors and expose them through getters only. The custom scheme starts from the same values
 * as BlueOrange and offers virtual read/write properties. All five derive from
 * TabButtonColorScheme.
 */
namespace DalnoVo.Controls
{
    using System.Drawing;

    /// <summary>
    /// Define standart color sheme colection
    /// </summary>
    public class TabButtonColorSchemes
    {
        /// <summary>
        /// General color variant.
        /// </summary>
        public static readonly BlueColorScheme Blue = new BlueColorScheme();
        /// <summary>
        /// General color variant.
        /// </summary>
        public static readonly OrangeColorScheme Orange = new OrangeColorScheme();
        /// <summary>
        /// General color variant.
        /// </summary>
        public static readonly BlueOrangeColorScheme BlueOrange = new BlueOrangeColorScheme();
        /// <summary>
        /// General color variant.
        /// </summary>
        public static readonly GrayColorScheme Gray = new GrayColorScheme();

        /// <summary>
        /// Blue scheme: the blue channel stays at or near 255 throughout, and states differ by red
        /// and green. Within each state the color darkens from top-from to bottom-from and then
        /// lightens again at bottom-to. In the default state red goes 227, 196, 173, then back up
        /// to 192.
        /// </summary>
        public class BlueColorScheme : TabButtonColorScheme
        {
            #region Fields

            /// <summary>
            /// Sixteen colors: four states times top/bottom times From/To. Only the constructor
            /// writes them.
            /// </summary>
            Color defaultTopFromColor;
            Color defaultTopToColor;
            Color defaultBottomFromColor;
            Color defaultBottomToColor;
            Color hoverTopFromColor;
            Color hoverTopToColor;
            Color hoverBottomFromColor;
            Color hoverBottomToColor;
            Color activeTopFromColor;
            Color activeTopToColor;
            Color activeBottomFromColor;
            Color activeBottomToColor;
            Color downTopFromColor;
            Color downTopToColor;
            Color downBottomFromColor;
            Color downBottomToColor;

            #endregion

            #region Properties

            /// <summary>
            /// Getters only, so colors of the shared Blue instance cannot be changed through these
            /// members; all users of it see the same values.
            /// </summary>
            public Color DefaultTopFromColor { get { return defaultTopFromColor; } }
            public Color DefaultTopToColor { get { return defaultTopToColor; } }
            public Color DefaultBottomFromColor { get { return defaultBottomFromColor; } }
            public Color DefaultBottomToColor { get { return defaultBottomToColor; } }
            public Color HoverTopFromColor { get { return hoverTopFromColor; } }
            public Color HoverTopToColor { get { return hoverTopToColor; } }
            public Color HoverBottomFromColor { get { return hoverBottomFromColor; } }
            public Color HoverBottomToColor { get { return hoverBottomToColor; } }
            public Color ActiveTopFromColor { get { return activeTopFromColor; } }
            public Color ActiveTopToColor { get { return activeTopToColor; } }
            public Color ActiveBottomFromColor { get { return activeBottomFromColor; } }
            public Color ActiveBottomToColor { get { return activeBottomToColor; } }
            public Color DownTopFromColor { get { return downTopFromColor; } }
            public Color DownTopToColor { get { return downTopToColor; } }
            public Color DownBottomFromColor { get { return downBottomFromColor; } }
            public Color DownBottomToColor { get { return downBottomToColor; } }

            #endregion

            /// <summary>
            /// Fills the states in the order default, hover, active, down, four colors each.
            /// </summary>
            public BlueColorScheme()
            {
                #region BLUE

                // Default state: pale blue with blue fixed at 255; bottom-from (173,209,255) is
                // its darkest color.
                defaultTopFromColor = Color.FromArgb(227, 239, 255);
                defaultTopToColor = Color.FromArgb(196, 221, 255);
                defaultBottomFromColor = Color.FromArgb(173, 209, 255);
                defaultBottomToColor = Color.FromArgb(192, 219, 255);

                // Hover state: leans toward cyan, with green kept high (254, 232, 215, 230).
                hoverTopFromColor = Color.FromArgb(228, 254, 255);
                hoverTopToColor = Color.FromArgb(167, 232, 255);
                hoverBottomFromColor = Color.FromArgb(103, 215, 255);
                hoverBottomToColor = Color.FromArgb(158, 230, 255);

                // Active state: deeper than hover; bottom-from drops to (63,171,255).
                activeTopFromColor = Color.FromArgb(170, 217, 255);
                activeTopToColor = Color.FromArgb(110, 187, 255);
                activeBottomFromColor = Color.FromArgb(63, 171, 255);
                activeBottomToColor = Color.FromArgb(122, 225, 254);

                // Down state: the darkest set, bottom-from (60,140,251). Its bottom-to lightens to
                // (102,186,254), like the other states.
                downTopFromColor = Color.FromArgb(105, 189, 255);
                downTopToColor = Color.FromArgb(66, 172, 255);
                downBottomFromColor = Color.FromArgb(60, 140, 251);
                downBottomToColor = Color.FromArgb(102, 186, 254);

                #endregion
            }
        }

        /// <summary>
        /// Orange scheme: its hover, active and down colors are Blue's with the red and blue
        /// channels swapped. Blue's hover top-from (228,254,255) becomes (255,254,228) here. The
        /// default state does not follow that rule and has its own values.
        /// </summary>
        public class OrangeColorScheme : TabButtonColorScheme
        {
            #region Fields

            /// <summary>
            /// Same sixteen-color layout as Blue, also written only by the constructor.
            /// </summary>
            Color defaultTopFromColor;
            Color defaultTopToColor;
            Color defaultBottomFromColor;
            Color defaultBottomToColor;
            Color hoverTopFromColor;
            Color hoverTopToColor;
            Color hoverBottomFromColor;
            Color hoverBottomToColor;
            Color activeTopFromColor;
            Color activeTopToColor;
            Color activeBottomFromColor;
            Color activeBottomToColor;
            Color downTopFromColor;
            Color downTopToColor;
            Color downBottomFromColor;
            Color downBottomToColor;

            #endregion

            #region Properties

            /// <summary>
            /// Read-only getters over the fields, as in Blue.
            /// </summary>
            public Color DefaultTopFromColor { get { return defaultTopFromColor; } }
            public Color DefaultTopToColor { get { return defaultTopToColor; } }
            public Color DefaultBottomFromColor { get { return defaultBottomFromColor; } }
            public Color DefaultBottomToColor { get { return defaultBottomToColor; } }
            public Color HoverTopFromColor { get { return hoverTopFromColor; } }
            public Color HoverTopToColor { get { return hoverTopToColor; } }
            public Color HoverBottomFromColor { get { return hoverBottomFromColor; } }
            public Color HoverBottomToColor { get { return hoverBottomToColor; } }
            public Color ActiveTopFromColor { get { return activeTopFromColor; } }
            public Color ActiveTopToColor { get { return activeTopToColor; } }
            public Color ActiveBottomFromColor { get { return activeBottomFromColor; } }
            public Color ActiveBottomToColor { get { return activeBottomToColor; } }
            public Color DownTopFromColor { get { return downTopFromColor; } }
            public Color DownTopToColor { get { return downTopToColor; } }
            public Color DownBottomFromColor { get { return downBottomFromColor; } }
            public Color DownBottomToColor { get { return downBottomToColor; } }

            #endregion

            /// <summary>
            /// Same state order as the other presets: default, hover, active, down.
            /// </summary>
            public OrangeColorScheme()
            {
                #region ORANGE

                // Default state: red stays at 255 while green and blue fall to (255,195,83) at
                // bottom-from, then rise again at bottom-to.
                defaultTopFromColor = Color.FromArgb(255, 234, 208);
                defaultTopToColor = Color.FromArgb(255, 212, 147);
                defaultBottomFromColor = Color.FromArgb(255, 195, 83);
                defaultBottomToColor = Color.FromArgb(255, 210, 138);

                // Hover state: exactly Blue's hover colors with red and blue swapped.
                hoverTopFromColor = Color.FromArgb(255, 254, 228);
                hoverTopToColor = Color.FromArgb(255, 232, 167);
                hoverBottomFromColor = Color.FromArgb(255, 215, 103);
                hoverBottomToColor = Color.FromArgb(255, 230, 158);

                // Active state: Blue's active colors mirrored the same way, e.g. (170,217,255)
                // becomes (255,217,170).
                activeTopFromColor = Color.FromArgb(255, 217, 170);
                activeTopToColor = Color.FromArgb(255, 187, 110);
                activeBottomFromColor = Color.FromArgb(255, 171, 63);
                activeBottomToColor = Color.FromArgb(254, 225, 122);

                // Down state: Blue's down colors mirrored, so (60,140,251) becomes (251,140,60).
                downTopFromColor = Color.FromArgb(255, 189, 105);
                downTopToColor = Color.FromArgb(255, 172, 66);
                downBottomFromColor = Color.FromArgb(251, 140, 60);
                downBottomToColor = Color.FromArgb(254, 186, 102);

                #endregion
            }
        }

        /// <summary>
        /// BlueOrange scheme: a mix of the other two presets. Its default state equals Blue's
        /// default value for value, and its hover, active and down states equal Orange's.
        /// </summary>
        public class BlueOrangeColorScheme : TabButtonColorScheme
        {
            #region Fields

            /// <summary>
            /// Same sixteen-color layout; only the constructor assigns these.
            /// </summary>
            Color defaultTopFromColor;
            Color defaultTopToColor;
            Color defaultBottomFromColor;
            Color defaultBottomToColor;
            Color hoverTopFromColor;
            Color hoverTopToColor;
            Color hoverBottomFromColor;
            Color hoverBottomToColor;
            Color activeTopFromColor;
            Color activeTopToColor;
            Color activeBottomFromColor;
            Color activeBottomToColor;
            Color downTopFromColor;
            Color downTopToColor;
            Color downBottomFromColor;
            Color downBottomToColor;

            #endregion

            #region Properties

            /// <summary>
            /// Read-only getters, so the shared BlueOrange instance keeps its constructor colors.
            /// </summary>
            public Color DefaultTopFromColor { get { return defaultTopFromColor; } }
            public Color DefaultTopToColor { get { return defaultTopToColor; } }
            public Color DefaultBottomFromColor { get { return defaultBottomFromColor; } }
            public Color DefaultBottomToColor { get { return defaultBottomToColor; } }
            public Color HoverTopFromColor { get { return hoverTopFromColor; } }
            public Color HoverTopToColor { get { return hoverTopToColor; } }
            public Color HoverBottomFromColor { get { return hoverBottomFromColor; } }
            public Color HoverBottomToColor { get { return hoverBottomToColor; } }
            public Color ActiveTopFromColor { get { return activeTopFromColor; } }
            public Color ActiveTopToColor { get { return activeTopToColor; } }
            public Color ActiveBottomFromColor { get { return activeBottomFromColor; } }
            public Color ActiveBottomToColor { get { return activeBottomToColor; } }
            public Color DownTopFromColor { get { return downTopFromColor; } }
            public Color DownTopToColor { get { return downTopToColor; } }
            public Color DownBottomFromColor { get { return downBottomFromColor; } }
            public Color DownBottomToColor { get { return downBottomToColor; } }

            #endregion

            /// <summary>
            /// Builds the mix by repeating the literal values rather than reading them from the
            /// Blue or Orange instances.
            /// </summary>
            public BlueOrangeColorScheme()
            {
                #region BLUE_ORANGE

                // Default state: identical to Blue's default colors.
                defaultTopFromColor = Color.FromArgb(227, 239, 255);
                defaultTopToColor = Color.FromArgb(196, 221, 255);
                defaultBottomFromColor = Color.FromArgb(173, 209, 255);
                defaultBottomToColor = Color.FromArgb(192, 219, 255);

                // Hover state: identical to Orange's hover colors, so a button turns warm when
                // hovered.
                hoverTopFromColor = Color.FromArgb(255, 254, 228);
                hoverTopToColor = Color.FromArgb(255, 232, 167);
                hoverBottomFromColor = Color.FromArgb(255, 215, 103);
                hoverBottomToColor = Color.FromArgb(255, 230, 158);

                // Active state: identical to Orange's active colors.
                activeTopFromColor = Color.FromArgb(255, 217, 170);
                activeTopToColor = Color.FromArgb(255, 187, 110);
                activeBottomFromColor = Color.FromArgb(255, 171, 63);
                activeBottomToColor = Color.FromArgb(254, 225, 122);

                // Down state: identical to Orange's down colors.
                downTopFromColor = Color.FromArgb(255, 189, 105);
                downTopToColor = Color.FromArgb(255, 172, 66);
                downBottomFromColor = Color.FromArgb(251, 140, 60);
                downBottomToColor = Color.FromArgb(254, 186, 102);

                #endregion
            }
        }

        /// <summary>
        /// Gray scheme: every color has equal red, green and blue, so it carries no hue. Within
        /// each state the level only falls from top-from to bottom-to, e.g. default 255, 245, 240,
        /// 230.
        /// </summary>
        public class GrayColorScheme : TabButtonColorScheme
        {
            #region Fields

            /// <summary>
            /// Same sixteen-color layout; set once in the constructor.
            /// </summary>
            Color defaultTopFromColor;
            Color defaultTopToColor;
            Color defaultBottomFromColor;
            Color defaultBottomToColor;
            Color hoverTopFromColor;
            Color hoverTopToColor;
            Color hoverBottomFromColor;
            Color hoverBottomToColor;
            Color activeTopFromColor;
            Color activeTopToColor;
            Color activeBottomFromColor;
            Color activeBottomToColor;
            Color downTopFromColor;
            Color downTopToColor;
            Color downBottomFromColor;
            Color downBottomToColor;

            #endregion

            #region Properties

            /// <summary>
            /// Read-only getters over the gray values.
            /// </summary>
            public Color DefaultTopFromColor { get { return defaultTopFromColor; } }
            public Color DefaultTopToColor { get { return defaultTopToColor; } }
            public Color DefaultBottomFromColor { get { return defaultBottomFromColor; } }
            public Color DefaultBottomToColor { get { return defaultBottomToColor; } }
            public Color HoverTopFromColor { get { return hoverTopFromColor; } }
            public Color HoverTopToColor { get { return hoverTopToColor; } }
            public Color HoverBottomFromColor { get { return hoverBottomFromColor; } }
            public Color HoverBottomToColor { get { return hoverBottomToColor; } }
            public Color ActiveTopFromColor { get { return activeTopFromColor; } }
            public Color ActiveTopToColor { get { return activeTopToColor; } }
            public Color ActiveBottomFromColor { get { return activeBottomFromColor; } }
            public Color ActiveBottomToColor { get { return activeBottomToColor; } }
            public Color DownTopFromColor { get { return downTopFromColor; } }
            public Color DownTopToColor { get { return downTopToColor; } }
            public Color DownBottomFromColor { get { return downBottomFromColor; } }
            public Color DownBottomToColor { get { return downBottomToColor; } }

            #endregion

            /// <summary>
            /// The four states differ only in brightness and spread.
            /// </summary>
            public GrayColorScheme()
            {
                #region Offics2007

                // Default state: the lightest, starting at pure white (255) and ending at 230.
                defaultTopFromColor = Color.FromArgb(255, 255, 255);
                defaultTopToColor = Color.FromArgb(245, 245, 245);
                defaultBottomFromColor = Color.FromArgb(240, 240, 240);
                defaultBottomToColor = Color.FromArgb(230, 230, 230);

                // Hover state: darker than default at each of the four positions, 240 down to 205.
                hoverTopFromColor = Color.FromArgb(240, 240, 240);
                hoverTopToColor = Color.FromArgb(230, 230, 230);
                hoverBottomFromColor = Color.FromArgb(225, 225, 225);
                hoverBottomToColor = Color.FromArgb(205, 205, 205);

                // Active state: starts lighter than hover (245) but falls further, to 180.
                activeTopFromColor = Color.FromArgb(245, 245, 245);
                activeTopToColor = Color.FromArgb(215, 215, 215);
                activeBottomFromColor = Color.FromArgb(210, 210, 210);
                activeBottomToColor = Color.FromArgb(180, 180, 180);

                // Down state: 10 levels darker than active at each position, 235 down to 170.
                downTopFromColor = Color.FromArgb(235, 235, 235);
                downTopToColor = Color.FromArgb(205, 205, 205);
                downBottomFromColor = Color.FromArgb(200, 200, 200);
                downBottomToColor = Color.FromArgb(170, 170, 170);

                #endregion
            }
        }

        /// <summary>
        /// Status colors for all button situations
        /// </summary>
        public class CustomColorScheme : TabButtonColorScheme
        {
            #region Fields

            /// <summary>
            /// Backing values for the editable properties below. They start with the constructor's
            /// values and then hold whatever was last assigned.
            /// </summary>
            Color defaultTopFromColor;
            Color defaultTopToColor;
            Color defaultBottomFromColor;
            Color defaultBottomToColor;
            Color hoverTopFromColor;
            Color hoverTopToColor;
            Color hoverBottomFromColor;
            Color hoverBottomToColor;
            Color activeTopFromColor;
            Color activeTopToColor;
            Color activeBottomFromColor;
            Color activeBottomToColor;
            Color downTopFromColor;
            Color downTopToColor;
            Color downBottomFromColor;
            Color downBottomToColor;

            #endregion

            #region Properties

            /// <summary>
            /// Read/write and virtual, so callers can change single colors and subclasses can
            /// override them. The setters store the value as given with no checks. Each
            /// CustomColorScheme is its own instance, unrelated to the static presets.
            /// </summary>
            public virtual Color DefaultTopFromColor { get { return defaultTopFromColor; } set { defaultTopFromColor = value; } }
            public virtual Color DefaultTopToColor { get { return defaultTopToColor; } set { defaultTopToColor = value; } }
            public virtual Color DefaultBottomFromColor { get { return defaultBottomFromColor; } set { defaultBottomFromColor = value; } }
            public virtual Color DefaultBottomToColor { get { return defaultBottomToColor; } set { defaultBottomToColor = value; } }
            public virtual Color HoverTopFromColor { get { return hoverTopFromColor; } set { hoverTopFromColor = value; } }
            public virtual Color HoverTopToColor { get { return hoverTopToColor; } set { hoverTopToColor = value; } }
            public virtual Color HoverBottomFromColor { get { return hoverBottomFromColor; } set { hoverBottomFromColor = value; } }
            public virtual Color HoverBottomToColor { get { return hoverBottomToColor; } set { hoverBottomToColor = value; } }
            public virtual Color ActiveTopFromColor { get { return activeTopFromColor; } set { activeTopFromColor = value; } }
            public virtual Color ActiveTopToColor { get { return activeTopToColor; } set { activeTopToColor = value; } }
            public virtual Color ActiveBottomFromColor { get { return activeBottomFromColor; } set { activeBottomFromColor = value; } }
            public virtual Color ActiveBottomToColor { get { return activeBottomToColor; } set { activeBottomToColor = value; } }
            public virtual Color DownTopFromColor { get { return downTopFromColor; } set { downTopFromColor = value; } }
            public virtual Color DownTopToColor { get { return downTopToColor; } set { downTopToColor = value; } }
            public virtual Color DownBottomFromColor { get { return downBottomFromColor; } set { downBottomFromColor = value; } }
            public virtual Color DownBottomToColor { get { return downBottomToColor; } set { downBottomToColor = value; } }

            #endregion

            /// <summary>
            /// Constructor for column colorscheme
            /// </summary>
            public CustomColorScheme()
            {
                #region BLUE

                // The starting default colors equal Blue's default state, so a new instance
                // matches BlueOrange until a property is set.
                defaultTopFromColor = Color.FromArgb(227, 239, 255);
                defaultTopToColor = Color.FromArgb(196, 221, 255);
                defaultBottomFromColor = Color.FromArgb(173, 209, 255);
                defaultBottomToColor = Color.FromArgb(192, 219, 255);

                // Starting hover colors are the same as Orange's hover state.
                hoverTopFromColor = Color.FromArgb(255, 254, 228);
                hoverTopToColor = Color.FromArgb(255, 232, 167);
                hoverBottomFromColor = Color.FromArgb(255, 215, 103);
                hoverBottomToColor = Color.FromArgb(255, 230, 158);

                // Starting active colors are the same as Orange's active state.
                activeTopFromColor = Color.FromArgb(255, 217, 170);
                activeTopToColor = Color.FromArgb(255, 187, 110);
                activeBottomFromColor = Color.FromArgb(255, 171, 63);
                activeBottomToColor = Color.FromArgb(254, 225, 122);

                // Starting down colors are the same as Orange's down state, which completes the
                // BlueOrange match.
                downTopFromColor = Color.FromArgb(255, 189, 105);
                downTopToColor = Color.FromArgb(255, 172, 66);
                downBottomFromColor = Color.FromArgb(251, 140, 60);
                downBottomToColor = Color.FromArgb(254, 186, 102);

                #endregion
            }
        }
    }
}
