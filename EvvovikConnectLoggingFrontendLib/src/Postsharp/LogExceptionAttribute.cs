using PostSharp.Aspects;
using Evvovik.Connect.Logging.Interfaces;
using System;

namespace Evvovik.Connect.Logging.Frontend.Library.Postsharp
{
    /// <summary>
    /// an aspect to log unhandled exceptions
    /// </summary>
	[Serializable]
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Method)]
	public sealed class LogExceptionAttribute : OnExceptionAspect
	{
        /// <summary>
        /// gets the logger for the decorated class
        /// </summary>
        /// <param name="args">argument object of the decorated methode</param>
        /// <returns>the logger</returns>
        private IClassLogger GetLogger(MethodExecutionArgs args)
        {
            // The logger is keyed by the runtime type of the instance, so a subclass logs under
            // its own name; a static method has no instance and logs under its declaring type.
            return LoggerFactory.GetClassLogger(args.Instance?.GetType() ?? args.Method.DeclaringType);
        }
    
        /// <summary>
        /// gets the name of the decorated method
        /// </summary>
        /// <param name="args">argument object of the decorated methode</param>
        /// <returns>name of the decorated method</returns>
        private string GetMethod(MethodExecutionArgs args)
        {
            return args.Method.Name;
        }
    
        /// <summary>
        /// gets a value wether the messages for the attribute in this method should be ignored or not
        /// </summary>
        /// <param name="args">argument object of the decorated methode</param>
        /// <returns>true, if the messages should be ignored, otherwhise false</returns>
        private bool Ignore(MethodExecutionArgs args)
        {
            // The inherit flag is true, so the ignore marker is also looked up on overridden base
            // methods.
            return (args.Method.GetCustomAttributes(typeof(LogExceptionIgnoreAttribute), true).Length != 0);
        }
    
        /// <summary>
        /// gets the context string
        /// </summary>
        /// <returns>the context string</returns>
        private string GetContext()
        {
            return HttpHelper.GetHttpRequestId();
        }


        /// <summary>
        /// this function is called when the attributed method raises an unhandled exception
        /// log the message for a non ignored method with the unhandled exception as error
        /// </summary>
        /// <param name="args">argument object with method data</param>
        public override void OnException(MethodExecutionArgs args)
        {
            try
            {
                // Methods marked with LogExceptionIgnoreAttribute produce no error entry at all.
                if (!Ignore(args))
                {
                    // we need information about the class
                    IClassLogger logger = GetLogger(args);
                    // we need information about the actual method
                    string method = GetMethod(args);

                    // Null or empty context both mean "no request", so the message is logged
                    // without a pushed context.
                    string context = string.Empty;

                    // A failing context lookup must not stop the error entry, so it is only logged
                    // at debug level and the entry is written without context.
                    try
                    {
                        // we need the current request id of the http request
                        context = GetContext();
                    }
                    catch (Exception inner)
                    {
                        logger.Log.DebugFormat("", inner);
                    }
                    // only log with push context
                    if (!string.IsNullOrEmpty(context))
                    {
                        // The pushed context is disposed by the using block, so it is popped again
                        // even if logging throws.
                        using (logger.NDC.Push(context))
                        {
                            // The exception is passed before the method name, so it is logged with
                            // the entry rather than used as format argument {0}.
                            logger.Log.ErrorFormat("Unhandled exception in method {0}", args.Exception, method);
                        }
                    }
                    else
                    {
                        logger.Log.ErrorFormat("Unhandled exception in method {0}", args.Exception, method);
                    }
                }
            }
            // at least no extra unhandled exception if logging will be failed
            catch (Exception)
            {
                // at least no extra unhandled exception if logging will be failed
            }
        }
    }
}
