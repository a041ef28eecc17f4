using System.Collections.Generic;
using System.Drawing;

namespace Galtenex.UI.Common
{
    /// <summary>
    /// State of a row of the printer list; the value is the index of its image in <see cref="StateImage.CreateImageListSmall"/>.
    /// </summary>
    public enum StateColor
    {
        None,
        Gray,
        Green,
        ErrorKey,
        LockedKey,
        DeletePrinterKey,
        DisabledKey,
    }

    /// <summary>
    /// The state images of the printer list. The product's images are missing: plain squares stand in, one colour per state.
    /// </summary>
    public static class StateImage
    {
        private static readonly Color[] Colors = { Color.Transparent, Color.Gray, Color.Green, Color.Red, Color.DarkOrange, Color.Black, Color.LightGray };

        public static List<Image> CreateImageListSmall()
        {
            var images = new List<Image>();
            foreach (Color color in Colors)
            {
                var image = new Bitmap(20, 20);
                using (Graphics g = Graphics.FromImage(image))
                using (var brush = new SolidBrush(color))
                {
                    g.FillEllipse(brush, 4, 4, 12, 12);
                }
                images.Add(image);
            }
            return images;
        }
    }
}
