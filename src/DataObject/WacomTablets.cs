/*
 * One device entry from listTablets, copied from the native WACOMTABLET struct; listTablets keeps
 * only entries whose VendorId is above zero.
 */
using System;

namespace STUTablet.DataObject
{
    public class WacomTablets
    {
        private Int32 _vendorid;
        private Int32 _productid;
        private Int32 _uid;




        public Int32 VendorId
        {
            get { return _vendorid; }
            set { _vendorid = value; }
        }


        public Int32 ProductId
        {
            get { return _productid; }
            set { _productid = value; }
        }


        public Int32 Uid
        {
            get { return _uid; }
            set { _uid = value; }
        }
    }
}
