using NLog;
using NLog.Config;
using NLog.Targets;
using System.Collections.Generic;
using Xunit;

// NLog's configuration is global, so no two tests may run against it at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Evvovik.Connect.Logging.Tests
{
  /// <summary>
  /// Points NLog at one memory target, one "logger|level|message|exception|ndc" line per entry;
  /// the "Call." loggers and the loggers of this project's classes get their own levels.
  /// </summary>
  internal static class LogCapture
  {
    public static IList<string> Start(LogLevel minLevel = null, LogLevel callMinLevel = null)
    {
      var target = new MemoryTarget { Layout = "${logger}|${level}|${message}|${exception}|${ndc}" };
      var config = new LoggingConfiguration();
      config.LoggingRules.Add(new LoggingRule("Call.*", callMinLevel ?? LogLevel.Debug, target));
      config.LoggingRules.Add(new LoggingRule("Evvovik.*", minLevel ?? LogLevel.Debug, target));
      LogManager.Configuration = config;
      return target.Logs;
    }
  }
}
