// Stand-in for Small Basic's runtime (Microsoft.SmallBasic.Library): random numbers.
namespace Microsoft.SmallBasic.Library
{
  public static class Math
  {
    // A whole number from 1 to maxNumber, both included.
    public static Primitive GetRandomNumber(Primitive maxNumber)
    {
      return System.Random.Shared.Next(1, (int)maxNumber.Value + 1);
    }
  }
}
