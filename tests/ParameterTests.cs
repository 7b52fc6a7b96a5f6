/*
 * Tests the text of values built by ClassLogger.Parameter. Each is expected as its JSON inside
 * [name=value], with an enum by name. An object with nothing to serialise is expected as its
 * ToString text in braces, and a throwing getter as quoted exception text.
 */
using Evvovik.Connect.Logging.Core;
using Evvovik.Connect.Logging.Interfaces;
using System;
using Xunit;

namespace Evvovik.Connect.Logging.Tests
{
  public class ParameterTests
  {
    private readonly IClassLogger _logger = new ClassLogger("Evvovik.Shop.Cart");

    [Fact]
    public void TheTextIsTheJsonValueInBrackets()
    {
      Assert.Equal("[day=\"Monday\"]", _logger.Parameter("day", DayOfWeek.Monday).ToString());
      Assert.Equal("[item={\"Sku\":\"A-1\",\"Count\":2}]", _logger.Parameter("item", new { Sku = "A-1", Count = 2 }).ToString());
      // A blank name with a null value is expected as [=null], so the blank name does not appear.
      Assert.Equal("[=null]", _logger.Parameter(" ", null).ToString());
    }

    [Fact]
    public void AnObjectWithNothingToSerialiseShowsItsTextInBraces()
    {
      Assert.Equal("[opaque=\"{opaque #1}\"]", _logger.Parameter("opaque", new Opaque()).ToString());
    }

    [Fact]
    public void AThrowingGetterGivesTheQuotedExceptionText()
    {
      string text = _logger.Parameter("broken", new Broken()).ToString();

      Assert.StartsWith("[broken=\"Evvovik.Connect.Logging.Core: exception=Newtonsoft.Json.JsonSerializationException", text);
      Assert.Contains("getter failed", text);
      Assert.EndsWith("\"]", text);
    }

    private class Opaque
    {
      public override string ToString()
      {
        return "opaque #1";
      }
    }

    private class Broken
    {
      /// <summary>
      /// The getter throws while the value is being serialised, which leads to the quoted exception
      /// text checked above.
      /// </summary>
      public int Value
      {
        get { throw new InvalidOperationException("getter failed"); }
      }
    }
  }
}
