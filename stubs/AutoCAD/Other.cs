// Stand-in for the AutoCAD API (Autodesk.AutoCAD.Geometry, .EditorInput, .GraphicsInterface,
// .Runtime, .Colors, .Windows): points, the command-line editor (point prompts read from standard
// input), text measuring, and the attributes and interface by which a plug-in is loaded.
using System;
using System.Globalization;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.Geometry
{
    public struct Point3d
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0},{1},{2})", X, Y, Z);
    }

    public struct Point2d
    {
        public Point2d(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus { None = 5000, OK = 5100, Error = -5001, Cancel = -5002 }

    public class PromptPointOptions
    {
        public PromptPointOptions(string message) { Message = message; }
        public string Message { get; set; }
    }

    public class PromptPointResult
    {
        internal PromptPointResult(PromptStatus status, Point3d value) { Status = status; Value = value; }
        public PromptStatus Status { get; }
        public Point3d Value { get; }
    }

    /// <summary>The command line: prompts go to standard output, answers come from standard input.</summary>
    public class Editor
    {
        internal Editor(Document document) { Document = document; }
        public Document Document { get; }

        public void WriteMessage(string message, params object[] parameter)
        {
            Console.Write(parameter.Length == 0 ? message : string.Format(message, parameter));
        }

        public PromptPointResult GetPoint(string message) => GetPoint(new PromptPointOptions(message));

        /// <summary>Reads "x,y[,z]"; an empty line or the end of input cancels, anything else asks again.</summary>
        public PromptPointResult GetPoint(PromptPointOptions options)
        {
            while (true)
            {
                Console.Write(options.Message);
                string line = Console.In.ReadLine();
                if (Console.IsInputRedirected) Console.WriteLine(line);
                if (string.IsNullOrWhiteSpace(line)) return new PromptPointResult(PromptStatus.Cancel, default(Point3d));
                string[] parts = line.Split(',');
                double[] v = new double[3];
                bool ok = parts.Length == 2 || parts.Length == 3;
                for (int i = 0; ok && i < parts.Length; i++)
                    ok = double.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v[i]);
                if (ok) return new PromptPointResult(PromptStatus.OK, new Point3d(v[0], v[1], v[2]));
                Console.WriteLine("Invalid point.");
            }
        }
    }
}

namespace Autodesk.AutoCAD.GraphicsInterface
{
    public struct FontDescriptor { }

    /// <summary>Measures text: each character is 0.6 of the text size wide.</summary>
    public class TextStyle
    {
        public double TextSize { get; set; } = 1.0;
        public string StyleName { get; private set; }

        public void FromTextStyleTableRecord(string textStyleName) { StyleName = textStyleName; }

        public Extents2d ExtentsBox(string text, bool bBigFont, bool bRaw, object context)
        {
            int n = text?.Length ?? 0;
            return new Extents2d(new Point2d(0, 0), new Point2d(0.6 * TextSize * n, n == 0 ? 0 : TextSize));
        }
    }
}

namespace Autodesk.AutoCAD.Runtime
{
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) { GlobalName = globalName; }
        public string GlobalName { get; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class CommandClassAttribute : Attribute
    {
        public CommandClassAttribute(Type type) { Type = type; }
        public Type Type { get; }
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ExtensionApplicationAttribute : Attribute
    {
        public ExtensionApplicationAttribute(Type type) { Type = type; }
        public Type Type { get; }
    }
}

// The plug-in imports these two namespaces but calls nothing in them; each needs a type to exist.
namespace Autodesk.AutoCAD.Colors
{
    internal static class NamespaceAnchor { }
}

namespace Autodesk.AutoCAD.Windows
{
    internal static class NamespaceAnchor { }
}
