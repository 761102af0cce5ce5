// Stand-in for Small Basic's runtime (Microsoft.SmallBasic.Library): its text window is the console.
using System;

namespace Microsoft.SmallBasic.Library
{
  public static class TextWindow
  {
    public static void Write(Primitive data)
    {
      Console.Write(data.ToString());
    }

    public static void WriteLine(Primitive data)
    {
      Console.WriteLine(data.ToString());
    }

    // The end of the input closes the window, and with it the program.
    public static Primitive Read()
    {
      string line = Console.ReadLine();
      if (line == null)
      {
        Environment.Exit(0);
      }
      return line;
    }

    // 0 for a line that is no number, as the subtraction counts it.
    public static Primitive ReadNumber()
    {
      return Read() - 0;
    }

    /// <summary>
    /// Real Small Basic waits for a key here while the window shows; this stub returns at once.
    /// </summary>
    public static void PauseIfVisible()
    {
    }
  }
}
