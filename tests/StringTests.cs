/*
 * Exercises Module1's native narrow and wide string operations and the raw character helpers
 * beneath them. The operations covered are append, copy, partial assign, move, erase, growth and
 * conversion to managed text. Strings are built with Native.String or Native.Wide and inspected
 * through fixed words: offset 4 holds the outside block address and offset 24 the capacity.
 * Content up to 15 bytes or 7 wide characters stays inline, longer content moves to a separate
 * block, and growing to a size that fits inline brings it back. Range errors throw before the
 * string changes.
 */
using System;
using System.Text;
using Xunit;

public unsafe class StringTests
{
    [Fact]
    public void AppendsTextPastTheInlineArea()
    {
        std.basic_string<sbyte>* str = Native.String("retention");
        // "retention" is nine bytes, within the inline area, so the capacity reads 15.
        Assert.Equal(15, Native.Word(str, 24));
        // Appending twelve bytes gives 21, past 15, so the text moves to an outside block with
        // capacity 31, and CStr then returns the address stored at offset 4.
        Module1.AddAssign(str, Native.String(" time window"));
        Assert.Equal("retention time window", Native.Text(str));
        Assert.Equal(21u, Module1.Size(str));
        Assert.Equal(31, Native.Word(str, 24));
        Assert.Equal(Native.Word(str, 4), (int)Module1.CStr(str));
    }

    [Fact]
    public void AppendsTextThatLiesInsideTheStringItself()
    {
        std.basic_string<sbyte>* str = Native.String("m/z 445.12");
        // The source points into the string's own ten bytes, and 20 bytes exceed the inline 15, so
        // the buffer is replaced during the append. The doubled text shows the source was read
        // correctly anyway.
        Module1.AddAssign(str, Module1.CStr(str));
        Assert.Equal("m/z 445.12m/z 445.12", Native.Text(str));
    }

    [Fact]
    public void CopiesAllOrPartOfAString()
    {
        std.basic_string<sbyte>* source = Native.String("precursor ion scan");
        std.basic_string<sbyte>* copy = Native.String("old");
        Module1.CopyAssign(copy, source);
        Assert.Equal("precursor ion scan", Native.Text(copy));
        // The copy gets its own block instead of sharing the source's.
        Assert.NotEqual(Native.Word(copy, 4), Native.Word(source, 4));
        // Offset 10, count 3 of "precursor ion scan" is "ion", and taking a substring of a string
        // into itself gives the same result.
        Module1.Assign(copy, source, 10u, 3u);
        Assert.Equal("ion", Native.Text(copy));
        Module1.Assign(source, source, 10u, 3u);
        Assert.Equal("ion", Native.Text(source));
    }

    [Fact]
    public void MoveTakesTheOutsideBlockOrCopiesInlineBytes()
    {
        std.basic_string<sbyte>* target = Native.String("a long spectrum title");
        std.basic_string<sbyte>* longSource = Native.String("another long spectrum title");
        // Moving a long string hands its block address to the target, and the source is reset to
        // empty and inline with capacity 15.
        int block = Native.Word(longSource, 4);
        Module1.MoveAssign(target, longSource);
        Assert.Equal(block, Native.Word(target, 4));
        Assert.Equal("another long spectrum title", Native.Text(target));
        Assert.Equal(0u, Module1.Size(longSource));
        Assert.Equal(15, Native.Word(longSource, 24));

        // A short source has no block to hand over, so its inline bytes are copied and the target
        // also returns to inline capacity 15.
        std.basic_string<sbyte>* shortSource = Native.String("MS2");
        Module1.MoveAssign(target, shortSource);
        Assert.Equal("MS2", Native.Text(target));
        Assert.Equal(15, Native.Word(target, 24));
        Assert.Equal("", Native.Text(shortSource));
    }

    [Fact]
    public void EraseAndTrimmingGrowMoveBackInline()
    {
        std.basic_string<sbyte>* str = Native.String("total ion chromatogram");
        // Erasing four bytes at offset 5 removes " ion", and a count past the end, such as 100, is
        // cut to the rest of the string.
        Module1.Erase(str, 5u, 4u);
        Assert.Equal("total chromatogram", Native.Text(str));
        Module1.Erase(str, 5u, 100u);
        Assert.Equal("total", Module1.ToManagedString(str, false));
        // Grow with the current size 5 and true returns true and brings the text back inline at
        // capacity 15. Grow with zero and false returns false and leaves the string empty.
        Assert.True(Module1.Grow(str, 5u, true));
        Assert.Equal(15, Native.Word(str, 24));
        Assert.Equal("total", Native.Text(str));
        Assert.False(Module1.Grow(str, 0u, false));
        Assert.Equal("", Native.Text(str));
    }

