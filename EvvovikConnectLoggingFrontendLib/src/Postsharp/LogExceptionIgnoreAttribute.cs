using System;

namespace Evvovik.Connect.Logging.Frontend.Library.Postsharp
{
    /// <summary>
    /// the attribute to mark a method that LogExceptionAttribute should be ignored
    /// </summary>
	public class LogExceptionIgnoreAttribute : Attribute
	{
	}
}
