using STUTablet.DataObject;

namespace STUTablet
{
    /// <summary>
    /// Handles STUTabletControl.PenPressed, raised with each pen point that the pad reports.
    /// </summary>
    /// <param name="point">The new pen point</param>
    public delegate void PenPressedHandler(PenPoint point);
}
