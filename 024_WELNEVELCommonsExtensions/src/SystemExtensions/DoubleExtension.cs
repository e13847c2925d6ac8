/*
 * Compares doubles with an absolute tolerance of 0.0001, bounds excluded.
 */
namespace WELNEVEL.Commons.Extensions.SystemExtensions;

public static class DoubleExtension
{
    public static bool NearlyEquals(this double a, double b) => b - 0.0001 < a && a < b + 0.0001;
}
