using System;
using System.Text;
using System.Drawing.Drawing2D;
using System.Drawing;
using STUTablet.DataObject;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace STUTablet
{
    /// <summary>
    /// Various Helper Methods for test application, and perhaps other uses.
    /// </summary>
    public class STUTabletHelpers
    {
        //#region DrawPoints
        /// <summary>
        /// Draws points with black pen and 1px width.
        /// X and Y are set to [0,0]
        /// </summary>
        /// <param name="points">PenPointList to use</param>
        /// <param name="graphics">Graphics instance to draw on</param>
        /// <param name="penColour">Pen colour to draw</param>
        public static void DrawPoints(
            PenPointList points,
            Graphics graphics,
            Color penColour)
        {
            Single penWidth = 1.0f;
            DrawPoints(points, graphics, penColour, new Point(0, 0), penWidth);
        }

        /// <summary>
        /// Draws points with black pen with specified width.
        /// X and Y are set to [0,0]
        /// </summary>
        /// <param name="points">PenPointList to use</param>
        /// <param name="graphics">Graphics instance to draw on</param>
        /// <param name="penColour">Pen colour to draw</param>
        /// <param name="penWidth">Width of pen to draw with</param>
        public static void DrawPoints(
            PenPointList points,
            Graphics graphics,
            Color penColour,
            Single penWidth)
        {
            DrawPoints(points, graphics, penColour, new Point(0, 0), penWidth);
        }

        /// <summary>
        /// Draws points with black pen and 1px width.
        /// </summary>
        /// <param name="points">PenPointList to use</param>
        /// <param name="graphics">Graphics instance to draw on</param>
        /// <param name="penColour">Pen colour to draw</param>        
        /// <param name="offset">Offset on X and Y for drawing points</param>
        public static void DrawPoints(
            PenPointList points,
            Graphics graphics,
            Color penColour,
            Point offset)
        {
            Single penWidth = 1.0f;
            DrawPoints(points, graphics, penColour, offset, penWidth);
        }

        /// <summary>
        /// Draws points with black pen.
        /// </summary>
        /// <param name="points">PenPointList to use</param>
        /// <param name="graphics">Graphics instance to draw on</param>
        /// <param name="penColour">Pen colour to draw</param>
        /// <param name="offset">Offset on X and Y for drawing points</param>
        /// <param name="penWidth">Width of pen</param>
        public static void DrawPoints(
            PenPointList points,
            Graphics graphics,
            Color penColour,
            Point offset,
            Single penWidth)
        {
            Pen blackPen = null;
            try
            {
                blackPen = new Pen(penColour);
                blackPen.Width = penWidth;

                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                // A segment is drawn only when both of its end points have pressure, so pen-up
                // moves leave gaps; fewer than two points draw nothing.
                for (Int32 idx = 1; idx < points.Count; idx++)
                {
                    if (points[idx].Pressure > 0 && points[idx - 1].Pressure > 0)
                    {
                        // The offset is subtracted so the rectangle's top-left corner maps to the
                        // bitmap origin.
                        Int32 px = points[idx - 1].X - offset.X;
                        Int32 py = points[idx - 1].Y - offset.Y;
                        Int32 x = points[idx].X - offset.X;
                        Int32 y = points[idx].Y - offset.Y;
                        graphics.DrawLine(
                            blackPen,
                            new Point(px, py),
                            new Point(x, y));
                    }
                }
            }
            finally
            {
                if (blackPen != null)
                {
                    blackPen.Dispose();
                }
            }
        }

        //#endregion


        /// <summary>
        /// Takes an object of any type, serializes and returns it  
        /// serialized version of the object as a string.
        /// </summary>
        /// <param name="pObject">An object of any type, it serializes and returns it 
        /// as a string.</param>
        /// <returns>A string value that contains the serialized version 
        /// of the object passed in.</returns>
        public static string SerializeObject(Object pObject)
        {
            String XmlizedString = null;
            MemoryStream memoryStream = null;
            MemoryStream memoryStream2 = null;

            try
            {
                memoryStream = new MemoryStream();
                XmlSerializer xs = new XmlSerializer(pObject.GetType());
                // UTF8Encoding(false) writes no byte-order mark, so the returned string can be
                // given to LoadXml directly.
                XmlTextWriter aXmlTextWriter = new XmlTextWriter(memoryStream,
                    new UTF8Encoding(false));

                xs.Serialize(aXmlTextWriter, pObject);
                memoryStream2 = (MemoryStream)(aXmlTextWriter.BaseStream);
                // BaseStream is the same MemoryStream created above, so this reads the serialised
                // bytes.
                XmlizedString = UTF8ByteArrayToString(memoryStream2.ToArray());
            }
            finally
            {
                if (memoryStream != null)
                {
                    memoryStream.Dispose();
                }
                if (memoryStream2 != null)
                {
                    memoryStream2.Dispose();
                }
            }

            return XmlizedString;
        }

        /// <summary>
        /// Logs the specified message to a file.
        /// </summary>
        /// <param name="msg">Message to Log.</param>
        /// <param name="fileName">Fully qualified path to file to write to. File is created if it does not already exist.</param>
        /// <remarks>
        /// newline is automatically made at end of message
        /// </remarks>
        public static void LogToFile(String msg, String fileName)
        {
            // An empty file name turns logging off; write errors are swallowed so logging never
            // breaks the caller.
            if (fileName.Length > 0)
            {
                try
                {
                    using (StreamWriter sw = new StreamWriter(fileName, true, Encoding.UTF8))
                    {
                        sw.WriteLine(msg);
                        sw.Flush();
                    }
                }
                catch (Exception)
                {
                    //Let's just ignore it...
                }
            }
        }

        /// <summary>
        /// Takes a UTF-8 byte array and returns a string.
        /// </summary>
        /// <param name="characters">UTF-8 character array.</param>
        /// <returns>String value of an an array of UTF-8 characters</returns>
        private static String UTF8ByteArrayToString(Byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            String constructedString = encoding.GetString(characters);
            return (constructedString);
        }
    }
}
