/*
 * Adapts an NLog logger to the ILogger interface, with one method family per level (Fatal, Error,
 * Warn, Info, Debug), each in the same shapes. Plain and format-only calls go straight to NLog.
 * The overloads that carry an exception check the level first, then format the message through
 * StringHelper.StringFormatSafe, which returns fallback text instead of throwing on a broken
 * format string. Generator overloads pass the caller's delegate on as NLog's own delegate type.
 */
using Evvovik.Connect.Logging.Interfaces;
using System;


namespace Evvovik.Connect.Logging.Core
{
	internal class LoggerProxy : ILogger
	{
		/// <summary>
		/// Set once by the constructor; every member reads it.
		/// </summary>
		private NLog.Logger m_Logger;

		public LoggerProxy(NLog.Logger logger)
		{
			m_Logger = logger;
		}

		/// <summary>
		/// Level flags come straight from NLog, so they follow its current configuration.
		/// </summary>
		public bool IsFatalEnabled
		{
			get { return m_Logger.IsFatalEnabled; }
		}

		public bool IsErrorEnabled
		{
			get { return m_Logger.IsErrorEnabled; }
		}

		public bool IsWarnEnabled
		{
			get { return m_Logger.IsWarnEnabled; }
		}

		public bool IsInfoEnabled
		{
			get { return m_Logger.IsInfoEnabled; }
		}

		public bool IsDebugEnabled
		{
			get { return m_Logger.IsDebugEnabled; }
		}

		public void Fatal(object message)
		{
			m_Logger.Fatal(message);
		}

		/// <summary>
		/// "message as string" gives null for any non-string object, so only string messages reach
		/// NLog alongside the exception.
		/// </summary>
		public void Fatal(object message, Exception exception)
		{
			m_Logger.Fatal(message as string, exception);
		}

		/// <summary>
		/// The annotation lets JetBrains tools check format against args; the formatting itself is
		/// left to NLog.
		/// </summary>
		[JetBrains.Annotations.StringFormatMethod("format")]
		public void FatalFormat(string format, params object[] args)
		{
			m_Logger.Fatal(format, args);
		}

		/// <summary>
		/// Checks the level before formatting so a disabled level costs no string building; a null
		/// provider makes String.Format use the current culture.
		/// </summary>
		public void FatalFormat(string format, Exception exception, params object[] args)
		{
			if (IsFatalEnabled)
				m_Logger.Fatal(StringHelper.StringFormatSafe(null, format, args), exception);
		}

		[JetBrains.Annotations.StringFormatMethod("format")]
		public void FatalFormat(IFormatProvider provider, string format, params object[] args)
		{
			m_Logger.Fatal(provider, format, args);
		}

		public void FatalFormat(IFormatProvider provider, string format, Exception exception, params object[] args)
		{
			if (IsFatalEnabled)
				m_Logger.Fatal(StringHelper.StringFormatSafe(provider, format, args), exception);
		}

		/// <summary>
		/// Wraps the delegate's Invoke in NLog's own generator type, leaving NLog to call it when
		/// it builds the entry.
		/// </summary>
		public void Fatal(LogMessageGenerator msggen)
		{
			m_Logger.Fatal(new NLog.LogMessageGenerator(msggen.Invoke));
		}

		public void Error(object message)
		{
			m_Logger.Error(message);
		}

		/// <summary>
		/// The Error family follows the same shapes and level checks as Fatal.
		/// </summary>
		public void Error(object message, Exception exception)
		{
			m_Logger.Error(message as string, exception);
		}

		[JetBrains.Annotations.StringFormatMethod("format")]
		public void ErrorFormat(string format, params object[] args)
		{
			m_Logger.Error(format, args);
		}

		public void ErrorFormat(string format, Exception exception, params object[] args)
		{
			if (IsErrorEnabled)
				m_Logger.Error(StringHelper.StringFormatSafe(null, format, args), exception);
		}

		[JetBrains.Annotations.StringFormatMethod("format")]
		public void ErrorFormat(IFormatProvider provider, string format, params object[] args)
		{
			m_Logger.Error(provider, format, args);
		}

		public void ErrorFormat(IFormatProvider provider, string format, Exception exception, params object[] args)
		{
			if (IsErrorEnabled)
				m_Logger.Error(StringHelper.StringFormatSafe(provider, format, args), exception);
		}

