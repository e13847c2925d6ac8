/*
 * Pairs a nullable object id with a nullable Stupen value.
 */
using System.Runtime.CompilerServices;

namespace WELNEVEL.OrGISPlugin.Ppl;

internal class SimplePpl
{
    public long? ObjectId { get; set; }
    public int? Stupen { get; set; }
}
