// Stand-in for Small Basic's runtime (Microsoft.SmallBasic.Library): files on this machine's disk.
using System.Linq;

namespace Microsoft.SmallBasic.Library
{
  public static class File
  {
    // Empty text past the last line, or when there is no such file.
    public static Primitive ReadLine(Primitive filePath, Primitive lineNumber)
    {
      string path = filePath.ToString();
      if (!System.IO.File.Exists(path))
      {
        return "";
      }
      return System.IO.File.ReadLines(path).ElementAtOrDefault((int)lineNumber.Value - 1) ?? "";
    }
  }
}
