/*
 * Name/value pair handed to formatters. Its ToString renders itself as [name=value] through its
 * own JSON formatter and, if that throws, returns the exception's message instead.
 */
using System;
using Evvovik.Connect.Logging.Interfaces;

namespace Evvovik.Connect.Logging.Core
{
  internal class Parameter : IParameter
  {
    internal Parameter()
    {
      _parameterFormatter = new JsonParameterFormatter();
    }

    private readonly IParameterFormatter _parameterFormatter;
    public string Name { get; set; }
    public object Value { get; set; }

    public override string ToString()
    {
      try
      {
        return _parameterFormatter.FormatParameter(this).ToString();
      }
      catch (Exception ex)
      {
        return string.Format("Parameter.ToString() generates System.Exception: {0}.", ex.Message);
      }
    }
  }
}
