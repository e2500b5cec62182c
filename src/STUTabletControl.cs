using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using STUTablet;
using System.Security.Cryptography;

using STUTablet.DataObject;
using System.Collections;


namespace STUTablet
{
    /// <summary>
    /// Exposes functionality to control Wacom STU Tablets
    /// </summary>
    public class STUTabletControl
    {
        #region Internal Structs and Types


        /// <summary>
        /// The layouts below must match the native structs field for field, because they are
        /// marshalled by value from STUTabletCore.dll.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct CAPS
        {
            public Int32 got_capabilities;
            public Int32 max_x;
            public Int32 max_y;
            public Int32 max_press;
            public Int32 lcd_width;
            public Int32 lcd_height;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct PEN
        {
            public Int32 x;
            public Int32 y;
            public Int32 press;
            public Int32 sw;
            public Int32 time;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct PENPROPS
        {
            public Int32 width;
            public Int32 colour;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct WACOMTABLET
        {
            public Int32 vendorid;
            public Int32 productid;
            public Int32 uid;
        }


        // delegate returns bool
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate Boolean PenValuesHandler(PEN penValues);

        #endregion

        public Capabilities capabilities;
        public PenProperties penproperties;

        //#region Public Properties

        public PenPointList PenPoints
        {
            // Returns a snapshot copy taken under the lock, so callers can enumerate it while the
            // native callback keeps adding points.
            get
            {
                PenPointList retVal;
                lock (_penPoints)
                {
                    retVal = new PenPointList();
                    foreach (PenPoint pp in _penPoints)
                    {
                        retVal.Add(pp);
                    }
                }
                return retVal;
            }
        }
        //#endregion

        //#region Public Methods
        /// <summary>
        /// Gets an XmlDocument containing all signature data 
        /// </summary>
        /// <returns></returns>
        public XmlDocument GetSignatureDocument()
        {
            XmlDocument retVal = new XmlDocument();
            string xmlData = STUTabletHelpers.SerializeObject(GetSignature());
            retVal.LoadXml(xmlData);
            return retVal;
        }

        /// <summary>
        /// Gets a SignatureData object containing all signature data
        /// </summary>
        /// <returns></returns>
        public SignatureData GetSignature()
        {
            // Hands out a snapshot of the points, so points that arrive during serialisation
            // cannot change the result.
            SignatureData retVal = new SignatureData();

            retVal.Points = PenPoints;

            return retVal;
        }

        /// <summary>
        /// Saves signature data to local file
        /// </summary>
        /// <param name="path">Path to save file</param>
        public void SaveSignature(string path)
        {
            GetSignatureDocument().Save(path);
        }


        //#endregion

        //#region Private Methods
        private static void Log(Exception e)
        {
            Log(e.ToString());
        }
        private static void Log(string msg)
        {
            if (STUTabletConfig.Logging)
            {
                STUTabletHelpers.LogToFile(msg, STUTabletConfig.LogFileName);
            }
        }
        /// <summary>
        /// Shared between the native pen callback and the public methods; every change to it is
        /// made under a lock on this list.
        /// </summary>
        private PenPointList _penPoints = new PenPointList();
        //#endregion

        //#region Constructor
        /// <summary>
        /// Default Constructor for STUTablet.STUTabletControl
        /// </summary>
        public STUTabletControl()
        {
            // The delegate is kept in a field so the garbage collector does not collect it while
            // native code still holds the callback pointer.
            handler = new PenValuesHandler(HandlePenValues);
            // Create random number generator for session ID's
            m_RNG = new System.Security.Cryptography.RNGCryptoServiceProvider();
            m_sessionId = 0;
            // We will only export zero-pressure data if necessary
            m_zeroPressure = true;
        }

        /// <summary>
        /// Builds a 32-bit session id from four random bytes, high byte first; for example bytes 01
        /// 02 03 04 give 0x01020304.
        /// </summary>
        private void setNewSessionId()
        {
            byte[] rndSess = new byte[4];
            m_RNG.GetBytes(rndSess);
            // A zero result is possible, and zero is the value that means no capture is running.
            m_sessionId =
                Convert.ToUInt32(rndSess[0]) << 24 |
                Convert.ToUInt32(rndSess[1]) << 16 |
                Convert.ToUInt32(rndSess[2]) << 8 |
                Convert.ToUInt32(rndSess[3]);
        }
        //#endregion

        // Fired on Pen values recieved
        public event PenPressedHandler PenPressed;

        private PenValuesHandler handler;
        private RandomNumberGenerator m_RNG;
        /// <summary>
        /// Nonzero means a capture was begun; StopCapture, Clear and SetImage use it to decide
        /// whether to end and restart capturing.
        /// </summary>
        private uint m_sessionId;
        private bool m_zeroPressure;

        //#region Public Methods
        /// <summary>
        /// Disconnects device with specified Vendor ID
        /// </summary>
        /// <param name="device_id">Device ID</param>
        /// <param name="uid">Vendor ID</param>
        /// <returns>True on success. False on failure</returns>
        public bool DisconnectDevice(Int32 device_id, UInt64 uid)
        {
            // Disconnecting when nothing is connected counts as success.
            if (SafeNativeMethods.isConnected() == false)
                return true;

            // Clear capturing
            SafeNativeMethods.onCDllCallback(null);

            if (m_sessionId != 0)
            {
                // No encryption now
                m_sessionId = 0;
                SafeNativeMethods.EndCapture(IntPtr.Zero);
            }

            // The native call returns 0 on success.
            Int32 retVal = SafeNativeMethods.Disconnect();

            return (retVal == 0);
        }

        /// <summary>
        /// Disconnects device
        /// </summary>
        /// <returns>True on success. False on failure</returns>
        public bool DisconnectDevice()
        {
            return DisconnectDevice(0, 0);
        }
       
        /// <summary>
        /// Enables Time Measurement of recorded points
        /// </summary>
        /// <returns>True on success. Exception on failure</returns>
        public bool EnableTimecount()
        {
            if (!SafeNativeMethods.isConnected())
                ThrowNotConnectedException();

            if (!SafeNativeMethods.enableTimecount(IntPtr.Zero))
                return false;

            return true;
        }

        /// <summary>
        /// Disables Time Measurement of recorded points
        /// </summary>
        /// <returns>True on success. Exception on failure</returns>
        public bool DisableTimecount()
        {
            if (!SafeNativeMethods.isConnected())
                ThrowNotConnectedException();

            if (!SafeNativeMethods.disableTimecount(IntPtr.Zero))
                return false;

            return true;
        }

        /// <summary>
        /// Sets the boundaries of the handwriting area
        /// </summary>
        /// <param name="leftx"></param>
        /// <param name="lefty"></param>
        /// <param name="rightx"></param>
        /// <param name="righty"></param>
        /// <returns>True on success. Exception on failure</returns>
        public bool setHandwritingSpace(uint leftx, uint lefty, uint rightx,uint righty)
        {
            if (!SafeNativeMethods.isConnected())
                ThrowNotConnectedException();

            if (!SafeNativeMethods.setHandwritingArea(leftx,lefty,rightx,righty))
                return false;

            return true;
        }

        /// <summary>
        /// Stops capturing of signature
        /// </summary>
        public void StopCapture()
        {
            if (!SafeNativeMethods.isConnected())
                ThrowNotConnectedException();

            // Clear capturing
            SafeNativeMethods.onCDllCallback(null);

            // Only end capturing if we have started it!
            if (m_sessionId != 0)
            {
                m_sessionId = 0;
                if (!SafeNativeMethods.EndCapture(IntPtr.Zero))
                    ThrowEndCaptureFailed();
            }
        }

        public UInt64 getTabletUID(Int32 device_id, UInt64 uid)
        {
            if (!EnsureConnected(device_id,uid))
                ThrowNotConnectedException();

            // just return the last 32bit, s. #1756
            UInt64 uid32 = SafeNativeMethods.GetUID() & 0xFFFFFFFF;

            return uid32;
        
        }
        public UInt64 getTabletUID()
        {
            return getTabletUID(0, 0);
        }


        public void setTabletUID(Byte[] uid)
        {
            if (!EnsureConnected(0, 0))
                ThrowNotConnectedException();

            // The native call takes exactly four bytes; anything else is rejected before it is
            // made.
            if (uid == null || uid.Length != 4)
                throw new ArgumentException();
            
            SafeNativeMethods.SetUID(uid);
        }

        /// <summary>
        /// Clears all screen information from device with specifed Vendor ID
        /// </summary>
        /// <param name="device_id">Device ID</param>
        /// <param name="uid">Vendor ID</param>
        /// <returns>True on success. False on failure</returns>
        public bool Clear(Int32 device_id, UInt64 uid, Int32 colour)
        {
            // Reset points so far accumulated on successful clear
            lock (_penPoints)
            {
                // Points are cleared before the connection check, so they are lost even if the
                // method then throws.
                _penPoints.Clear();
            }

            if (!EnsureConnected(device_id, uid))
                ThrowNotConnectedException();

            Boolean retVal = SafeNativeMethods.SetClearScreenColour((UInt32)colour);
            if (!retVal)
                return retVal;

            // Capture is ended before clearing the screen and begun again afterwards with a fresh
            // session id.
            if (m_sessionId != 0)
            {
                // No encryption now
                if (!SafeNativeMethods.EndCapture(IntPtr.Zero))
                {
                    m_sessionId = 0;
                    ThrowEndCaptureFailed();
                }
               
            }

            retVal = SafeNativeMethods.ClearScreen();
            // Restart capturing if we were capturing
            if (m_sessionId != 0)
            {
                setNewSessionId();
                // No encyrption now
                if (!SafeNativeMethods.BeginCapture(m_zeroPressure,m_sessionId, IntPtr.Zero))
                {
                    m_sessionId = 0;
                    ThrowCaptureFailed();
                }
            }

            return retVal;
        }
        public bool Clear(Int32 device_id, UInt64 uid)
        {
            //default to white = 65535
            return Clear(device_id, uid, 65535);
        }
        /// <summary>
        /// Clears all screen information from encrypted device
        /// </summary>
        /// <returns>True on success. False on failure</returns>
        public bool Clear()
        {
            return Clear(0, 0, 65535);
        }

        public bool Clear(Int32 colour)
        {
            return Clear(0, 0, colour);
        }

        /// <summary>
        /// Sets display properties of specified device ID
        /// </summary>
        /// <param name="device_id">Device ID</param>
        /// <param name="uid">Vendor ID</param>
        /// <param name="width">Width of pen</param>
        /// <param name="colour">Colour of pen</param>
        /// <returns>True on success. False on failure</returns>
        public bool SetPenProps(Int32 device_id, UInt64 uid, Int32 width, Int32 colour)
        {
            if (!EnsureConnected(device_id, uid))
                ThrowNotConnectedException();
            bool retVal = SafeNativeMethods.SetPenProperties((UInt32)width, (UInt32)colour);
            return retVal;
        }

        /// <summary>
        /// Sets default display properties
        /// </summary>
        /// <param name="width">Width of pen</param>
        /// <param name="colour">Colur of pen</param>
        /// <returns>True on success. False on failure</returns>
        public bool SetPenProps(Int32 width, Int32 colour)
        {
            return SetPenProps(0, 0, width, colour);
        }

        /// <summary>
        /// Gets the display pen properties of specified device ID
        /// </summary>
        /// <param name="device_id">Device ID</param>
        /// <param name="uid">Vendor ID</param>
        /// <returns>True on success. False on failure</returns>
        public bool GetPenProps(Int32 device_id, UInt64 uid)
        {
            if (!EnsureConnected(device_id, uid))
                ThrowNotConnectedException();

            PENPROPS properties = SafeNativeMethods.GetPenProperties();
            this.penproperties = new PenProperties();
            this.penproperties.Colour = properties.colour;
            this.penproperties.Width = properties.width;
            
            return true;
        }

        /// <summary>
        /// Gets default pen properties
        /// </summary>
        /// <returns>True on success. False on failure</returns>
        public bool GetPenProps()
        {
            return GetPenProps(0, 0);
        }

        /// <summary>
        /// Gets a list of devices with input device id
        /// </summary>
        /// <param name="device_id">Device ID</param>
        /// <returns>List of WacomTablets objects</returns>
        public ArrayList listTablets(int device_id)
        {

            Int32 pos;
            // At most ten device entries are read from the native list.
            Int32 max = 10;
            WACOMTABLET empty_tablet;
            WACOMTABLET wac_ele;
            ArrayList tabletlist = new ArrayList();

            // if cdll.listDevices returns nothing => exit gracefully
            empty_tablet.productid = 0;
            empty_tablet.vendorid = 0;
            empty_tablet.uid = 0;

            int entry_size = Marshal.SizeOf(empty_tablet);


            IntPtr devices = SafeNativeMethods.listDevices(IntPtr.Zero, 0, device_id);
            // A null pointer from the native side means no devices, and an empty list is returned.
            if (devices.ToInt64() == 0)
                return tabletlist;

            for (pos = 0; pos < max; pos++)
            {

                // The address is built with ToInt64, so a 64-bit pointer is kept whole.
                IntPtr p = new IntPtr(devices.ToInt64() + entry_size * pos);

                wac_ele = (WACOMTABLET)Marshal.PtrToStructure(p, typeof(WACOMTABLET));

                WacomTablets newTablet = new WacomTablets();
                newTablet.ProductId = wac_ele.productid;
                newTablet.VendorId = wac_ele.vendorid;
                newTablet.Uid = wac_ele.uid;
                // Entries with a vendor id of zero or less are treated as empty slots and skipped.
                if (wac_ele.vendorid > 0)
                    tabletlist.Add(newTablet);
            }

            return tabletlist;
        }

        /// <summary>
        /// Returns the Model Number of the Connected Tablet
        /// </summary>
        /// <returns></returns>
        public string GetModel()
        {
            if (!EnsureConnected())
                ThrowNotConnectedException();

            IntPtr model = SafeNativeMethods.GetModelNumber();
            string modelno = 
                Marshal.PtrToStringAnsi(model);

            return modelno;
        }
        /// <summary>
        /// Sets the backlight brightness of the tablet
        /// </summary>
        /// <param name="brightness"></param>
        /// <returns></returns>
        public bool SetTabletBackLight(Int32 device_id, UInt64 uid, Int32 brightness)
        {
            if (!EnsureConnected(device_id, uid))
                ThrowNotConnectedException();

            bool retVal = SafeNativeMethods.SetBacklightBrightness((UInt32)brightness);
            return retVal;
        }

        public bool SetTabletBackLight(Int32 brightness)
        {
            return SetTabletBackLight(0, 0, brightness);
        }


        /// <summary>
        /// Get the backlight brightness level of the currently connected tablet
        /// </summary>
        /// <param name="device_id"></param>
        /// <param name="uid"></param>
        /// <returns></returns>
        public Int32 GetTabletBackLight(Int32 device_id, UInt64 uid)
        {
            if (!EnsureConnected(device_id, uid))
                ThrowNotConnectedException();

            UInt32 brightness = SafeNativeMethods.GetBacklightBrightness();
            return (Int32)brightness;
        }

        public Int32 GetTabletBackLight()
        {
            return GetTabletBackLight(0, 0);
        }

        public Int32 GetClearScreenCol(Int32 device_id, UInt64 uid)
        {
            if (!EnsureConnected(device_id, uid))
                ThrowNotConnectedException();

            UInt32 colour = SafeNativeMethods.GetClearScreenColour();
            return (Int32)colour;
        }

        public Int32 GetClearScreenCol()
        {
            return GetClearScreenCol(0, 0);
        }


        //#endregion

        //#region Private Methods

        private void ThrowNotConnectedException()
        {
            throw new System.InvalidOperationException("Device is not connected");
        }

        private void ThrowCaptureFailed()
        {
            throw new System.InvalidOperationException("Failed to start capturing");
        }
        private void ThrowEndCaptureFailed()
        {
            throw new System.InvalidOperationException("Failed to stop capturing");
        }
        private void ThrowImageUploadFailed()
        {
            throw new System.InvalidOperationException("Failed to upload image to Tablet.");
        }


        /// <summary>
        /// Sets image on device with specified Vendor ID
        /// </summary>
        /// <param name="path">Path to image</param>
        /// <param name="device_id"></param>
        /// <param name="uid"></param>
        /// <returns></returns>
        public void SetImage(string path, Int32 device_id, UInt64 uid)
        {
            if (!EnsureConnected(device_id, uid))
                ThrowNotConnectedException();

            // Capture is ended around the image upload and restarted afterwards with a new session
            // id.
            if (m_sessionId != 0)
            {
                if (!SafeNativeMethods.EndCapture(IntPtr.Zero))
                {
                    m_sessionId = 0;
                    ThrowEndCaptureFailed();
                }
            }

            // Code to set Image
            Int32 retVal = SafeNativeMethods.setImage(path);

            // Restart capturing if we were capturing
            if (m_sessionId != 0)
            {
                setNewSessionId();
                if (!SafeNativeMethods.BeginCapture(m_zeroPressure, m_sessionId, IntPtr.Zero))
                {
                    m_sessionId = 0;
                    ThrowCaptureFailed();
                }
            }

            // The upload result is checked only after capturing has been restarted, so a failed
            // upload still leaves capture running.
            if (retVal == 0)
                ThrowImageUploadFailed();

            Log("setImage=" + path);
        }


        /// <summary>
        /// Sets image on encrypted device
        /// </summary>
        /// <param name="path">Path to image</param>
        public void SetImage(string path)
        {
            SetImage(path, 0, 0);
        }

        /// <summary>
        /// Sets image on a device with the specified Vendor ID
        /// </summary>
        /// <param name="imageStream">Stream containing image data</param>
        /// <param name="device_id">Device ID</param>
        /// <param name="uid">Vendor ID</param>
        /// <returns></returns>
        public void SetImage(Stream imageStream, Int32 device_id, UInt64 uid)
        {
            if (!EnsureConnected(device_id, uid))
                ThrowNotConnectedException();

            // The whole stream is read into memory; a stream longer than int range cannot be read
            // this way.
            long count = imageStream.Length;
            byte[] buffer = new byte[count];
            // Ensure at beginning of stream
            imageStream.Position = 0;
            // Read may return fewer bytes than asked for, so it is called until the buffer is full.
            Int32 read = 0, got;
            while (read < count && (got = imageStream.Read(buffer, read, (Int32)count - read)) > 0)
                read += got;

            Int32 res = SafeNativeMethods.setnoZImage(buffer.Length, buffer);

            if (res == 0)
                ThrowImageUploadFailed();
        }

        /// <summary>
        /// Sets image on encrypted device
        /// </summary>
        /// <param name="imageStream">Stream containing image data</param>
        public void SetImage(Stream imageStream)
        {
            SetImage(imageStream, 0, 0);
        }

        /// <summary>
        /// Allow Inking on the tablet
        /// </summary>
        /// <param name="inking"></param>
        /// <param name="device_id"></param>
        /// <param name="uid"></param>
        public void SetInkingMode(Boolean inking, Int32 device_id, UInt64 uid)
        {
            if (!EnsureConnected(device_id, uid))
                ThrowNotConnectedException();

            Int32 mode = inking ? 1 : 0;
            SafeNativeMethods.setInkingMode(mode);
        }
        /// <summary>
        /// Allow Inking on the tablet
        /// </summary>
        /// <param name="inking"></param>
        public void SetInkingMode(Boolean inking)
        {
            SetInkingMode(inking, 0, 0);
        }

        //#region Generic methods

        /// <summary>
        /// Ensures device is connected to with specified Vendor ID
        /// </summary>
        /// <param name="device_id">Device ID</param>
        /// <param name="uid">Vendor ID</param>
        /// <returns>True on success or if already connected. False if failed to connect</returns>
        public Boolean EnsureConnected(Int32 device_id, UInt64 uid)
        {
            // Connects only when not already connected; capabilities are fetched once and cached
            // until an instance is recreated.
            Boolean retVal = SafeNativeMethods.isConnected();
            if (!retVal)
            {
                retVal = SafeNativeMethods.ConnectByUid(IntPtr.Zero, 0, device_id, uid);
                Log("echo: Tablet Connection: " + SafeNativeMethods.isConnected());
            }
            // Else already connected
            if (capabilities == null)
            {
                if (retVal)
                {
                    CAPS caps = SafeNativeMethods.GetCapabilities();
                    if (caps.got_capabilities == 1)
                    {
                        // Successfully got capabilities
                        capabilities = new Capabilities();

                        // New style
                        capabilities.MaxPress = caps.max_press;
                        capabilities.MaxX = caps.max_x;
                        capabilities.MaxY = caps.max_y;
                        capabilities.LCDWidth = caps.lcd_width;
                        capabilities.LCDHeight = caps.lcd_height;

                        Log("Capabilities are: " + capabilities);
                    }
                    else
                    {
                        // Failed to get capabilities
                        // Disconnect device
                        Log("Error getting capabilities! Disconnecting from device (if connected).");
                        // If capabilities cannot be read the device is disconnected and the call
                        // reports failure.
                        if (!DisconnectDevice())
                            Log("Error disconnecting from Tablet.");

                        retVal = false;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Ensures device is connected to if encrypted
        /// </summary>
        /// <returns>True on success or if already connected. False if failed to connect</returns>
        public Boolean EnsureConnected()
        {
            return EnsureConnected(0, 0);
        }
        public bool IsEncrypted()
        {
            return SafeNativeMethods.IsEncrypted();
        }
        //#endregion

        /// <summary>
        /// Starts capturing on device with specified ID
        /// </summary>
        /// <param name="device_id">Device ID</param>
        /// <param name="uid">Vendor ID</param>
        /// <param name="zeroPressure">True = zero-pressure behaviour, False = no zero-pressure behaviour</param>
        public void StartCapture(Int32 device_id, UInt64 uid, Boolean zeroPressure)
        {
            if (!EnsureConnected(device_id, uid))
                ThrowNotConnectedException();

            // A new session id is made for every capture, and it is reset to zero if BeginCapture
            // fails.
            setNewSessionId();
            m_zeroPressure = zeroPressure;

            if (!SafeNativeMethods.BeginCapture(m_zeroPressure, m_sessionId, IntPtr.Zero))
            {
                m_sessionId = 0;
                ThrowCaptureFailed();
            }
            // The callback is registered only once capturing has begun.
            SafeNativeMethods.onCDllCallback(handler);

        }


        /// <summary>
        /// Starts capturing on currently connected device
        /// </summary>
        /// <param name="device_id"></param>
        /// <param name="uid"></param>
        public void StartCapture(Int32 device_id, UInt64 uid)
        {
            StartCapture(device_id, uid, true);
        }

        /// <summary>
        /// Starts capturing on encrypted device with zero pressure behaviour set by parameter
        /// </summary>
        /// <param name="zeroPressure"></param>
        public void StartCapture(Boolean zeroPressure )
        {
            StartCapture(0, 0, zeroPressure);
        }

        /// <summary>
        /// Starts capturing on encrypted device with zero pressure behaviour
        /// </summary>
        public void StartCapture()
        {
            StartCapture(0, 0, true);
        }

        //#endregion

        //#region Private
        private Boolean HandlePenValues(PEN pen)
        {
            // Runs on the native callback thread; points are scaled with the cached capabilities.
            PenPoint pt = GetPenCoords(pen);
            lock (_penPoints)
            {
                _penPoints.Add(pt);
            }

            // The event is raised after the lock is released so subscribers can read PenPoints
            // without deadlock.
            if (PenPressed != null)
            {
                PenPressed(pt);
            }
            return false;
        }

        //#region GetImage
        /// <summary>
        /// Gets a drawing image of the signature captured
        /// </summary>
        /// <returns>Bitmap of optimal size for untouched LCD tablet PC's</returns>
        public Bitmap GetImage()
        {
            float penWidth = 1.0f;
            // Requires EnsureConnected to have filled capabilities; otherwise capabilities is null
            // here.
            return GetImage(
                new Rectangle(0, 0, capabilities.LCDWidth, capabilities.LCDHeight),
                penWidth
                );
        }
        /// <summary>
        /// Gets a drawing image of the signature captured, with specified pen width
        /// </summary>
        /// <param name="penWidth">Width to display signature pen</param>
        /// <returns>Bitmap of optimal size for untouched LCD tablet PC's</returns>
        public Bitmap GetImage(float penWidth)
        {
            return GetImage(
                new Rectangle(0, 0, capabilities.LCDWidth, capabilities.LCDHeight),
                penWidth
                );
        }
        /// <summary>
        /// Gets a drawing image of the signature captured
        /// </summary>
        /// <param name="rect">Dimensions of Bitmap to create</param>
        /// <returns>Bitmap of dimension specified</returns>
        public Bitmap GetImage(Rectangle rect)
        {
            float penWidth = 1.0f;
            return GetImage(rect, penWidth);
        }
        /// <summary>
        /// Gets a drawing image of the signature captured
        /// </summary>
        /// <param name="rect">Dimensions of Bitmap to create</param>
        /// <param name="penWidth">Width to display signature pen</param>
        /// <returns>Bitmap of dimension specified</returns>
        public Bitmap GetImage(Rectangle rect, float penWidth)
        {
            Bitmap retVal = null;
            Bitmap bmp = null;
            SolidBrush brush = null;
            Graphics g = null;
            try
            {
                bmp = new Bitmap(rect.Width, rect.Height);
                g = Graphics.FromImage(bmp);
                brush = new SolidBrush(Color.White);
                g.FillRectangle(brush, 0, 0, rect.Width, rect.Height);
                STUTabletHelpers.DrawPoints(
                    PenPoints,
                    g,
                    Color.Black,
                    new Point(rect.X, rect.Y),
                    penWidth);

                // Ownership passes to the caller; clearing bmp stops the finally block from
                // disposing the returned bitmap.
                retVal = bmp;
                bmp = null;
            }
            finally
            {
                if (brush != null)
                {
                    brush.Dispose();
                }
                if (g != null)
                {
                    g.Dispose();
                }
                if (bmp != null)
                {
                    bmp.Dispose();
                }
            }

            return retVal;
        }
        //#endregion    

        private Int32 Scale(Int32 scaleTo, Int32 scaleFrom, decimal val)
        {
            // Decimal division keeps the ratio exact before rounding; for example scaling 5000
            // from 10000 to 800 gives 400. A scaleFrom of zero throws.
            decimal fact = (decimal)scaleTo / scaleFrom;
            decimal newVal = val * fact;
            Int32 retVal = (Int32)Math.Round(newVal);

            return retVal;
        }

        private PenPoint GetPenCoords(PEN pen)
        {
            Int32 pageX = Scale(capabilities.LCDWidth, capabilities.MaxX, pen.x);
            Int32 pageY = Scale(capabilities.LCDHeight, capabilities.MaxY, pen.y);
            // Both the screen-scaled and the raw pen coordinates are kept on each point.
            PenPoint po = new PenPoint(pageX, pageY, pen.press, pen.time, pen.x, pen.y);
            return po;
        }

        //#endregion
    }
}
