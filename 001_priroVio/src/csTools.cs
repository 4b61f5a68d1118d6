/*
 * Small helpers shared by both builds: lenient number conversions for stored text and boxed
 * system variables, the rounding that level labels use, and the two calls that the palette's
 * buttons make to hand work over to the drawing editor's command line.
 */
using System;
using System.Globalization;

using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace priroVio
{
    public class csTools
    {
        /// <summary>
        /// A boxed number or text in the current culture; anything that is not a number, such as
        /// missing or empty stored text, gives 0.
        /// </summary>
        public static int ToInt(object value)
        {
            try
            {
                return Convert.ToInt32(value, CultureInfo.CurrentCulture);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Same as ToInt for a double: text is read in the current culture, as string.Format wrote it.
        /// </summary>
        public static double ToDouble(object value)
        {
            try
            {
                return Convert.ToDouble(value, CultureInfo.CurrentCulture);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Rounds to the given decimals, halves away from zero. With half set the last decimal
        /// shown is 0 or 5: 1.237 with 2 decimals gives 1.25, and 1.22 gives 1.20.
        /// </summary>
        public static double Round(double value, int decimals, bool half)
        {
            // Math.Round takes 0 to 15 decimals, and a double holds no more than that.
            decimals = Math.Max(0, Math.Min(decimals, 15));
            if (!half)
                return Math.Round(value, decimals, MidpointRounding.AwayFromZero);

            double steps = Math.Pow(10, decimals) / 5;
            return Math.Round(value * steps, MidpointRounding.AwayFromZero) / steps;
        }

        /// <summary>
        /// Gives the active drawing's editor the input focus, so that a command sent from the
        /// palette goes to the drawing rather than to the palette.
        /// </summary>
        public static void ActivateEditor()
        {
            Application.DocumentManager.MdiActiveDocument.Window.Focus();
        }

        /// <summary>
        /// Runs the text on the active drawing's command line, as if typed; a trailing space ends
        /// the command name, e.g. "_comslevelrebuild ".
        /// </summary>
        public static void GenericSendCommand(string szCommand)
        {
            Application.DocumentManager.MdiActiveDocument.SendStringToExecute(szCommand, true, false, false);
        }
    }
}
