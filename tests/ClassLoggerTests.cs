/*
 * Tests ClassLogger against captured NLog lines. It covers every ILogger form at every level, the
 * raw-text fallback for broken formats with an exception, and the lazy message generator. It also
 * covers EnterCall and LeaveCall tracing into the "Call." logger at Debug, a handed parameter
 * formatter, a throwing formatter turned into a warning, and NDC scoping. Each test starts its own
 * capture, so the expected lists hold only that test's lines.
 */
using Evvovik.Connect.Logging.Core;
using Evvovik.Connect.Logging.Interfaces;
using LogLevel = NLog.LogLevel;
using System;
using System.Collections.Generic;
using System.Globalization;
using Xunit;

namespace Evvovik.Connect.Logging.Tests
{
  public class ClassLoggerTests
  {
    private const string Name = "Evvovik.Connect.Logging.Tests.ClassLoggerTests";
    /// <summary>
    /// The message "boom" fills the ${exception} field of each expected line that passes this
    /// exception.
    /// </summary>
    private readonly Exception _boom = new InvalidOperationException("boom");

    [Fact]
    public void EveryFormLogsAtItsLevelUnderTheFullClassName()
    {
      IList<string> logs = LogCapture.Start();
      ILogger log = new ClassLogger(typeof(ClassLoggerTests)).Log;
      // de-DE uses a comma as decimal separator, so 1.5 is expected as "f1,5" in the provider
      // forms.
      var de = CultureInfo.GetCultureInfo("de-DE");

      log.Fatal("m"); log.Fatal("m", _boom); log.FatalFormat("f{0}", 1); log.FatalFormat("f{0}", _boom, 1);
      log.FatalFormat(de, "f{0}", 1.5); log.FatalFormat(de, "f{0}", _boom, 1.5); log.Fatal(() => "g");
      log.Error("m"); log.Error("m", _boom); log.ErrorFormat("f{0}", 1); log.ErrorFormat("f{0}", _boom, 1);
      log.ErrorFormat(de, "f{0}", 1.5); log.ErrorFormat(de, "f{0}", _boom, 1.5); log.Error(() => "g");
      log.Warn("m"); log.Warn("m", _boom); log.WarnFormat("f{0}", 1); log.WarnFormat("f{0}", _boom, 1);
      log.WarnFormat(de, "f{0}", 1.5); log.WarnFormat(de, "f{0}", _boom, 1.5); log.Warn(() => "g");
      log.Info("m"); log.Info("m", _boom); log.InfoFormat("f{0}", 1); log.InfoFormat("f{0}", _boom, 1);
      log.InfoFormat(de, "f{0}", 1.5); log.InfoFormat(de, "f{0}", _boom, 1.5); log.Info(() => "g");
      log.Debug("m"); log.Debug("m", _boom); log.DebugFormat("f{0}", 1); log.DebugFormat("f{0}", _boom, 1);
      log.DebugFormat(de, "f{0}", 1.5); log.DebugFormat(de, "f{0}", _boom, 1.5); log.Debug(() => "g");

      var expected = new List<string>();
      foreach (string level in new[] { "Fatal", "Error", "Warn", "Info", "Debug" })
      {
        // Seven forms per level, in call order: m, m with boom, f1, f1 with boom, the de-DE pair,
        // then the generator's g. Five levels give 35 lines. The trailing "|" leaves the ndc field
        // empty.
        foreach (string messageAndException in new[] { "m|", "m|boom", "f1|", "f1|boom", "f1,5|", "f1,5|boom", "g|" })
          expected.Add(Name + "|" + level + "|" + messageAndException + "|");
      }
      Assert.Equal(expected, logs);
    }

    [Fact]
    public void ABrokenFormatWithAnExceptionLogsTheRawTextInstead()
    {
      IList<string> logs = LogCapture.Start();
      ILogger log = new ClassLogger(typeof(ClassLoggerTests)).Log;

      // {2} is out of range for the two arguments 7 and "x". The expected text is the raw format
      // after "(invalid format string): ", with the arguments appended and separated by spaces.
      log.ErrorFormat("a {2}", _boom, 7, "x");
      log.InfoFormat(CultureInfo.InvariantCulture, "a {1}", _boom, 7);
      // A null literal binds as the params array itself, so the arguments are null. Formatting
      // fails, and the expected raw text ends in a bare space.
      log.WarnFormat("a {0}", _boom, null);

      Assert.Equal(new[]
                   {
                     Name + "|Error|(invalid format string): a {2} 7 x|boom|",
                     Name + "|Info|(invalid format string): a {1} 7|boom|",
                     Name + "|Warn|(invalid format string): a {0} |boom|"
                   }, logs);
    }

