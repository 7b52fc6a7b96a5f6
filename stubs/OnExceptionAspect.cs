// Stand-in for PostSharp's aspect types: no weaving happens, so whoever runs a decorated method
// calls these members around it.
using System;

namespace PostSharp.Aspects
{
  /// <summary>
  /// An aspect called when a method throws.
  /// </summary>
  public abstract class OnExceptionAspect : Attribute
  {
    public virtual void OnException(MethodExecutionArgs args)
    {
    }
  }
}
