using System.Drawing;

namespace Galtenex.UI.Common
{
    /// <summary>
    /// The window and tray icon. The product's icon is missing: a blank placeholder.
    /// </summary>
    public static class Resource
    {
        public static readonly Icon Icon = Icon.FromHandle(new Bitmap(32, 32).GetHicon());
    }
}
