/*
 * Runs a console demo of the logging frontend. It configures NLog, writes through a class logger,
 * and calls Calculator methods by reflection through Call, which invokes the aspect hooks around
 * each call. Every call runs inside one pushed NDC scope, so its lines show request-7. Divide's
 * DivideByZeroException is handed to the aspects Call finds, then rethrown for Main to catch.
 */
using Evvovik.Connect.Logging.Frontend.Library;
using Evvovik.Connect.Logging.Frontend.Library.Postsharp;
using Evvovik.Connect.Logging.Interfaces;
using NLog;
using NLog.Config;
using NLog.Targets;
using PostSharp.Aspects;
using System;
using System.Reflection;

namespace Evvovik.Connect.Logging.Example
{
  /// <summary>
  /// Every method is traced but Square; Divide also has its unhandled exception logged.
  /// </summary>
  [LogTrace]
  public class Calculator
  {
    public int Add(int a, int b)
    {
      return a + b;
    }

    public void Reset()
    {
    }

    [LogTraceIgnore]
    public int Square(int a)
    {
      return a * a;
    }

    [LogException]
    public int Divide(int a, int b)
    {
      return a / b;
    }
  }

  public static class Program
  {
    public static void Main()
    {
      var console = new ConsoleTarget("console") { Layout = "${level} ${logger} [${ndc}] ${message} ${exception}" };
      var config = new LoggingConfiguration();
      // Rules are checked in order. Final keeps Call.* entries from also matching the catch-all
      // rule below, so a Call logger's Info-or-higher line is not written twice.
      config.LoggingRules.Add(new LoggingRule("Call.*", LogLevel.Debug, console) { Final = true });
      config.LoggingRules.Add(new LoggingRule("*", LogLevel.Info, console));
      LogManager.Configuration = config;

      // The tests expect a logger obtained by type to be named after the full class name.
      IClassLogger logger = LoggerFactory.GetClassLogger(typeof(Program));
      logger.Log.Info("example started");

      var calculator = new Calculator();
      // Disposing the scope pops request-7. Lines inside the block show it in [${ndc}]; later
      // lines do not.
      using (logger.NDC.Push("request-7"))
      {
        Call(calculator, "Add", 2, 3);
        Call(calculator, "Reset");
        // Square carries LogTraceIgnore. Call returns the boxed result 16 (4 * 4), and InfoFormat
        // renders it into the message.
        logger.Log.InfoFormat("Square(4) = {0}, not traced", Call(calculator, "Square", 4));
        try
        {
          Call(calculator, "Divide", 1, 0);
        }
        catch (DivideByZeroException)
        {
          logger.Log.Info("Divide threw");
        }
      }
    }

    /// <summary>
    /// Does the weaver's part for one call: the aspects on the method, or the class's trace aspect,
    /// get OnEntry, then OnSuccess with the return value or OnException with the exception.
    /// </summary>
    private static object Call(object instance, string methodName, params object[] arguments)
    {
      // methodName must match a single public method. Lookup is by name only, so overloads of one
      // name cannot be told apart.
      MethodInfo method = instance.GetType().GetMethod(methodName);
      var args = new MethodExecutionArgs { Instance = instance, Method = method, Arguments = arguments };
      // An aspect on the method is used first; only when there is none does the declaring class's
      // aspect apply.
      var boundary = method.GetCustomAttribute<OnMethodBoundaryAspect>() ?? method.DeclaringType.GetCustomAttribute<OnMethodBoundaryAspect>();
      var onException = method.GetCustomAttribute<OnExceptionAspect>();

      boundary?.OnEntry(args);
      try
      {
        // Invoke wraps anything the method throws in TargetInvocationException, which is why the
        // catch unwraps InnerException.
        args.ReturnValue = method.Invoke(instance, arguments);
      }
      catch (TargetInvocationException ex)
      {
        args.Exception = ex.InnerException;
        boundary?.OnException(args);
        onException?.OnException(args);
        // The unwrapped exception is rethrown, so the caller sees DivideByZeroException itself,
        // not the reflection wrapper.
        throw args.Exception;
      }
      // OnSuccess is reached only after a normal return, with ReturnValue already filled.
      boundary?.OnSuccess(args);
      return args.ReturnValue;
    }
  }
}
