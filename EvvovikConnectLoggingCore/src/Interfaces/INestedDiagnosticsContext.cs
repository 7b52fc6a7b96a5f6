using System;


namespace Evvovik.Connect.Logging.Interfaces
{
  /// <summary>
  /// The per-thread stack of context texts shown by NLog's ${ndc}.
  /// </summary>
  public interface INestedDiagnosticsContext
  {
    string TopMessage { get; }
    IDisposable Push(string text);
    string Pop();
    void Clear();
    string[] GetAllMessages();
  }
}
