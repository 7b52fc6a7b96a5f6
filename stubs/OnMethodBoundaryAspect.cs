// Stand-in for PostSharp's aspect types: no weaving happens, so whoever runs a decorated method
// calls these members around it.
using System;

namespace PostSharp.Aspects
{
  /// <summary>
  /// An aspect called on entry to a method, after it returns, and when it throws.
  /// </summary>
  public abstract class OnMethodBoundaryAspect : Attribute
  {
    public virtual void OnEntry(MethodExecutionArgs args)
    {
    }

    public virtual void OnSuccess(MethodExecutionArgs args)
    {
    }

    public virtual void OnException(MethodExecutionArgs args)
    {
    }
  }
}
