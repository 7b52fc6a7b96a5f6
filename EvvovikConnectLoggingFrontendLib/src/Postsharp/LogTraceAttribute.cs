using PostSharp.Aspects;
using Evvovik.Connect.Logging.Interfaces;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Evvovik.Connect.Logging.Frontend.Library.Postsharp
{
    /// <summary>
    /// an aspect to log trace messages on beginn, end or unhandled exceptions
    /// </summary>
    [Serializable]
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Method)]
	public sealed class LogTraceAttribute : OnMethodBoundaryAspect
	{
        /// <summary>
        /// gets the logger for the decorated class
        /// </summary>
        /// <param name="args">argument object of the decorated methode</param>
        /// <returns>the logger</returns>
        private IClassLogger GetLogger(MethodExecutionArgs args)
        {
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
            return (args.Method.GetCustomAttributes(typeof(LogTraceIgnoreAttribute), true).Length != 0);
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
        /// this method is called when the attributed method is entered
        /// log the message for a non ignored method as log entry message
        /// </summary>
        /// <param name="args">argument object with method data</param>
        public override void OnEntry(MethodExecutionArgs args)
        {
            // Every failure inside the aspect is caught so that logging can never change the
            // behaviour of the decorated method.
            try
            {
                // method for entry log message
                if (!Ignore(args))
                {
                    // we need information about the class
                    IClassLogger logger = GetLogger(args);
                    
                    // Constructors are reported separately, so the logger can mark constructor
                    // entry differently from a normal call.
                    bool isConstructor = args.Method.IsConstructor;
                    
                    List<IParameter> lParameters = new List<IParameter>();
                    // log the parameter of the call
                    foreach (var parm in args.Method.GetParameters())
                    {
                        // Arguments are read by parameter position, so the logged names and values
                        // stay paired in declaration order; out parameters show their value on
                        // entry.
                        lParameters.Add(logger.Parameter(parm.Name, args.Arguments[parm.Position]));
                    }

                    // we need information about the actual method
                    string method = GetMethod(args);
                    
                    string context = string.Empty;

                    // A failing context lookup must not stop the entry message, so it is only
                    // logged at debug level.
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
                        // The context is popped when the using block ends, so it covers only this
                        // one entry message.
                        using (logger.NDC.Push(context))
                        {
                            logger.EnterCall(isConstructor, method, lParameters.ToArray());
                        }
                    }
                    else
                    {
                        logger.EnterCall(isConstructor, method, lParameters.ToArray());
                    }
                }
            }
            // at least no extra unhandled exception if logging will be failed
            catch (Exception inner)
            {
                // A second try is needed because the fallback error log uses the same logger
                // lookup that may have failed first.
                try
                {
                    IClassLogger logger = this.GetLogger(args);
                    string method = this.GetMethod(args);
                    logger.Log.ErrorFormat("Exception in LogTraceAttribute::OnEntry of method {0}", inner, method);
                }
                catch (Exception)
                {
                    // at least no extra unhandled exception if logging will be failed
                }
            }
        }
        /// <summary>
        /// this function is called when the attributed method is exited
        /// log the message for a non ignored method as log leave message
        /// </summary>
        /// <param name="args">argument object with method data</param>
        public override void OnSuccess(MethodExecutionArgs args)
        {
            try
            {
                if (!Ignore(args))
                {
                    // we need information about the class
                    IClassLogger logger = GetLogger(args);

                    bool isConstructor = args.Method.IsConstructor;

                    // Constructors are treated as void; a MethodBase that is a MethodInfo gets its
                    // real return type checked below.
                    bool returnValueIsVoid = isConstructor;
                    if (args.Method is MethodInfo method)
                    {
                        returnValueIsVoid = (method.ReturnType == typeof(void));
                    }

                    // we need the method name
                    string currentmethod = GetMethod(args);
                    // void methods have no return values
                    if (!returnValueIsVoid)
                    {
                        List<IParameter> lParameters = new List<IParameter>();
                        // retrieve the return value and deliver it in a parameter array
                        lParameters.Add(logger.Parameter(args.Method.Name, args.ReturnValue));
                        
                        
                        string context = string.Empty;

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
                            using (logger.NDC.Push(context))
                            {
                                logger.LeaveCall(isConstructor, currentmethod, lParameters.ToArray());
                            }
                        }
                        else
                        {
                            logger.LeaveCall(isConstructor, currentmethod, lParameters.ToArray());
                        }
                    }
                    // log a message without return value
                    else
                    {
                        string context = string.Empty;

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
                            using (logger.NDC.Push(context))
                            {
                                logger.LeaveCall(isConstructor, currentmethod);
                                // Returning inside the using block still pops the context and
                                // keeps the no-context call below from logging a second time.
                                return;
                            }
                        }
                        logger.LeaveCall(isConstructor, currentmethod);
                    }
                    
                }
            }
            // at least no extra unhandled exception if logging will be failed
            catch (Exception inner)
            {
                try
                {
                    IClassLogger logger = this.GetLogger(args);
                    string method = this.GetMethod(args);
                    logger.Log.ErrorFormat("Exception in LogTraceAttribute::OnSuccess of method {0}", inner, method);
                }
                catch (Exception)
                {
                    // at least no extra unhandled exception if logging will be failed
                }
            }
        }

        /// <summary>
        /// this function is called when the attributed method raises an unhandled exception
        /// log the message for a non ignored method with the unhandled exception as error
        /// </summary>
        /// <param name="args">argument object with method data</param>
        public override void OnException(MethodExecutionArgs args)
        {
            // Errors during logging are swallowed so the original exception keeps propagating
            // unchanged.
            try
            {
                if (!Ignore(args))
                {
                    // we need information about the class
                    IClassLogger logger = GetLogger(args);
                    // we need information about the actual method
                    string method = GetMethod(args);

                    string context = string.Empty;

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
                        using (logger.NDC.Push(context))
                        {
                            logger.Log.ErrorFormat("Unhandled exception in method {0}", args.Exception, method);
                            // Without this return the error would be logged twice, once with and
                            // once without context.
                            return;
                        }
                    }
                    logger.Log.ErrorFormat("Unhandled exception in method {0}", args.Exception, method);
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
