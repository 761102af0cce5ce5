// Small Basic starts a program at _SmallBasicProgram._Main(); C# needs a Main.
internal static class Program
{
  private static void Main()
  {
    _SmallBasicProgram._Main();
  }
}
