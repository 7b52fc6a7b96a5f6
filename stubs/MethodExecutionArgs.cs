// Stand-in for PostSharp's aspect types: no weaving happens, so whoever runs a decorated method
// fills these values for the aspects.
using System;
using System.Reflection;

namespace PostSharp.Aspects
{
  /// <summary>
  /// One call of a decorated method: its instance (null for a static method), the method, the
  /// arguments by parameter position, and its return value or exception.
  /// </summary>
  public class MethodExecutionArgs
  {
    public object Instance { get; set; }
    public MethodBase Method { get; set; }
    public object[] Arguments { get; set; }
    public object ReturnValue { get; set; }
    public Exception Exception { get; set; }
  }
}
