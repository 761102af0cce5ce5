// Stand-in for Small Basic's runtime (Microsoft.SmallBasic.Library), on the console: a value is text,
// a number when the text is one, or an array kept by value.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.SmallBasic.Library
{
  public struct Primitive
  {
    private readonly string text;

    private readonly Dictionary<string, Primitive> array;

    private Primitive(string text, Dictionary<string, Primitive> array)
    {
      this.text = text;
      this.array = array;
    }

    public static implicit operator Primitive(string text)
    {
      return new Primitive(text, null);
    }

    public static implicit operator Primitive(int number)
    {
      return FromNumber(number);
    }

    private static Primitive FromNumber(decimal number)
    {
      return number.ToString(CultureInfo.InvariantCulture);
    }

    private static Primitive FromTruth(bool truth)
    {
      return truth ? "True" : "False";
    }

    public override string ToString()
    {
      // An array has no text here and so gives empty text, unlike Small Basic, which writes an
      // array as its keys and values.
      return text ?? "";
    }

    private decimal? Number
    {
      get
      {
        decimal number;
        return decimal.TryParse(ToString(), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number) ? number : null;
      }
    }

    // Text that is no number counts as 0 where a number is needed.
    internal decimal Value
    {
      get { return Number ?? 0; }
    }

    public static Primitive operator +(Primitive left, Primitive right)
    {
      decimal? leftNumber = left.Number, rightNumber = right.Number;
      if (leftNumber.HasValue && rightNumber.HasValue)
      {
        return FromNumber(leftNumber.Value + rightNumber.Value);
      }
      return left.ToString() + right.ToString();
    }

    public static Primitive operator -(Primitive left, Primitive right)
    {
      return FromNumber(left.Value - right.Value);
    }

    private static bool AreEqual(Primitive left, Primitive right)
    {
      decimal? leftNumber = left.Number, rightNumber = right.Number;
      if (leftNumber.HasValue && rightNumber.HasValue)
      {
        return leftNumber.Value == rightNumber.Value;
      }
      return string.Equals(left.ToString(), right.ToString(), StringComparison.OrdinalIgnoreCase);
    }

    public static Primitive operator ==(Primitive left, Primitive right)
    {
      return FromTruth(AreEqual(left, right));
    }

    public static Primitive operator !=(Primitive left, Primitive right)
    {
      return FromTruth(!AreEqual(left, right));
    }

    public static Primitive operator <(Primitive left, Primitive right)
    {
      return FromTruth(left.Value < right.Value);
    }

    public static Primitive operator >(Primitive left, Primitive right)
    {
      return FromTruth(left.Value > right.Value);
    }

    public static Primitive operator <=(Primitive left, Primitive right)
    {
      return FromTruth(left.Value <= right.Value);
    }

    public static Primitive operator >=(Primitive left, Primitive right)
    {
      return FromTruth(left.Value >= right.Value);
    }

    public static Primitive op_And(Primitive left, Primitive right)
    {
      return FromTruth(ConvertToBoolean(left) && ConvertToBoolean(right));
    }

    public static Primitive op_Or(Primitive left, Primitive right)
    {
      return FromTruth(ConvertToBoolean(left) || ConvertToBoolean(right));
    }

    public static bool ConvertToBoolean(Primitive primitive)
    {
      return string.Equals(primitive.ToString(), "True", StringComparison.OrdinalIgnoreCase);
    }

    public static Primitive SetArrayValue(Primitive value, Primitive array, Primitive index)
    {
      Dictionary<string, Primitive> copy = array.array == null ? new Dictionary<string, Primitive>() : new Dictionary<string, Primitive>(array.array);
      copy[index.ToString()] = value;
      return new Primitive(null, copy);
    }

    public static Primitive GetArrayValue(Primitive array, Primitive index)
    {
      Primitive value;
      return array.array != null && array.array.TryGetValue(index.ToString(), out value) ? value : "";
    }
  }
}
