/*
 * Holds the display settings for a pie chart as a plain property bag; it computes nothing itself.
 * Field initializers supply defaults, and the constructor then reapplies several of them through
 * the property setters and allocates the subtitle font and the edge settings object. The
 * range-checked setters drop rejected values without error and keep the previous value, so a
 * caller cannot tell from the assignment whether it took effect.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CyraVex.Renderer.Chart.Pie
{
    public class PieProperties
    {
        private EdgeProperties edgeProperties;
        /// <summary>
        /// The constructor overwrites this with 0.16, so 0.15 is never seen on a constructed
        /// instance.
        /// </summary>
        private float sliceRelativeHeight = 0.15F;
        private ShadowStyle shadowStyle = ShadowStyle.UniformShadow;
        private float displacement = 0.12F;
        private bool subtitles = true;
        private bool keepRatio = true;
        private Font subtitleFont;
        private Color subtitleColor;
        private float initialAngle;
        private int offsetPieSerie;
        /// <summary>
        /// The default tilt of 45 lies inside the open range (0, 90) that the ZAngle setter
        /// accepts.
        /// </summary>
        private float zAngle = 45;
        private float restLimit;
        /// <summary>
        /// Default label text; the setter accepts any string, null included.
        /// </summary>
        private string restText = "Rest";
        private float dougnutHole;
        private ScrollType scrollType;
        private float innerOffset;
        private int innerLabelDirection;
        /// <summary>
        /// Exposed as InnerLimitLabelSize, whose setter does no validation, so negatives are stored
        /// too.
        /// </summary>
        private float innerLabelLimitSize = 6;

        public PieProperties()
        {
            // Going through the setters makes these defaults obey the same checks as caller
            // values; 0.12 equals the field default, so the change check skips this store.
            this.Displacement = 0.12F;
            this.ShadowStyle = ShadowStyle.UniformShadow;
            // Accepted because 0.16 differs from the initializer's 0.15 and lies within [0, 0.5].
            this.SliceRelativeHeight = 0.16F;
            this.Subtitles = true;
            this.KeepRatio = true;
            // Each instance gets its own new Font rather than sharing one.
            this.SubtitleFont = new Font("Arial", 8);
            this.SubtitleColor = Color.Black;
            // Makes EdgeProperties non-null after construction; the setter below can still replace
            // it with any value, null included.
            this.EdgeProperties = new EdgeProperties();

        }

        public EdgeProperties EdgeProperties
        {
            set
            {
                edgeProperties = value;
            }

            get
            {
                return edgeProperties;
            }
        }

        public float InitialAngle
        {
            get
            {
                return initialAngle;
            }
            set
            {
                // The equality check only avoids a redundant store; any float, including negatives
                // or values above 360, is kept as given.
                if (initialAngle != value)
                {
                    initialAngle = value;
                }
            }
        }

        public float SliceRelativeHeight
        {

            get
            {
                return sliceRelativeHeight;
            }

            set
            {
                // Values outside [0, 0.5] are dropped silently: setting 0.6 leaves the previous
                // value, 0.16 by default, in place; NaN fails both comparisons and is ignored as
                // well.
                if (sliceRelativeHeight != value && value >= 0 && value <= 0.5F)
                {
                    sliceRelativeHeight = value;
                }
            }

        }


        public ShadowStyle ShadowStyle
        {
            get
            {
                return shadowStyle;
            }
            set
            {
                if (shadowStyle != value)
                {
                    shadowStyle = value;
                }
            }

        }


        public float Displacement
        {
            get
            {
                return displacement;
            }
            set
            {
                // Accepts [0, 1] inclusive; 1.5 or -0.1 is discarded and the old value kept.
                if (displacement != value && value >= 0 && value <= 1)
                {
                    displacement = value;
                }
            }
        }

        public bool Subtitles
        {
            set
            {
                if (subtitles != value)
                {
                    subtitles = value;
                }
            }

            get
            {
                return subtitles;
            }
        }

        public bool KeepRatio
        {
            set
            {
                if (keepRatio != value)
                {
                    keepRatio = value;
                }
            }

            get
            {
                return keepRatio;
            }
        }

        public Font SubtitleFont
        {
            set
            {
                if (subtitleFont != value)
                {
                    subtitleFont = value;
                }
            }

            get
            {
                return subtitleFont;
            }
        }

        public Color SubtitleColor
        {
            set
            {
                if (subtitleColor != value)
                {
                    subtitleColor = value;
                }
            }

            get
            {
                return subtitleColor;
            }


        }

        public int OffsetPieSerie
        {
            set
            {
                offsetPieSerie = value;
            }
            get
            {
                return offsetPieSerie;
            }

        }


        public float ZAngle
        {
            get
            {
                return zAngle;
            }
            set
            {
                // Open range: both 0 and 90 are rejected, so assigning 90 leaves the default 45
                // unchanged.
                if (value > 0 && value < 90)
                {
                    zAngle = value;
                }
            }
        }

        public float RestLimit
        {
            get
            {
                return restLimit;
            }
            set
            {
                // Half-open range [0, 100): 0 is stored, while 100 is rejected and the previous
                // value kept.
                if (value >= 0 && value < 100)
                    restLimit = value;
            }
        }

        public string RestText
        {
            get
            {
                return restText;
            }
            set
            {
                restText = value;
            }
        }

        public float DougnutHole
        {
            get
            {
                return dougnutHole;
            }
            set
            {
                // Same [0, 100) rule as RestLimit; the default is 0.
                if (value >= 0 && value < 100)
                    dougnutHole = value;
            }
        }

        public ScrollType ScrollType
        {
            get
            {
                return scrollType;
            }
            set
            {
                // Stored unchecked, so a numeric value cast to the enum that matches no named
                // member is kept as well.
                scrollType = value;
            }
        }

        public float InnerOffset
        {
            get
            {
                return innerOffset;
            }
            set
            {
                // Stored unchecked; any float, negative included, is kept.
                innerOffset = value;
            }
        }

        public int InnerLabelDirection
        {
            get
            {
                return innerLabelDirection;
            }
            set
            {
                // Stored unchecked; any integer is kept.
                innerLabelDirection = value;
            }
        }

        public float InnerLimitLabelSize
        {
            get
            {
                return innerLabelLimitSize;
            }
            set
            {
                // Stored unchecked, so the default of 6 can be replaced by any float.
                innerLabelLimitSize = value;
            }
        }
    }
}
