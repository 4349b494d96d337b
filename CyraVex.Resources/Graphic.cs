/*
 * Hands out icons and images by name, but every method ignores the name and any assembly. Each
 * returns a new blank bitmap, or an icon made from one, 16 pixels square unless GetIcon is given a
 * size.
 */
using System.Drawing;
using System.Reflection;

namespace CyraVex.Resources
{
    /// <summary>
    /// The program's icons and images. The repository holds none of them, so each is a blank
    /// placeholder of the size asked for.
    /// </summary>
    public static class Graphic
    {
        public static Icon GetLocalIcon16(Assembly assembly, string name)
        {
            return GetIcon(name, 16, 16);
        }

        public static Icon GetLocalIcon32(Assembly assembly, string name)
        {
            return GetIcon(name, 32, 32);
        }

        public static Icon GetLocalIcon48(Assembly assembly, string name)
        {
            return GetIcon(name, 48, 48);
        }

        public static Icon GetLocalIcon(Assembly assembly, string name)
        {
            return GetIcon(name, 16, 16);
        }

        public static Icon GetIcon(string name)
        {
            return GetIcon(name, 16, 16);
        }

        public static Icon GetIcon(string name, int width, int height)
        {
            // The icon is made from the bitmap's handle before the bitmap is disposed; width and
            // height must be positive or Bitmap throws ArgumentException.
            using (Bitmap bitmap = new Bitmap(width, height))
                return Icon.FromHandle(bitmap.GetHicon());
        }

        public static Image GetLocalImage(Assembly assembly, string name)
        {
            return new Bitmap(16, 16);
        }

        public static Image GetApplicationImage(Assembly assembly, string name)
        {
            return new Bitmap(16, 16);
        }
    }
}
