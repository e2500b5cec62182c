/*
 * Runs the pad end to end from the command line, taking an image path, an XML path and a PNG path.
 * It connects and prints the capabilities, tablets, model and UID, then sets pen, backlight and
 * screen colour and uploads the image. It then captures pen points, printing each one, and writes
 * the signature as XML and the rendered bitmap as PNG. Exit code 2 means a wrong argument count, 1
 * means an exception (its message goes to stderr), and 0 means success.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using STUTablet;
using STUTablet.DataObject;

namespace STUTablet.Example
{
    /// <summary>
    /// Drives the pad as a caller would: shows its details, uploads an image, captures a signature
    /// and saves it as XML and as PNG.
    /// </summary>
    class Program
    {
        static Int32 Main(String[] args)
        {
            // Exactly three arguments are needed because args[0], args[1] and args[2] are used
            // below without further checks.
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: STUTablet.Example.exe IMAGE SIGNATURE.xml SIGNATURE.png");
                return 2;
            }
            STUTabletControl control = new STUTabletControl();
            try
            {
                Console.WriteLine("EnsureConnected: " + control.EnsureConnected());
                Console.WriteLine("Capabilities: " + control.capabilities);
                foreach (WacomTablets tablet in control.listTablets(0))
                {
                    Console.WriteLine("Tablet: vendor id " + tablet.VendorId + ", product id "
                        + tablet.ProductId + ", UID " + tablet.Uid);
                }
                Console.WriteLine("Model: " + control.GetModel());
                Console.WriteLine("UID: " + control.getTabletUID());

                Console.WriteLine("SetPenProps: " + control.SetPenProps(2, 0x000F));
                Console.WriteLine("SetTabletBackLight: " + control.SetTabletBackLight(3));
                // Clear with a colour sets the screen colour, which GetClearScreenCol reads back
                // in the tests; the parameterless Clear empties the captured points instead.
                Console.WriteLine("Clear: " + control.Clear(0xFFFF));

                control.SetImage(args[0]);
                Console.WriteLine("SetImage: " + args[0]);

                // The handler must be attached before StartCapture, because the tests show
                // StartCapture raising every point before it returns; attaching it later would
                // print nothing.
                control.PenPressed += delegate (PenPoint pt)
                {
                    Console.WriteLine("Pen: X " + pt.X + ", Y " + pt.Y + ", pressure " + pt.Pressure
                        + " (raw " + pt.RawX + ", " + pt.RawY + ")");
                };
                control.StartCapture();
                control.StopCapture();
                Console.WriteLine("PenPoints: " + control.PenPoints.Count);

                control.SaveSignature(args[1]);
                // The using block disposes the bitmap once it has been saved.
                using (Bitmap image = control.GetImage())
                {
                    image.Save(args[2], ImageFormat.Png);
                }
                Console.WriteLine("Saved: " + args[1] + ", " + args[2]);
                Console.WriteLine("DisconnectDevice: " + control.DisconnectDevice());
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
