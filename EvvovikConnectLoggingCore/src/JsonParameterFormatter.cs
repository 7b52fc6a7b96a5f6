/*
 * Renders a parameter value as JSON text with enums written by name, falling back to the object's
 * ToString when serialization yields only an empty object.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Evvovik.Connect.Logging.Interfaces;
using System.Text;


namespace Evvovik.Connect.Logging.Core
{

  internal class JsonParameterFormatter : AbstractParameterFormatter
  {
    protected override StringBuilder FormatParameterValue(IParameter parameter)
    {
      var str = new StringBuilder();

      JsonSerializerSettings serializerSettings = CreateSerializerSettings();
      string jsonStr = JsonConvert.SerializeObject(parameter.Value, serializerSettings);

      // An object with no serializable members serializes to "{}"; its ToString text is used
      // instead, written as "{text}" inside quotes. A null value serializes as null and stays on
      // the JSON path.
      if (jsonStr.Equals("{}") && parameter.Value != null )
      {
        str.AppendFormat("\"{{{0}}}\"", parameter.Value);
      }
      else
      {
        str.Append(jsonStr);
      }

      return str;
    }

    private JsonSerializerSettings CreateSerializerSettings()
    {
      return new JsonSerializerSettings { Converters = { new StringEnumConverter() } };
    }
  }
}
