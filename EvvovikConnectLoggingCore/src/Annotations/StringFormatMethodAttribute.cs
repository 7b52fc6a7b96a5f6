using System;


namespace JetBrains.Annotations.ResharperAnnotations
{
  /// <summary>
  /// Marks a method whose named parameter is a composite format string, so code analysis can
  /// check its placeholders against the arguments.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
  public sealed class StringFormatMethodAttribute : Attribute
  {
    public StringFormatMethodAttribute(string formatParameterName)
    {
      FormatParameterName = formatParameterName;
    }

    public string FormatParameterName { get; private set; }
  }
}
