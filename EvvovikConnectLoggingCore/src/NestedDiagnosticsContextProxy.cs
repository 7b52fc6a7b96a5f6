/*
 * Forwards every INestedDiagnosticsContext member to NLog's static NestedDiagnosticsContext, so
 * all instances share one per-thread stack. The disposable returned by Push pops its text when
 * disposed.
 */
using Evvovik.Connect.Logging.Interfaces;
using System;


namespace Evvovik.Connect.Logging.Core
{
	internal class NestedDiagnosticsContextProxy : INestedDiagnosticsContext
	{
		public string TopMessage
		{
			get { return NLog.NestedDiagnosticsContext.TopMessage; }
		}

		public IDisposable Push(string text)
		{
			return NLog.NestedDiagnosticsContext.Push(text);
		}

		public string Pop()
		{
			return NLog.NestedDiagnosticsContext.Pop();
		}

		public void Clear()
		{
			NLog.NestedDiagnosticsContext.Clear();
		}

		public string[] GetAllMessages()
		{
			return NLog.NestedDiagnosticsContext.GetAllMessages();
		}
	}
}
