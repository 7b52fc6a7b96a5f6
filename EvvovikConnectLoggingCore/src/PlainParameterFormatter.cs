/*
 * Formats a value without serialization: null becomes <null>, strings are quoted, and anything
 * else uses its ToString via composite formatting, so 42 gives [n=42] and "abc" gives [n="abc"].
 */
using Evvovik.Connect.Logging.Interfaces;
using System.Text;


namespace Evvovik.Connect.Logging.Core
{
  internal class PlainParameterFormatter : AbstractParameterFormatter
  {
    protected override StringBuilder FormatParameterValue(IParameter parameter)
    {
      var str = new StringBuilder();

      if (parameter.Value != null)
      {
        if (parameter.Value is string)
        {
          str.AppendFormat("\"{0}\"", parameter.Value);
        }
        else
        {
          str.AppendFormat("{0}", parameter.Value);
        }
      }
      else
      {
        str.Append("<null>");
      }

      return str;
    }
  }
}
