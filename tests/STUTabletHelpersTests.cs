/*
 * Checks STUTabletHelpers.DrawPoints on a white 40 x 40 bitmap, using a square path with one
 * zero-pressure corner, an offset of (2, 5) and a scale of 1.
 */
using System.Drawing;
using STUTablet;
using STUTablet.DataObject;
using Xunit;

namespace STUTablet.Tests
{
    public class STUTabletHelpersTests
    {
        [Fact]
        public void DrawPointsDrawsOnlyPressedSegmentsLessTheOffset()
        {
            PenPointList points = new PenPointList();
            points.Add(new PenPoint(12, 15, 100, 0, 0, 0));
            points.Add(new PenPoint(32, 15, 100, 0, 0, 0));
            points.Add(new PenPoint(32, 35, 0, 0, 0, 0));
            points.Add(new PenPoint(12, 35, 100, 0, 0, 0));
            using (Bitmap bmp = new Bitmap(40, 40))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    STUTabletHelpers.DrawPoints(points, g, Color.Black, new Point(2, 5), 1.0f);
                }
                // The offset is subtracted, so (12,15)-(32,15) is drawn at y 10. Segments touching
                // the zero-pressure point stay white, and y 15 stays blank.
                Assert.True(bmp.GetPixel(20, 10).R < 128);
                Assert.Equal(255, bmp.GetPixel(30, 20).R);
                Assert.Equal(255, bmp.GetPixel(20, 30).R);
                Assert.Equal(255, bmp.GetPixel(20, 15).R);
            }
        }
    }
}
