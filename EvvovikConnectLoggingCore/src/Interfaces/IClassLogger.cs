/*
 * Declares the logger handed out for one class. Log writes leveled messages, NDC exposes the
 * nested context stack, and Parameter builds the named values that EnterCall and LeaveCall trace.
 * Each EnterCall and LeaveCall form takes a method name alone, with loose values, or with
 * IParameter values. Each can also carry a flag marking a constructor.
 */
namespace Evvovik.Connect.Logging.Interfaces
{
  /// <summary>
  /// The logger of one class: normal messages through Log, call tracing through EnterCall and
  /// LeaveCall.
  /// </summary>
  public interface IClassLogger
  {
    ILogger Log { get; }
    INestedDiagnosticsContext NDC { get; }

    IParameter Parameter(string name, object value);

    void EnterCall(string methodeName);
    void EnterCall(string methodeName, params object[] args);
    void EnterCall(string methodeName, params IParameter[] args);
    void EnterCall(bool isConstructor, string methodeName);
    void EnterCall(bool isConstructor, string methodeName, params object[] args);
    void EnterCall(bool isConstructor, string methodeName, params IParameter[] args);

    void LeaveCall(string methodeName);
    void LeaveCall(string methodeName, params object[] args);
    void LeaveCall(string methodeName, params IParameter[] args);
    void LeaveCall(bool isConstructor, string methodeName);
    void LeaveCall(bool isConstructor, string methodeName, params object[] args);
    void LeaveCall(bool isConstructor, string methodeName, params IParameter[] args);
  }
}
