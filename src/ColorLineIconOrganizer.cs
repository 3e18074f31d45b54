using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace ramen
{
    /// <summary>
    /// Hands out ImageList indices for 16x16 horizontal line icons, one icon per distinct colour
    /// and reused for repeats.
    /// </summary>
    class ColorLineIconOrganizer
    {
        List<ColorPair> colors = new List<ColorPair>();
        /// <summary>
        /// Uses ColorPair as a SortedList key, so ColorPair must be comparable or Add and
        /// ContainsKey throw.
        /// </summary>
        SortedList<ColorPair, int> sortedColors = new SortedList<ColorPair, int>();

        public ColorLineIconOrganizer()
        {
            imageList.ColorDepth = ColorDepth.Depth32Bit;
        }

        public ImageList ImageList
        {
            get { return imageList; }
            set { this.imageList = value; }
        }

        internal int GetIndex(Color color)
        {
            ColorPair cp = new ColorPair(color, color);

            // if color already exists, then return its index
            if (this.sortedColors.ContainsKey(cp))
            {
                return sortedColors[cp];
            }

            // otherwise, add it to the list and return the index of said added color
            colors.Add(cp);
            Bitmap bitmap = new Bitmap(xsize, ysize, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            // The bitmap stays with the image list, which draws from it later.
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Pen pen = new Pen(color, 2))
            {
                // A 2-pixel pen across the vertical middle, y = 8 for a 16-pixel icon.
                graphics.DrawLine(pen, 0, ysize / 2, xsize - 1, ysize / 2);
            }
            imageList.Images.Add(bitmap);

            // The colour list, the image list and this map grow together, so the index is also the
            // position of the icon in the ImageList.
            this.sortedColors.Add(cp, (colors.Count - 1));

            return (colors.Count - 1);
        }

        int xsize = 16, ysize = 16;
        ImageList imageList = new ImageList();
    }
}
