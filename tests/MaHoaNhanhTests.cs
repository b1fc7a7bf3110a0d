/*
 * Checks that the MaHoa types return the values they were built with, and that an int whose stored
 * field is changed directly throws on the next Get and then reads 0.
 */
using System;
using Xunit;

public class MaHoaNhanhTests
{
    class TamperedInt : MaHoaInt
    {
        public TamperedInt(int n) : base(n) { }
        /// <summary>
        /// XOR with 0x10 flips one bit of mValue.
        /// </summary>
        public void ChangeStoredValue() { mValue ^= 0x10; }
    }

    [Fact]
    public void ScrambledValuesReadBack()
    {
        Assert.Equal(1234567, new MaHoaInt(1234567).Get());
        Assert.Equal(-42L, new MaHoaLong(-42L).Get());
        Assert.Equal(3.5f, new MaHoaFloat(3.5f).Get());
        Assert.True(new MaHoaBool(true).Get());
    }

    [Fact]
    public void StoredValueChangedOutsideSetFailsAndResets()
    {
        var point = new TamperedInt(99);
        point.ChangeStoredValue();
        Assert.Throws<Exception>(() => point.Get());
        Assert.Equal(0, point.Get());
    }
}
