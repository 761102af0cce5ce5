// Stand-in for Small Basic's runtime (Microsoft.SmallBasic.Library): the console needs no set-up or tear-down.
namespace Microsoft.SmallBasic.Library.Internal
{
  public static class SmallBasicApplication
  {
    public static void BeginProgram()
    {
    }

    public static void EndProgram()
    {
    }
  }
}
