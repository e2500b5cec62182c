/*
 * Checks STUTabletControl against a pad whose pen samples are read from the file named by
 * STU_PEN_SAMPLES. xUnit builds a new instance for each fact, so each test gets a fresh control
 * and its own temporary four-sample file, and Dispose tears these down again. Each sample line
 * holds x, y, pressure and time. Expected values come from scaling raw pen coordinates to the LCD,
 * filtering by pressure and handwriting area, and the timecount setting.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Xml;
using STUTablet;
using STUTablet.DataObject;
using Xunit;

namespace STUTablet.Tests
{
    /// <summary>
    /// Drives the pad stand-in (stubs/STUTabletCore) through STUTabletControl. Its pen range is
    /// 10000 x 6000 and its LCD 800 x 480.
    /// </summary>
    public class STUTabletControlTests : IDisposable
    {
        // Scaled to the LCD: (400,240), (560,240), (560,400) without pressure, (400,400).
        const String Samples = "5000 3000 500 10\n7000 3000 400 20\n7000 5000 0 30\n5000 5000 300 40\n";

        private STUTabletControl control = new STUTabletControl();
        private String samplesFile = Path.GetTempFileName();

        public STUTabletControlTests()
        {
            File.WriteAllText(samplesFile, Samples);
            // The variable is set before any capture runs, so the pad reads these four samples.
            Environment.SetEnvironmentVariable("STU_PEN_SAMPLES", samplesFile);
        }

        public void Dispose()
        {
            // The control is disconnected before the file and variable are removed.
            control.DisconnectDevice();
            Environment.SetEnvironmentVariable("STU_PEN_SAMPLES", null);
            File.Delete(samplesFile);
        }

        [Fact]
        public void ConnectFillsCapabilitiesAndAnotherUidIsRefused()
        {
            Assert.True(control.EnsureConnected());
            Assert.Equal(10000, control.capabilities.MaxX);
            Assert.Equal(6000, control.capabilities.MaxY);
            Assert.Equal(1023, control.capabilities.MaxPress);
            Assert.Equal(800, control.capabilities.LCDWidth);
            Assert.Equal(480, control.capabilities.LCDHeight);

            Assert.True(control.DisconnectDevice());
            InvalidOperationException e = Assert.Throws<InvalidOperationException>(
                () => new STUTabletControl().GetTabletBackLight(0, 42));
            Assert.Equal("Device is not connected", e.Message);
        }

        [Fact]
        public void ListTabletsModelAndUid()
        {
            control.setTabletUID(new Byte[] { 1, 2, 3, 4 });
            // The four bytes are read most significant first, so { 1, 2, 3, 4 } gives 0x01020304.
            Assert.Equal(0x01020304UL, control.getTabletUID());

            ArrayList tablets = control.listTablets(0);
            WacomTablets tablet = (WacomTablets)Assert.Single(tablets);
            Assert.True(tablet.VendorId > 0);
            Assert.Equal(0x01020304, tablet.Uid);
            // A product id that differs from the listed tablet's id gives an empty list.
            Assert.Empty(control.listTablets(tablet.ProductId + 1));

            Assert.Equal("STUB-PAD-100", control.GetModel());
            // A 3-byte UID is rejected, while the 4-byte UID above is accepted.
            Assert.Throws<ArgumentException>(() => control.setTabletUID(new Byte[3]));
        }

        [Fact]
        public void ScreenColourPenAndBacklightAreKept()
        {
            Assert.True(control.Clear(0x0F00));
            Assert.Equal(0x0F00, control.GetClearScreenCol());

            Assert.True(control.SetPenProps(3, 0x000F));
            Assert.True(control.GetPenProps());
            Assert.Equal(3, control.penproperties.Width);
            Assert.Equal(0x000F, control.penproperties.Colour);

            Assert.True(control.SetTabletBackLight(3));
            Assert.Equal(3, control.GetTabletBackLight());
        }

        [Fact]
        public void SetImageFromFileAndStreamAndMissingFileFails()
        {
            // A text file is accepted as an image, so an upload only fails when the file cannot be
            // read, as below.
            control.SetImage(samplesFile);
            control.SetImage(new MemoryStream(new Byte[] { 1, 2, 3 }));
            control.SetInkingMode(true);

            InvalidOperationException e = Assert.Throws<InvalidOperationException>(
                () => control.SetImage(samplesFile + ".missing"));
            Assert.Equal("Failed to upload image to Tablet.", e.Message);
        }

        [Fact]
        public void CaptureRaisesScaledPointsAndKeepsRawValues()
        {
            ArrayList raised = new ArrayList();
            control.PenPressed += delegate (PenPoint pt) { raised.Add(pt); };
            control.StartCapture();
            control.StopCapture();

            Assert.Equal(4, raised.Count);
            PenPoint first = (PenPoint)raised[0];
            // The raw value is scaled to the LCD: 5000 * 800 / 10000 = 400, and Y is 3000 * 480 /
            // 6000 = 240.
            Assert.Equal(400, first.X);
            Assert.Equal(240, first.Y);
            Assert.Equal(5000, first.RawX);
            Assert.Equal(3000, first.RawY);
            Assert.Equal(500, first.Pressure);
            // Time stays 0 because timecount is off; the sample's 10 only appears after
            // EnableTimecount.
            Assert.Equal(0, first.Time);
            Assert.Equal(4, control.PenPoints.Count);
            // PenPoints holds the same objects that were passed to the handler, not copies.
            Assert.Same(first, control.PenPoints[0]);

            control.Clear();
            Assert.Empty(control.PenPoints);
        }

        [Fact]
        public void CaptureFollowsZeroPressureTimecountAndHandwritingArea()
        {
            // With false, the sample with zero pressure (7000, 5000) is dropped, which leaves 3
            // points; with true, all 4 are kept.
            control.StartCapture(false);
            Assert.Equal(3, control.PenPoints.Count);

            control.Clear();
            Assert.True(control.EnableTimecount());
            control.StartCapture(true);
            Assert.Equal(4, control.PenPoints.Count);
            Assert.Equal(10, control.PenPoints[0].Time);
            Assert.True(control.DisableTimecount());

            control.Clear();
            // Only (5000, 3000) and (7000, 3000) lie inside 4000..7000 by 2000..3000. The second
            // point is exactly on the corner, so the edges count as inside.
            Assert.True(control.setHandwritingSpace(4000, 2000, 7000, 3000));
            control.StartCapture();
            Assert.Equal(2, control.PenPoints.Count);
            Assert.Equal(7000, control.PenPoints[1].RawX);
            // This puts the area back to the full 10000 x 6000 pen range.
            Assert.True(control.setHandwritingSpace(0, 0, 10000, 6000));
        }

        [Fact]
        public void SignatureDocumentAndImageHoldTheStroke()
        {
            control.StartCapture();
            control.StopCapture();

            XmlNodeList points = control.GetSignatureDocument().GetElementsByTagName("PenPoint");
            Assert.Equal(4, points.Count);
            Assert.Equal("400", points[0]["X"].InnerText);
            String saved = samplesFile + ".xml";
            control.SaveSignature(saved);
            XmlDocument doc = new XmlDocument();
            doc.Load(saved);
            File.Delete(saved);
            Assert.Equal(4, doc.GetElementsByTagName("PenPoint").Count);

            using (Bitmap bmp = control.GetImage())
            {
                Assert.Equal(800, bmp.Width);
                Assert.Equal(480, bmp.Height);
                // (480, 240) lies on the drawn segment (400,240)-(560,240). (560, 320) and (480,
                // 400) lie on segments that touch the zero-pressure point at (560, 400), so they
                // stay white.
                Assert.True(bmp.GetPixel(480, 240).R < 128);
                Assert.Equal(255, bmp.GetPixel(560, 320).R);
                Assert.Equal(255, bmp.GetPixel(480, 400).R);
            }

            // Points that arrive later do not change a signature already handed out.
            SignatureData signature = control.GetSignature();
            control.StartCapture();
            Assert.Equal(4, signature.Points.Count);
        }

        [Fact]
        public void ConnectingLogsTheCapabilities()
        {
            String log = samplesFile + ".log";
            // Logging is static configuration, so it is switched off again in finally even if
            // connecting fails.
            STUTabletConfig.Logging = true;
            STUTabletConfig.LogFileName = log;
            try
            {
                Assert.True(control.EnsureConnected());
            }
            finally
            {
                STUTabletConfig.Logging = false;
            }
            String text = File.ReadAllText(log);
            File.Delete(log);
            // The logged capabilities must match the values that
            // ConnectFillsCapabilitiesAndAnotherUidIsRefused asserts.
            Assert.Contains("Capabilities are: _max_x=10000 _max_y=6000 _maxPress=1023 _lcdWidth=800 _lcdHeight=480", text);
        }
    }
}
