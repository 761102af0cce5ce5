// Stand-in for Small Basic's runtime (Microsoft.SmallBasic.Library): text positions count from 1.
using System;

namespace Microsoft.SmallBasic.Library
{
  public static class Text
  {
    public static Primitive GetLength(Primitive text)
    {
      return text.ToString().Length;
    }

    public static Primitive GetIndexOf(Primitive text, Primitive subText)
    {
      return text.ToString().IndexOf(subText.ToString(), StringComparison.Ordinal) + 1;
    }

    public static Primitive GetSubText(Primitive text, Primitive start, Primitive length)
    {
      string whole = text.ToString();
      int from = (int)start.Value - 1;
      int count = System.Math.Min((int)length.Value, whole.Length - from);
      return from < 0 || count <= 0 ? "" : whole.Substring(from, count);
    }

    public static Primitive GetSubTextToEnd(Primitive text, Primitive start)
    {
      return GetSubText(text, start, GetLength(text));
    }

    public static Primitive Append(Primitive text1, Primitive text2)
    {
      return text1.ToString() + text2.ToString();
    }
  }
}
