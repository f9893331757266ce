/*
 * Pins down, through xUnit facts, what TakeLast, TakeRange and ApplyAccumulateOperate yield, and
 * that empty input or an out-of-range start or count throws InvalidOperationException.
 */
using System;
using System.Linq;
using ValvoLio.Helpers;
using Xunit;

public class HelpersTests
{
    private static readonly int[] Items = { 1, 2, 3, 4, 5 };

    [Fact]
    public void TakeLastYieldsTheLastItems()
    {
        // Called through its class: System.Linq has a TakeLast of its own.
        Assert.Equal(new[] { 4, 5 }, Takehelp.TakeLast(Items, 2));
    }

    [Fact]
    public void TakeRangeYieldsFromStartForCount()
    {
        Assert.Equal(new[] { 2, 3, 4 }, Items.TakeRange(1, 3));
    }

    [Fact]
    public void TakeRangeWithACountPastTheEndStopsAtTheEnd()
    {
        // Start 3 with count 5 covers indexes 3 to 7, but only 3 and 4 exist, so the result is cut
        // short without an error.
        Assert.Equal(new[] { 4, 5 }, Items.TakeRange(3, 5));
    }

    [Fact]
    public void ApplyAccumulateOperateSeedsWithTheFirstItem()
    {
        // Each item is mapped to ten times itself, and the results are folded left, seeded with
        // the first: ((((10-20)-30)-40)-50) = -130.
        Assert.Equal(10 - 20 - 30 - 40 - 50, Items.ApplyAccumulateOperate(x => x * 10, (a, b) => a - b));
    }

    [Fact]
    public void EmptySequencesThrow()
    {
        var empty = new int[0];
        Assert.Equal("Empty sequence", Assert.Throws<InvalidOperationException>(() => Takehelp.TakeLast(empty, 1).ToList()).Message);
        Assert.Equal("Empty sequence", Assert.Throws<InvalidOperationException>(() => empty.TakeRange(0, 1).ToList()).Message);
        Assert.Equal("Empty sequence", Assert.Throws<InvalidOperationException>(() => empty.ApplyAccumulateOperate(x => x, (a, b) => a + b)).Message);
    }

    [Fact]
    public void CountOrStartOutOfRangeThrows()
    {
        // Unlike TakeRange with a long count, TakeLast rejects a count above the length. A count
        // of zero throws in both.
        Assert.Throws<InvalidOperationException>(() => Takehelp.TakeLast(Items, 0).ToList());
        Assert.Throws<InvalidOperationException>(() => Takehelp.TakeLast(Items, 6).ToList());
        Assert.Throws<InvalidOperationException>(() => Items.TakeRange(-1, 1).ToList());
        Assert.Throws<InvalidOperationException>(() => Items.TakeRange(5, 1).ToList());
        Assert.Throws<InvalidOperationException>(() => Items.TakeRange(0, 0).ToList());
    }
}