    [Fact]
    public void AMessageGeneratorIsNotCalledWhenItsLevelIsOff()
    {
      // Raising the Evvovik.* minimum to Info turns Debug off for the class logger.
      IList<string> logs = LogCapture.Start(LogLevel.Info);
      ILogger log = new ClassLogger(typeof(ClassLoggerTests)).Log;
      bool called = false;

      log.Debug(() => { called = true; return "x"; });

      Assert.False(called);
      Assert.Empty(logs);
    }

    [Fact]
    public void EnterAndLeaveTraceToTheCallLoggerAtDebug()
    {
      IList<string> logs = LogCapture.Start();
      IClassLogger logger = new ClassLogger(typeof(ClassLoggerTests));

      // Loose values alternate name and value. The string "x" is expected quoted and the number 1
      // bare.
      logger.EnterCall("M", "a", 1, "b", "x");
      logger.LeaveCall("M");
      // With isConstructor true and no value, the leave line is expected to say " new object"
      // rather than " void".
      logger.LeaveCall(true, "Cart");
      // A parameter named after the method is shown as the result, [Total=5].
      logger.LeaveCall("Total", logger.Parameter("Total", 5));

      Assert.Equal(new[]
                   {
                     "Call." + Name + "|Debug|enter>  M([a=1], [b=\"x\"])||",
                     "Call." + Name + "|Debug|leave>  M() =>  void||",
                     "Call." + Name + "|Debug|leave>  Cart() =>  new object||",
                     "Call." + Name + "|Debug|leave>  Total() => [Total=5]||"
                   }, logs);
    }

    [Fact]
    public void OddArgumentCountsKeepASlotForTheLastName()
    {
      IList<string> logs = LogCapture.Start();
      IClassLogger logger = new ClassLogger(typeof(ClassLoggerTests));

      logger.EnterCall("M", "only");
      logger.EnterCall("M", "a", 1, "b");

      Assert.Equal(new[]
                   {
                     "Call." + Name + "|Debug|enter>  M([only=\"<none>\"])||",
                     "Call." + Name + "|Debug|enter>  M([a=1], [b=\"<none>\"])||"
                   }, logs);
    }

    [Fact]
    public void NothingIsTracedWhenTheCallLoggersDebugIsOff()
    {
      // Call.* at Info drops all trace lines. A plain Debug line on the class logger still passes,
      // because Evvovik.* stays at Debug.
      IList<string> logs = LogCapture.Start(LogLevel.Debug, LogLevel.Info);
      IClassLogger logger = new ClassLogger(typeof(ClassLoggerTests));

      logger.EnterCall("M", "a", 1);
      logger.LeaveCall("M");
      logger.Log.Debug("plain");

      Assert.Equal(new[] { Name + "|Debug|plain||" }, logs);
    }

    [Fact]
    public void AHandedFormatterRendersTheValues()
    {
      IList<string> logs = LogCapture.Start();
      // This constructor takes the logger name as a string plus a formatter. Expected output: the
      // string quoted, null as unquoted <null>, and 3 bare.
      IClassLogger logger = new ClassLogger(Name, new PlainParameterFormatter());

      logger.EnterCall("M", "s", "t", "n", null, "i", 3);

      Assert.Equal(new[] { "Call." + Name + "|Debug|enter>  M([s=\"t\"], [n=<null>], [i=3])||" }, logs);
    }

    [Fact]
    public void AThrowingFormatterIsLoggedAsAWarningAndNotThrown()
    {
      IList<string> logs = LogCapture.Start();
      IClassLogger logger = new ClassLogger(Name, new ThrowingFormatter());

      logger.EnterCall("M", "a", 1);

      // EnterCall must not throw. The formatter's failure is expected as one Warn on the Call
      // logger, naming the exception type and carrying "boom".
      Assert.Equal(new[] { "Call." + Name + "|Warn|EnterLeaveCall generates System.Exception that is ignored|boom|" }, logs);
    }

    [Fact]
    public void APushedContextShowsInNdcUntilTheUsingBlockEnds()
    {
      IList<string> logs = LogCapture.Start();
      IClassLogger logger = new ClassLogger(typeof(ClassLoggerTests));

      using (logger.NDC.Push("request-7"))
      {
        logger.Log.Info("in");
      }
      logger.Log.Info("out");

      // The ndc field holds request-7 only inside the using block and is empty afterwards.
      Assert.Equal(new[] { Name + "|Info|in||request-7", Name + "|Info|out||" }, logs);
    }

    /// <summary>
    /// Always throws, to drive the warning path of EnterCall.
    /// </summary>
    private class ThrowingFormatter : IParameterFormatter
    {
      public System.Text.StringBuilder FormatParameter(IParameter parameter)
      {
        throw new InvalidOperationException("boom");
      }
    }
  }
}
