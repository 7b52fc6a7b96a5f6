/*
 * Base for parameter formatters: FormatParameter wraps each parameter as [name=value] and leaves
 * the value text to the subclass hook. Any exception from that hook becomes a quoted message, so a
 * bad value cannot stop a log line. The array overload joins the bracketed pieces with ", ".
 */
using Evvovik.Connect.Logging.Interfaces;
using System;
using System.Text;


namespace Evvovik.Connect.Logging.Core
{
  internal abstract class AbstractParameterFormatter : IParameterFormatter
  {
    /// <summary>
    /// Hook that returns only the value text; the brackets, the name and '=' are added by
    /// FormatParameter.
    /// </summary>
    protected abstract StringBuilder FormatParameterValue(IParameter param);

    public StringBuilder FormatParameter(IParameter[] parameters)
    {
      var str = new StringBuilder();

      bool firstTime = true;
      foreach (var parameter in parameters)
      {
        if (!firstTime)
          str.Append(", ");

        str.Append(FormatParameter(parameter));
        firstTime = false;
      }

      return str;
    }

    public StringBuilder FormatParameter(IParameter parameter)
    {
      var str = new StringBuilder();

      str.Append('[');
      // A null parameter gives "[]"; a blank or whitespace name gives "[=value]".
      if (parameter != null)
      {
        if (!string.IsNullOrWhiteSpace(parameter.Name))
          str.Append(parameter.Name);

        str.Append('=');
        str.Append(FormatSafelyParameterValue(parameter));
      }

      str.Append(']');

      return str;
    }

    private StringBuilder FormatSafelyParameterValue(IParameter param)
    {
      var str = new StringBuilder();

      try
      {
        // On success the hook's builder replaces the empty one; on failure the empty one receives
        // the exception text instead.
        str = FormatParameterValue(param);
      }
      catch(Exception ex)
      {
        str.AppendFormat("\"Evvovik.Connect.Logging.Core: exception={0}\"", ex);
      }

      return str;
    }
  }
}