    [Fact]
    public void RefusesAnOffsetPastTheEndAndALengthOverTheMaximum()
    {
        std.basic_string<sbyte>* str = Native.String("abc");
        // Offset 3 is past the end of the two-byte "xy", offset 4 is past the end of "abc", and a
        // size of uint.MaxValue throws ArgumentException. None of these changes str.
        Assert.Throws<ArgumentOutOfRangeException>(() => Module1.Assign(str, Native.String("xy"), 3u, 1u));
        Assert.Throws<ArgumentOutOfRangeException>(() => Module1.Append(str, Native.String("xy"), 3u, 1u));
        Assert.Throws<ArgumentOutOfRangeException>(() => Module1.Erase(str, 4u, 1u));
        Assert.Throws<ArgumentException>(() => Module1.Grow(str, uint.MaxValue, false));
        Assert.Equal("abc", Native.Text(str));
    }

    [Fact]
    public void ReadsUtf8ByLengthAndOtherTextUpToTheFirstZero()
    {
        // With true, the bytes are decoded as UTF-8 over the stored length, so the two-byte µ and
        // an embedded zero both survive. With false, reading stops at the first zero.
        Assert.Equal("µm", Module1.ToManagedString(Native.String("µm"), true));
        std.basic_string<sbyte>* str = Native.String("ab/cd");
        Module1.CStr(str)[2] = 0;
        Assert.Equal("ab\0cd", Module1.ToManagedString(str, true));
        Assert.Equal("ab", Module1.ToManagedString(str, false));
    }

    [Fact]
    public void EditsWideStrings()
    {
        std.basic_string<char>* source = Native.Wide("drift time (ms)");
        std.basic_string<char>* str = Native.Wide("");
        // Wide strings follow the same rules with an inline capacity of seven characters, and
        // offset 6, count 4 of "drift time (ms)" is "time".
        Module1.Assign(str, source, 6u, 4u);
        Assert.Equal("time", Native.Text(str));
        Assert.Equal(7, Native.Word(str, 24));
        Module1.Assign(source, source, 0u, 10u);
        Assert.Equal("drift time", Native.Text(source));
        // Inside is true for index 9 of the ten characters and false at index 10, one past the
        // end.
        Assert.True(Module1.Inside(source, Module1.Chars(source) + 9));
        Assert.False(Module1.Inside(source, Module1.Chars(source) + 10));
        Module1.Erase(source, 0u, 6u);
        Assert.Equal(4u, Module1.Size(source));
        // After erasing "drift ", four characters remain, and Grow brings them back inline at
        // capacity 7.
        Module1.Grow(source, 4u, true);
        Assert.Equal(7, Native.Word(source, 24));
        Assert.Equal("time", Native.Text(source));
        // str holds four characters, so offset 5 is past its end for both calls.
        Assert.Throws<ArgumentOutOfRangeException>(() => Module1.Assign(str, source, 5u, 1u));
        Assert.Throws<ArgumentOutOfRangeException>(() => Module1.Erase(str, 5u, 1u));
    }

    [Fact]
    public void CopiesMovesAndMeasuresCharacters()
    {
        char* wide = stackalloc char[8];
        fixed (char* text = "abcdef")
        {
            // Copying seven characters brings the string's terminating zero along, so Length
            // counts six.
            Module1.wmemcpy(wide, text, 7u);
        }
        Assert.Equal(6u, Module1.Length(wide));
        // wmemmove copes with the overlap: shifting abcd one place right gives aabcd followed by
        // the untouched f.
        Module1.wmemmove(wide + 1, wide, 4u);
        Assert.Equal("aabcdf", new string(wide));
        // Move shifts abcd back to the start, Copy puts a at index 4 and Assign copies the b at
        // index 1 to index 5.
        Module1.Move(wide, wide + 1, 4u);
        Module1.Copy(wide + 4, wide, 1u);
        Module1.Assign(wide + 5, wide + 1);
        Assert.Equal("abcdab", new string(wide));

        sbyte* narrow = stackalloc sbyte[8];
        fixed (byte* text = Encoding.ASCII.GetBytes("abcdef\0"))
        {
            Module1.Copy(narrow, (sbyte*)text, 7u);
        }
        Assert.Equal(6u, Module1.Length(narrow));
        // Shifting abcd two places right gives ababcd, then Assign copies the d at index 5 to
        // index 0.
        Module1.Move(narrow + 2, narrow, 4u);
        Module1.Assign(narrow, narrow + 5);
        Assert.Equal("dbabcd", new string(narrow));
        int one = 1, other = 1, two = 2;
        // AreEqual compares the pointed-to values, not the addresses.
        Assert.True(Module1.AreEqual(&one, &other));
        Assert.False(Module1.AreEqual(&one, &two));
    }
}
