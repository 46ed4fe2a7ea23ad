/*
 * Gives typed access to the bitmaps embedded in the assembly, fetching each one by name through
 * one shared ResourceManager on every property read.
 */
namespace BubbleExpert.Properties
{
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// The images of Resources.resx, looked up by name.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// The base name must match the embedded resource's name. A mismatch does not fail here; it
        /// throws MissingManifestResourceException at the first lookup.
        /// </summary>
        static ResourceManager resourceManager = new ResourceManager("BubbleExpert.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// GetObject returns null for a name not in the set, and the cast lets null through, so any
        /// getter below can return null.
        /// </summary>
        internal static Bitmap reset24 { get { return (Bitmap)resourceManager.GetObject("reset24"); } }
        internal static Bitmap ShapeCircle { get { return (Bitmap)resourceManager.GetObject("ShapeCircle"); } }
        internal static Bitmap ShapeEllipse { get { return (Bitmap)resourceManager.GetObject("ShapeEllipse"); } }
        internal static Bitmap ShapeRect { get { return (Bitmap)resourceManager.GetObject("ShapeRect"); } }
        internal static Bitmap ShapeRoundedRect { get { return (Bitmap)resourceManager.GetObject("ShapeRoundedRect"); } }
        internal static Bitmap ShapeTriangle { get { return (Bitmap)resourceManager.GetObject("ShapeTriangle"); } }
        internal static Bitmap ShapePentagon { get { return (Bitmap)resourceManager.GetObject("ShapePentagon"); } }
        internal static Bitmap ShapeHexagon { get { return (Bitmap)resourceManager.GetObject("ShapeHexagon"); } }
    }
}
