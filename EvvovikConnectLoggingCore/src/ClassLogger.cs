/*
 * Per-class logging facade that traces method entry and exit. It holds a logger named after the
 * class for ordinary messages and a second one named "Call." plus the class name for enter/leave
 * lines. The EnterCall and LeaveCall overloads turn loose name/value objects into Parameter pairs
 * and default the constructor flag to false. They all end in EnterLeaveCall, which builds the line
 * with the injected parameter formatter and writes it at Debug level.
 */
using System;
using System.Text;
using Evvovik.Connect.Logging.Interfaces;

namespace Evvovik.Connect.Logging.Core
{
  public class ClassLogger : IClassLogger
  {
    private readonly ILogger _logger;
    public ILogger Log
    {
      get { return _logger; }
    }

    private readonly ILogger _logCall;
    private readonly INestedDiagnosticsContext _ndc;
    public INestedDiagnosticsContext NDC
    {
      get { return _ndc; }
    }
    private readonly IParameterFormatter _parameterFormatter;

    /// <summary>
    /// Both shorter constructors lead to the last one; when no formatter is given, values are
    /// rendered as JSON.
    /// </summary>
    public ClassLogger(Type clazz)
      : this(clazz.FullName)
    {
    }

    public ClassLogger(string fullClassName)
      : this(fullClassName, new JsonParameterFormatter())
    {
    }

    public ClassLogger(string fullClassName, IParameterFormatter paramFormatter)
    {
      _logger = new LoggerProxy(NLog.LogManager.GetLogger(fullClassName));
      // The separate logger name lets configuration enable call tracing without enabling the
      // class's other debug output.
      _logCall = new LoggerProxy(NLog.LogManager.GetLogger("Call." + fullClassName));
      _ndc = new NestedDiagnosticsContextProxy();
      _parameterFormatter = paramFormatter;
    }


    /// <summary>
    /// Reads args as alternating name, value; a null args gives an empty array, so the call is
    /// logged as having no parameters.
    /// </summary>
    private Parameter[] CreateParameterArray(object[] args)
    {
      var parameters = new Parameter[0];

      if (args != null)
      {
        // Rounds up so an odd count gets a slot: 3 args give 2 parameters, and the last name
        // (or a lone one) gets "<none>" as its value.
        parameters = new Parameter[(args.Length + 1)/2];
        // i steps over the value positions 1, 3, 5; i/2 maps them to slots 0, 1, 2, and each name
        // sits at i - 1.
        for (int i = 1; i <= args.Length; i += 2)
        {
          parameters[i/2] = new Parameter
          {
            Name = args[i - 1].ToString(),
            Value = (i < args.Length) ? args[i] : "<none>"
          };
        }
      }

      return parameters;
    }


    /// <summary>
    /// Builds a named parameter for the IParameter overloads, bypassing the name/value pairing of
    /// loose objects.
    /// </summary>
    public IParameter Parameter(string name, object value)
    {
      return new Parameter
               {
                 Name = name,
                 Value = value
               };
    }

    public void EnterCall(string methodeName)
    {
      EnterCall(methodeName, new IParameter[0]);
    }

    public void EnterCall(string methodeName, params object[] args)
    {
      EnterCall(methodeName, CreateParameterArray(args));
    }

    public void EnterCall(string methodeName, params IParameter[] args)
    {
      EnterCall(false, methodeName, args);
    }

    public void EnterCall(bool isConstructor, string methodeName)
    {
      EnterCall(isConstructor, methodeName, new IParameter[0]);
    }

    public void EnterCall(bool isConstructor, string methodeName, params object[] args)
    {
      EnterCall(isConstructor, methodeName, CreateParameterArray(args));
    }

    public void EnterCall(bool isConstructor, string methodeName, params IParameter[] args)
    {
      EnterLeaveCall(isConstructor, true, methodeName, args);
    }

    public void LeaveCall(string methodeName)
    {
      LeaveCall(methodeName, new IParameter[0]);
    }

    public void LeaveCall(string methodeName, params object[] args)
    {
      LeaveCall(methodeName, CreateParameterArray(args));
    }

    public void LeaveCall(string methodeName, params IParameter[] args)
    {
      LeaveCall(false, methodeName, args);
    }

    public void LeaveCall(bool isConstructor, string methodeName)
    {
      LeaveCall(isConstructor, methodeName, new IParameter[0]);
    }

    public void LeaveCall(bool isConstructor, string methodeName, params object[] args)
    {
      LeaveCall(isConstructor, methodeName, CreateParameterArray(args));
    }

    public void LeaveCall(bool isConstructor, string methodeName, params IParameter[] args)
    {
      EnterLeaveCall(isConstructor, false, methodeName, args);
    }

    /// <summary>
    /// Returns early when the Call logger's Debug level is off, so no formatting happens then. Any
    /// exception while building the line is logged as a warning and swallowed, so tracing cannot
    /// break the traced method.
    /// </summary>
    private void EnterLeaveCall(bool isConstructor, bool isEnter, string methodeName, params IParameter[] paramArgs)
    {
      if (!_logCall.IsDebugEnabled)
        return;

      try
      {
        string enterOrLeave = (isEnter) ? "enter" : "leave";
        bool isResult = (!isEnter);

        var  str = new StringBuilder();


        // Example: enter with parameters a=1 and b=2 gives "enter>  Foo([a=1], [b=2])"; leave with
        // none gives "leave>  Foo() =>  void", or "new object" when isConstructor is true.
        str.AppendFormat("{0}>  {1}(", enterOrLeave, methodeName);

        if (paramArgs.Length == 0)
        {
          str.Append(")");
          if (isResult)
          {
            str.Append(" =>  ");
            str.Append((isConstructor) ? "new object" : "void");
          }
        }
        else
        {
          // For leave, the parameters are the results: the parenthesis closes before them, as in
          // "leave>  Foo() => [result=3]", so only enter closes it after the list.
          if (isResult)
            str.Append(") => ");
          bool firstTime = true;

          foreach (var parameter in paramArgs)
          {
            if (!firstTime)
              str.Append(", ");

            str.Append(_parameterFormatter.FormatParameter(parameter));
            firstTime = false;
          }

          if (isEnter)
            str.Append(")");
        }
        _logCall.Debug(str);
      }
      catch (Exception ex)
      {
        _logCall.Warn("EnterLeaveCall generates System.Exception that is ignored", ex);
      }
    }
  }
}
