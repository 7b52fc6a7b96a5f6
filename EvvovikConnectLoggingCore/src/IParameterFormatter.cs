/*
 * Contract that ClassLogger uses to render each parameter of a traced call.
 */
using Evvovik.Connect.Logging.Interfaces;
using System.Text;


namespace Evvovik.Connect.Logging.Core
{
  public interface IParameterFormatter
  {
    StringBuilder FormatParameter(IParameter parameter);
  }
}