		public void Error(LogMessageGenerator msggen)
		{
			m_Logger.Error(new NLog.LogMessageGenerator(msggen.Invoke));
		}

		public void Warn(object message)
		{
			m_Logger.Warn(message);
		}

		/// <summary>
		/// The Warn family mirrors Fatal; ClassLogger uses this message-with-exception form to
		/// report the tracing errors it swallows.
		/// </summary>
		public void Warn(object message, Exception exception)
		{
			m_Logger.Warn(message as string, exception);
		}

		[JetBrains.Annotations.StringFormatMethod("format")]
		public void WarnFormat(string format, params object[] args)
		{
			m_Logger.Warn(format, args);
		}

		public void WarnFormat(string format, Exception exception, params object[] args)
		{
			if (IsWarnEnabled)
				m_Logger.Warn(StringHelper.StringFormatSafe(null, format, args), exception);
		}

		[JetBrains.Annotations.StringFormatMethod("format")]
		public void WarnFormat(IFormatProvider provider, string format, params object[] args)
		{
			m_Logger.Warn(provider, format, args);
		}

		public void WarnFormat(IFormatProvider provider, string format, Exception exception, params object[] args)
		{
			if (IsWarnEnabled)
				m_Logger.Warn(StringHelper.StringFormatSafe(provider, format, args), exception);
		}

		public void Warn(LogMessageGenerator msggen)
		{
			m_Logger.Warn(new NLog.LogMessageGenerator(msggen.Invoke));
		}

		/// <summary>
		/// The Info family mirrors Fatal at Info level.
		/// </summary>
		public void Info(object message)
		{
			m_Logger.Info(message);
		}

		public void Info(object message, Exception exception)
		{
			m_Logger.Info(message as string, exception);
		}

		[JetBrains.Annotations.StringFormatMethod("format")]
		public void InfoFormat(string format, params object[] args)
		{
			m_Logger.Info(format, args);
		}

		public void InfoFormat(string format, Exception exception, params object[] args)
		{
			if (IsInfoEnabled)
				m_Logger.Info(StringHelper.StringFormatSafe(null, format, args), exception);
		}

		[JetBrains.Annotations.StringFormatMethod("format")]
		public void InfoFormat(IFormatProvider provider, string format, params object[] args)
		{
			m_Logger.Info(provider, format, args);
		}

		public void InfoFormat(IFormatProvider provider, string format, Exception exception, params object[] args)
		{
			if (IsInfoEnabled)
				m_Logger.Info(StringHelper.StringFormatSafe(provider, format, args), exception);
		}

		public void Info(LogMessageGenerator msggen)
		{
			m_Logger.Info(new NLog.LogMessageGenerator(msggen.Invoke));
		}

		/// <summary>
		/// The Debug family mirrors Fatal; ClassLogger writes its enter/leave lines through
		/// Debug(object), passing a StringBuilder rather than a string.
		/// </summary>
		public void Debug(object message)
		{
			m_Logger.Debug(message);
		}

		public void Debug(object message, Exception exception)
		{
			m_Logger.Debug(message as string, exception);
		}

		[JetBrains.Annotations.StringFormatMethod("format")]
		public void DebugFormat(string format, params object[] args)
		{
			m_Logger.Debug(format, args);
		}

		/// <summary>
		/// Like the other exception-carrying forms, returns without formatting when Debug is off.
		/// </summary>
		public void DebugFormat(string format, Exception exception, params object[] args)
		{
			if (IsDebugEnabled)
				m_Logger.Debug(StringHelper.StringFormatSafe(null, format, args), exception);
		}

		[JetBrains.Annotations.StringFormatMethod("format")]
		public void DebugFormat(IFormatProvider provider, string format, params object[] args)
		{
			m_Logger.Debug(provider, format, args);
		}

		public void DebugFormat(IFormatProvider provider, string format, Exception exception, params object[] args)
		{
			if (IsDebugEnabled)
				m_Logger.Debug(StringHelper.StringFormatSafe(provider, format, args), exception);
		}

		public void Debug(LogMessageGenerator msggen)
		{
			m_Logger.Debug(new NLog.LogMessageGenerator(msggen.Invoke));
		}
	}
}
