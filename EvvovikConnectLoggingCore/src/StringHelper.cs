using System;

namespace Evvovik.Connect.Logging.Core
{
    class StringHelper
    {
        /// <summary>
        /// Safely format a string. Not supported culture neutral format.
        /// </summary>
        /// <param name="provider">The format provider to use.</param>
        /// <param name="formatString">The format string.</param>
        /// <param name="args">The arguments.</param>
        /// <returns>If format is broken, returns formatString</returns>
        internal static string StringFormatSafe(IFormatProvider provider, string formatString, params object[] args)
        {
            var  argStr = "";
            try
            {
                // Null args throws from string.Join, which takes the fallback with the format
                // string alone.
                argStr = string.Join(" ", args);
                if (provider == null)
                    return String.Format(formatString, args);
                else
                    return String.Format(provider, formatString, args);
            }
            catch (Exception )
            {
                // Any format error, e.g. "{1}" with one arg, returns "(invalid format string): " +
                // format + " " + the joined args.
                return "(invalid format string): " + formatString + " " + argStr;
            }
        }
    }
}
