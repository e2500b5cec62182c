/*
 * Plain holders that STUTabletControl fills from native results: Capabilities from the CAPS struct
 * when EnsureConnected first connects, PenProperties from GetPenProps, and SignatureData from a
 * copy of the captured points, which GetSignatureDocument serializes to XML.
 */
using System.Text;
using STUTablet.DataObject;

namespace STUTablet.DataObject
{
    /// <summary>
    /// MaxX and MaxY give the pen's coordinate range, and LCDWidth and LCDHeight give the screen
    /// size. Pen x is scaled by LCDWidth/MaxX, so x 2500 with MaxX 10000 and LCDWidth 800 becomes
    /// 200.
    /// </summary>
    public class Capabilities
    {
        int _max_x = 0;
        public int MaxX
        {
            get { return _max_x; }
            set { _max_x = value; }
        }
        int _max_y = 0;
        public int MaxY
        {
            get { return _max_y; }
            set { _max_y = value; }
        }
        int _maxPress = 0;
        public int MaxPress
        {
            get { return _maxPress; }
            set { _maxPress = value; }
        }
        int _lcdWidth = 0;
        public int LCDWidth
        {
            get { return _lcdWidth; }
            set { _lcdWidth = value; }
        }
        int _lcdHeight = 0;
        public int LCDHeight
        {
            get { return _lcdHeight; }
            set { _lcdHeight = value; }
        }
        /// <summary>
        /// Written to the log after connecting, for example "_max_x=10000 _max_y=6000 ...", using
        /// the field names rather than the property names.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("_max_x=" + _max_x);
            sb.Append(" _max_y=" + _max_y);
            sb.Append(" _maxPress=" + _maxPress);
            sb.Append(" _lcdWidth=" + _lcdWidth);
            sb.Append(" _lcdHeight=" + _lcdHeight);
            return sb.ToString();
        }
    }

    public class PenProperties
    {
        int _width = 0;
        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }
        int _colour = 0;
        public int Colour
        {
            get { return _colour; }
            set { _colour = value; }
        }
    }

    public class SignatureData
    {
        PenPointList _points;
        public PenPointList Points
        {
            get { return _points; }
            set { _points = value; }
        }
    }
}
