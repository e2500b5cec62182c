using System;

namespace STUTablet.DataObject
{
    /// <summary>
    /// One pen sample: X and Y scaled to the LCD, the pressure and time as the pad reports them,
    /// and the raw pen coordinates RawX and RawY.
    /// </summary>
    public class PenPoint
    {
        private Int32 _x;
        private Int32 _y;
        private Int32 _pressure;
        private Int32 _time;
        private Int32 _rawx;
        private Int32 _rawy;

        /// <summary>
        /// Parameterless constructor for XmlSerializer.
        /// </summary>
        public PenPoint()
        {
        }

        public PenPoint(Int32 x, Int32 y, Int32 pressure, Int32 time, Int32 rawx, Int32 rawy)
        {
            _x = x;
            _y = y;
            _pressure = pressure;
            _time = time;
            _rawx = rawx;
            _rawy = rawy;
        }

        public Int32 X
        {
            get { return _x; }
            set { _x = value; }
        }

        public Int32 Y
        {
            get { return _y; }
            set { _y = value; }
        }

        public Int32 Pressure
        {
            get { return _pressure; }
            set { _pressure = value; }
        }

        public Int32 Time
        {
            get { return _time; }
            set { _time = value; }
        }

        public Int32 RawX
        {
            get { return _rawx; }
            set { _rawx = value; }
        }

        public Int32 RawY
        {
            get { return _rawy; }
            set { _rawy = value; }
        }
    }
}
