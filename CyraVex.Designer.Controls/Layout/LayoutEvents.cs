/*
 * Argument objects passed to layout callbacks. The background and foreground variants keep the
 * owning CoreLayout so a handler can ask it to draw its default content. MouseArgs and DragArgs
 * hold the pointer in layout base coordinates together with its screen point, and a Handled flag
 * that CustomCoreLayout reads to decide whether the base control still processes the event.
 * PropertyChangeArgs carries only a property name.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CyraVex.Designer.Controls.Layout
{
    public class BackgroundGraphicsArgs : GraphicsArgs
    {
        private CoreLayout layout;

        public BackgroundGraphicsArgs(CoreLayout layout, Rectangle clip, GraphicContext context)
            : base(clip, context)
        {
            this.layout = layout;
        }

        /// <summary>
        /// Delegates to the layout, so a handler can draw the default background and then paint
        /// over it, or skip the call to replace it.
        /// </summary>
        public void DrawBackground()
        {
            layout.DrawDefaultBackground(this);
        }
    }

    public class ForegroundGraphicsArgs : GraphicsArgs
    {
        private CoreLayout layout;

        public ForegroundGraphicsArgs(CoreLayout layout, Rectangle clip, GraphicContext context)
            : base(clip, context)
        {
            this.layout = layout;
        }

        /// <summary>
        /// Same pattern for the foreground: call it to keep the layout's default foreground
        /// drawing.
        /// </summary>
        public void DrawForeground()
        {
            layout.DrawDefaultForeground(this);
        }
    }

    public class MouseArgs
    {
        private int x;
        private int y;
        private MouseButtons button;
        private int clicks;
        private int delta;
        /// <summary>
        /// Screen position of the pointer, as opposed to x and y, which CustomCoreLayout fills with
        /// base coordinates.
        /// </summary>
        private Point screen;
        /// <summary>
        /// Once an element sets this to true, CustomCoreLayout skips the base control's handling of
        /// the event.
        /// </summary>
        private bool handled;

        public int X
        {
            get
            {
                return x;
            }
        }

        public int Y
        {
            get
            {
                return y;
            }
        }

        public MouseButtons Button
        {
            get
            {
                return button;
            }
        }

        public int Clicks
        {
            get
            {
                return clicks;
            }
            set
            {
                clicks = value;
            }
        }

        public int Delta
        {
            get
            {
                return delta;
            }
            set
            {
                delta = value;
            }
        }

        public Point Screen
        {
            get
            {
                return screen;
            }
        }

        public bool Handled
        {
            get
            {
                return handled;
            }
            set
            {
                handled = value;
            }
        }

        public MouseArgs(int x, int y, MouseButtons button, int clicks, int delta, Point screen)
        {
            this.x = x;
            this.y = y;
            this.button = button;
            this.clicks = clicks;
            this.delta = delta;
            this.screen = screen;
        }
    }

    public class DragArgs
    {
        private int x;
        private int y;
        private IDataObject data;
        /// <summary>
        /// Writable so an element can choose the effect; CustomCoreLayout copies it back to the
        /// system drag event during drag-over only.
        /// </summary>
        private DragDropEffects effect;
        /// <summary>
        /// Raw key and mouse-button state taken from DragEventArgs.KeyState.
        /// </summary>
        private int keyState;
        private Point screen;
        private bool handled;

        public int X
        {
            get
            {
                return x;
            }
        }

        public int Y
        {
            get
            {
                return y;
            }
        }

        public IDataObject Data
        {
            get
            {
                return data;
            }
        }

        public DragDropEffects Effect
        {
            get
            {
                return effect;
            }
            set
            {
                effect = value;
            }
        }

        public int KeyState
        {
            get
            {
                return keyState;
            }
        }

        public Point Screen
        {
            get
            {
                return screen;
            }
        }

        public bool Handled
        {
            get
            {
                return handled;
            }
            set
            {
                handled = value;
            }
        }

        public DragArgs(int x, int y, IDataObject data, DragDropEffects effect, int keyState, Point screen)
        {
            this.x = x;
            this.y = y;
            this.data = data;
            this.effect = effect;
            this.keyState = keyState;
            this.screen = screen;
        }
    }

    public class PropertyChangeArgs
    {
        private string propertyName;

        public string PropertyName
        {
            get
            {
                return propertyName;
            }
        }

        public PropertyChangeArgs(string propertyName)
        {
            this.propertyName = propertyName;
        }
    }
}
