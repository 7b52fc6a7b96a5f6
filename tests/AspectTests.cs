/*
 * Tests the trace and exception aspects and LoggerFactory. Each test fills MethodExecutionArgs by
 * hand, calls the hooks in weaver order, and compares the lines LogCapture collected. Every test
 * first restarts capture with a fresh NLog configuration, so each list holds only its own lines.
 * Trace lines are expected at Debug under "Call." plus the class's full name. Unhandled exceptions
 * are expected at Error under the plain name.
 */
using Evvovik.Connect.Logging.Frontend.Library;
using Evvovik.Connect.Logging.Frontend.Library.Postsharp;
using PostSharp.Aspects;
using System;
using System.Collections.Generic;
using Xunit;

namespace Evvovik.Connect.Logging.Tests
{
  /// <summary>
  /// Drives the aspects as a weaver would: OnEntry, then OnSuccess with the return value or
  /// OnException with the exception.
  /// </summary>
  public class AspectTests
  {
    /// <summary>
    /// A nested type's full name joins outer and inner type with '+', and the expected logger names
    /// use that form.
    /// </summary>
    private const string Name = "Evvovik.Connect.Logging.Tests.AspectTests+Calculator";

    public class Calculator
    {
      public int Add(int a, int b) { return a + b; }
      public void Reset() { }
      [LogTraceIgnore] public int Square(int a) { return a * a; }
      public int Divide(int a, int b) { return a / b; }
      /// <summary>
      /// Modulo exists to show that LogExceptionIgnore silences the exception aspect.
      /// </summary>
      [LogExceptionIgnore] public int Modulo(int a, int b) { return a % b; }
      /// <summary>
      /// Twice is static, so its args carry a null Instance; the last test checks that logging
      /// still falls under Calculator.
      /// </summary>
      public static int Twice(int a) { return 2 * a; }
    }

    /// <summary>
    /// The method is looked up on Calculator rather than on instance.GetType(), so a null instance
    /// works for the static Twice.
    /// </summary>
    private static MethodExecutionArgs Args(object instance, string methodName, params object[] arguments)
    {
      return new MethodExecutionArgs
               {
                 Instance = instance,
                 Method = typeof(Calculator).GetMethod(methodName),
                 Arguments = arguments
               };
    }

    [Fact]
    public void LogTraceWritesEntryAndResultToTheCallLoggerOfTheInstancesType()
    {
      IList<string> logs = LogCapture.Start();
      var aspect = new LogTraceAttribute();

      MethodExecutionArgs add = Args(new Calculator(), "Add", 2, 3);
      aspect.OnEntry(add);
      // No method runs here, so the result is set by hand. The leave line is expected to show it
      // as [Add=5] without the arguments.
      add.ReturnValue = 5;
      aspect.OnSuccess(add);
      MethodExecutionArgs reset = Args(new Calculator(), "Reset");
      aspect.OnEntry(reset);
      aspect.OnSuccess(reset);

      // Entry lines list arguments as [name=value] by parameter position. The leave line of Reset
      // shows " void" instead of a value.
      Assert.Equal(new[]
                   {
                     "Call." + Name + "|Debug|enter>  Add([a=2], [b=3])||",
                     "Call." + Name + "|Debug|leave>  Add() => [Add=5]||",
                     "Call." + Name + "|Debug|enter>  Reset()||",
                     "Call." + Name + "|Debug|leave>  Reset() =>  void||"
                   }, logs);
    }

    [Fact]
    public void BothAspectsLogAnUnhandledExceptionAsAnError()
    {
      IList<string> logs = LogCapture.Start();
      MethodExecutionArgs divide = Args(new Calculator(), "Divide", 1, 0);
      divide.Exception = new DivideByZeroException();

      // Both hooks get the same args, so the test expects two identical Error lines.
      new LogTraceAttribute().OnException(divide);
      new LogExceptionAttribute().OnException(divide);

      string unhandled = Name + "|Error|Unhandled exception in method Divide|Attempted to divide by zero.|";
      Assert.Equal(new[] { unhandled, unhandled }, logs);
    }

    [Fact]
    public void EachAspectHonoursItsOwnIgnoreAttribute()
    {
      IList<string> logs = LogCapture.Start();
      var trace = new LogTraceAttribute();
      var exception = new LogExceptionAttribute();
      MethodExecutionArgs square = Args(new Calculator(), "Square", 4);
      square.ReturnValue = 16;
      // Square also gets an exception. The trace aspect must log nothing for it because of
      // LogTraceIgnore, but exception.OnException(square) still produces the one expected Error
      // line.
      square.Exception = new OverflowException();
      MethodExecutionArgs modulo = Args(new Calculator(), "Modulo", 1, 0);
      modulo.Exception = new DivideByZeroException();

      // None of these three trace calls on Square may write a line; the single expected entry
      // comes from the exception aspect.
      trace.OnEntry(square);
      trace.OnSuccess(square);
      trace.OnException(square);
      exception.OnException(modulo);
      exception.OnException(square);

      Assert.Equal(new[] { Name + "|Error|Unhandled exception in method Square|Arithmetic operation resulted in an overflow.|" }, logs);
    }

    [Fact]
    public void BothAspectsLogAStaticMethodUnderItsDeclaringType()
    {
      IList<string> logs = LogCapture.Start();
      MethodExecutionArgs twice = Args(null, "Twice", 4);
      twice.ReturnValue = 8;
      twice.Exception = new InvalidOperationException();
      var trace = new LogTraceAttribute();

      trace.OnEntry(twice);
      trace.OnSuccess(twice);
      trace.OnException(twice);
      new LogExceptionAttribute().OnException(twice);

      // The framework supplies the message text, so it is read from the exception rather than
      // written out.
      string unhandled = Name + "|Error|Unhandled exception in method Twice|" + twice.Exception.Message + "|";
      Assert.Equal(new[]
                   {
                     "Call." + Name + "|Debug|enter>  Twice([a=4])||",
                     "Call." + Name + "|Debug|leave>  Twice() => [Twice=8]||",
                     unhandled,
                     unhandled
                   }, logs);
    }

    [Fact]
    public void TheFactoryLogsUnderTheFullClassName()
    {
      IList<string> logs = LogCapture.Start();

      LoggerFactory.GetClassLogger(typeof(Calculator)).Log.Info("by type");
      // A logger requested by string is expected under exactly that name.
      LoggerFactory.GetClassLogger("Evvovik.Shop.Cart").Log.Info("by name");

      Assert.Equal(new[] { Name + "|Info|by type||", "Evvovik.Shop.Cart|Info|by name||" }, logs);
    }
  }
}
