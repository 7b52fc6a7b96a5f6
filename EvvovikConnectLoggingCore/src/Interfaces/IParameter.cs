namespace Evvovik.Connect.Logging.Interfaces
{
  /// <summary>
  /// A named value for call tracing.
  /// </summary>
  public interface IParameter
  {
    string Name { get; }
    object Value { get; }
  }
}
