/*
 * Declares a leveled logger with the same seven write forms for each of Fatal, Error, Warn, Info
 * and Debug. The forms are a plain message, a message with an exception, a format with arguments,
 * that format with an exception, both format forms with an IFormatProvider, and a
 * LogMessageGenerator. The Is...Enabled flags let a caller skip building a costly message when its
 * level is off.
 */
using System;


namespace Evvovik.Connect.Logging.Interfaces
{
  /// <summary>
  /// Logging at five levels; the exception forms of XFormat never throw on a broken format string.
  /// </summary>
  public interface ILogger
  {
    bool IsFatalEnabled { get; }
    bool IsErrorEnabled { get; }
    bool IsWarnEnabled { get; }
    bool IsInfoEnabled { get; }
    bool IsDebugEnabled { get; }

    void Fatal(object message);
    void Fatal(object message, Exception exception);
    void FatalFormat(string format, params object[] args);
    /// <summary>
    /// The exception sits between format and arguments. Because Exception is more specific than
    /// object, a call such as ErrorFormat("f{0}", ex, 1) binds here instead of passing ex as a
    /// format argument.
    /// </summary>
    void FatalFormat(string format, Exception exception, params object[] args);
    /// <summary>
    /// The provider decides how numbers are rendered. The tests expect 1.5 under de-DE to come out
    /// as 1,5.
    /// </summary>
    void FatalFormat(IFormatProvider provider, string format, params object[] args);
    void FatalFormat(IFormatProvider provider, string format, Exception exception, params object[] args);
    /// <summary>
    /// The tests expect a generator not to be invoked at all while its level is disabled.
    /// </summary>
    void Fatal(LogMessageGenerator msggen);

    void Error(object message);
    void Error(object message, Exception exception);
    void ErrorFormat(string format, params object[] args);
    void ErrorFormat(string format, Exception exception, params object[] args);
    void ErrorFormat(IFormatProvider provider, string format, params object[] args);
    void ErrorFormat(IFormatProvider provider, string format, Exception exception, params object[] args);
    void Error(LogMessageGenerator msggen);

    void Warn(object message);
    void Warn(object message, Exception exception);
    void WarnFormat(string format, params object[] args);
    void WarnFormat(string format, Exception exception, params object[] args);
    void WarnFormat(IFormatProvider provider, string format, params object[] args);
    void WarnFormat(IFormatProvider provider, string format, Exception exception, params object[] args);
    void Warn(LogMessageGenerator msggen);

    void Info(object message);
    void Info(object message, Exception exception);
    void InfoFormat(string format, params object[] args);
    void InfoFormat(string format, Exception exception, params object[] args);
    void InfoFormat(IFormatProvider provider, string format, params object[] args);
    void InfoFormat(IFormatProvider provider, string format, Exception exception, params object[] args);
    void Info(LogMessageGenerator msggen);

    void Debug(object message);
    void Debug(object message, Exception exception);
    void DebugFormat(string format, params object[] args);
    void DebugFormat(string format, Exception exception, params object[] args);
    void DebugFormat(IFormatProvider provider, string format, params object[] args);
    void DebugFormat(IFormatProvider provider, string format, Exception exception, params object[] args);
    void Debug(LogMessageGenerator msggen);
  }
}
