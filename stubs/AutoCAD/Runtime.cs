// Stand-in for AutoCAD: the part of Autodesk.AutoCAD.Runtime that the plug-in uses.
using System;
using System.Globalization;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>What a loaded assembly implements so that the host calls it at load and at unload.</summary>
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    [Flags]
    public enum CommandFlags
    {
        Modal = 0,
        Session = 0x200000,
    }

    /// <summary>Marks a public method as a command; the host registers it under its global name.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string groupName, string globalName, CommandFlags flags)
        {
            GlobalName = globalName;
            Flags = flags;
        }
        public string GlobalName { get; private set; }
        public CommandFlags Flags { get; private set; }
    }

    /// <summary>The linear unit formats, numbered as the LUNITS system variable numbers them.</summary>
    public enum DistanceUnitFormat
    {
        Current = -1,
        Scientific = 1,
        Decimal = 2,
        Engineering = 3,
        Architectural = 4,
        Fractional = 5,
    }

    public static class Converter
    {
        /// <summary>
        /// Writes a distance in drawing units (inches for the feet-and-inches formats) the way the
        /// command line shows it: precision is the number of decimals, or for the fractional
        /// formats the power of two of the smallest fraction (2 gives quarters).
        /// </summary>
        public static string DistanceToString(double value, DistanceUnitFormat format, int precision)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            switch (format)
            {
                case DistanceUnitFormat.Scientific:
                    return value.ToString((precision > 0 ? "0." + new string('0', precision) : "0") + "E+00", inv);
                case DistanceUnitFormat.Engineering:
                case DistanceUnitFormat.Architectural:
                    {
                        string sign = value < 0 ? "-" : "";
                        double abs = Math.Abs(value);
                        if (format == DistanceUnitFormat.Engineering)
                        {
                            double inches = Math.Round(abs, precision, MidpointRounding.AwayFromZero);
                            long feet = (long)Math.Floor(inches / 12);
                            return sign + feet + "'-" + (inches - feet * 12).ToString("F" + precision, inv) + "\"";
                        }
                        long steps = (long)Math.Round(abs * (1L << precision), MidpointRounding.AwayFromZero);
                        long perFoot = 12L << precision;
                        return sign + (steps / perFoot) + "'-" + Fraction(steps % perFoot, precision) + "\"";
                    }
                case DistanceUnitFormat.Fractional:
                    return (value < 0 ? "-" : "") + Fraction((long)Math.Round(Math.Abs(value) * (1L << precision), MidpointRounding.AwayFromZero), precision);
                default:
                    return value.ToString("F" + precision, inv);
            }
        }

        // steps counts 1/2^precision parts: the whole part, then the reduced fraction if any ("4 1/2").
        static string Fraction(long steps, int precision)
        {
            long denominator = 1L << precision;
            long whole = steps / denominator, numerator = steps % denominator;
            if (numerator == 0)
                return whole.ToString(CultureInfo.InvariantCulture);
            while (numerator % 2 == 0)
            {
                numerator /= 2;
                denominator /= 2;
            }
            return whole + " " + numerator + "/" + denominator;
        }
    }
}
