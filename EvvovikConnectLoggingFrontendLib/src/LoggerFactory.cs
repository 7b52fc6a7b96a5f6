using Evvovik.Connect.Logging.Core;
using Evvovik.Connect.Logging.Interfaces;
using System;

namespace Evvovik.Connect.Logging.Frontend.Library
{
    /// <summary>
    /// factory for the class loggers
    /// </summary>
    public class LoggerFactory
    {
        /// <summary>
        /// returns the <see cref="IClassLogger"/> for a given type
        /// </summary>
        /// <param name="atype">the type for the logger</param>
        /// <returns>the logger</returns>
        public static IClassLogger GetClassLogger(Type atype)
        {
            // Each call builds a new ClassLogger, so two calls for the same type give two separate
            // instances; callers that want one logger per class should keep the result.
            return new ClassLogger(atype);
        }

        /// <summary>
        /// return the <see cref="IClassLogger"/> for a logger with string argument
        /// </summary>
        /// <param name="fullClassName">the classname for the logger</param>
        /// <returns></returns>
        public static IClassLogger GetClassLogger(string fullClassName)
        {
            // Same as the type overload but keyed by a name string, so no Type needs to be loaded
            // to get a logger.
            return new ClassLogger(fullClassName);
        }
    }
}
