/*
 * P/Invoke declarations for STUTabletCore.dll, all using the cdecl calling convention, and called
 * through STUTabletControl. That class checks isConnected or EnsureConnected before device calls.
 * It begins capture with a fresh session id before registering the pen callback with
 * onCDllCallback, and it clears the callback before EndCapture. CAPS, PENPROPS and WACOMTABLET are
 * sequential structs whose field order must match the native layout. Boolean results use default
 * marshalling as a four-byte Win32 BOOL.
 */
using System;
using System.Runtime.InteropServices;

namespace STUTablet
{
    internal static class SafeNativeMethods
    {
        /// <summary>
        /// Returns a pointer to an ANSI string; GetModel copies it with Marshal.PtrToStringAnsi and
        /// does not free it.
        /// </summary>
        [DllImport("STUTabletCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr GetModelNumber();
        /// <summary>
        /// EnsureConnected accepts the result only when got_capabilities is 1; any other value
        /// makes it disconnect and report failure.
        /// </summary>
        [DllImport("STUTabletCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern STUTabletControl.CAPS GetCapabilities();

        /// <summary>
        /// CharSet.Ansi passes the path as a narrow string; a zero result makes SetImage throw
        /// after capture has been restarted.
        /// </summary>
        [DllImport("STUTabletCore.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        internal static extern Int32 setImage(string path);

        /// <summary>
        /// Takes raw image bytes with an explicit length, as the stream overload of SetImage reads
        /// them; zero means failure.
        /// </summary>
        [DllImport("STUTabletCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Int32 setnoZImage(Int32 len, Byte[] data);

        [DllImport("STUTabletCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Boolean isConnected();
        
        [DllImport("STUTabletCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Boolean Connect(Int32 h, Int32 nPort);

        /// <summary>
        /// Returns a pointer to an array of WACOMTABLET entries, or zero; listTablets reads ten
        /// entries at a stride of Marshal.SizeOf.
        /// </summary>
        [DllImport("STUTabletCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr listDevices(IntPtr h, Int32 nPort, Int32 device_id);


        [DllImport("STUTabletCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Boolean ConnectByUid(IntPtr h, Int32 nPort, Int32 device_id, UInt64 device_uid);

        [DllImport("STUTabletCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Boolean ClearScreen();
        /*
         colours are given as an unsigned integer
        12-bit display is presented as: 0xRGB
        16-bit display is presented as: 0xRGB0
         
White = 0xFFFF /  65535
Black = 0x0000 /    0
Red =   0xF000 /    ?
Green = 0x0F00 /    ?
Blue =  0x000F /    ?
         */

        [DllImport("STUTabletCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Boolean SetClearScreenColour(UInt32 colour);

        /// <summary>
        /// Callers cast Int32 to UInt32, so a width of -1 arrives as 4294967295.
        /// </summary>
        [DllImport("STUTabletCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Boolean SetPenProperties(UInt32 width, UInt32 colour);

        [DllImport("STUTabletCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern STUTabletControl.PENPROPS GetPenProperties();

        [DllImport("STUTabletCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Boolean SetBacklightBrightness(UInt32 brightness);

        [DllImport("STUTabletCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt32 GetBacklightBrightness();

        [DllImport("STUTabletCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt32 GetClearScreenColour();

        /// <summary>
        /// Returns Int32; DisconnectDevice treats 0 as success.
        /// </summary>
        [DllImport("STUTabletCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Int32 Disconnect();

        [DllImport("STUTabletCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Boolean setInkingMode(Int32 mode);

        /// <summary>
        /// getTabletUID keeps only the low 32 bits, so 0x1234567890 becomes 0x34567890.
        /// </summary>
        [DllImport("STUTabletCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt64 GetUID();

        /// <summary>
        /// setTabletUID passes exactly four bytes and rejects any other length.
        /// </summary>
        [DllImport("STUTabletCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetUID(Byte[] uid);


        //native
        [DllImport("STUTabletCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Boolean BeginCapture(Boolean zeroPressure, uint sessionid, IntPtr nError);

        [DllImport("STUTabletCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Boolean IsEncrypted();

        /// <summary>
        /// STUTabletControl calls this only while its session id is nonzero; after a failed call
        /// that id is left at 0.
        /// </summary>
        [DllImport("STUTabletCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Boolean EndCapture(IntPtr nError);

        /// <summary>
        /// STUTabletControl passes IntPtr.Zero for the error argument here and in disableTimecount.
        /// </summary>
        [DllImport("STUTabletCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Boolean enableTimecount(IntPtr nError);

        [DllImport("STUTabletCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Boolean disableTimecount(IntPtr nError);

        [DllImport("STUTabletCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Boolean setHandwritingArea(UInt32 leftx,UInt32 lefty, UInt32 rightx, UInt32 righty);
        

        //managed
        [DllImport("STUTabletCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void onCDllCallback(STUTabletControl.PenValuesHandler cb);
    }
}
