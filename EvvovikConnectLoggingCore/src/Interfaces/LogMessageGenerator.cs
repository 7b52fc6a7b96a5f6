namespace Evvovik.Connect.Logging.Interfaces
{
  /// <summary>
  /// Builds a log message only when its level is enabled.
  /// </summary>
  public delegate string LogMessageGenerator();
}
