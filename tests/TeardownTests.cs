/*
 * Checks how native string buffers are set up from open-mode bits and how streams, buffers,
 * exceptions, shared pointers and character-set holders release what they own. InitBuffer copies
 * bytes into a new block and points the get and put areas into it according to the mode, and Tidy
 * releases that block. Reference-counted parts, such as locale facets and shared-pointer counters,
 * are expected to be freed only on their last use. Native.Released reports whether a block was
 * freed.
 */
using System.Text;
using Xunit;

public unsafe class TeardownTests
{
    [Fact]
    public void OpenModeBitsBecomeBufferState()
    {
        // Bits 1 and 2 map to 2 and 4 only when set alone and give 0 together, and with bits 4 and
        // 8 also set the state becomes 24.
        Assert.Equal(0, Module1.GetBufferState(null, 1 | 2));
        Assert.Equal(2, Module1.GetBufferState(null, 1));
        Assert.Equal(4, Module1.GetBufferState(null, 2));
        Assert.Equal(8 | 16, Module1.GetBufferState(null, 1 | 2 | 4 | 8));
    }

    [Fact]
    public void StringBufferCopiesItsBytesAndReleasesThem()
    {
        std.basic_stringbuf<sbyte>* buffer = Native.New<std.basic_stringbuf<sbyte>>();
        fixed (byte* bytes = Encoding.ASCII.GetBytes("scan 17"))
        {
            // With mode 0, both areas span the seven copied bytes from data to data + 7, and the
            // word at 64 then reads 1.
            Module1.InitBuffer(buffer, (sbyte*)bytes, 7u, 0);
        }
        sbyte* data = Module1.GetAreaFirst((std.basic_streambuf<sbyte>*)buffer);
        Assert.Equal("scan 17", new string(data, 0, 7));
        Assert.True(data == Module1.GetAreaNext((std.basic_streambuf<sbyte>*)buffer));
        Assert.True(data + 7 == Module1.GetAreaLast((std.basic_streambuf<sbyte>*)buffer));
        Assert.True(data == Module1.PutAreaNext((std.basic_streambuf<sbyte>*)buffer));
        Assert.True(data + 7 == Module1.PutAreaLast((std.basic_streambuf<sbyte>*)buffer));
        Assert.Equal(1, Native.Word(buffer, 64));
        // Tidy is called twice, and afterwards the areas are null and the word at 60 is zero.
        Module1.Tidy(buffer);
        Module1.Tidy(buffer);
        Assert.True(Native.Released(data, 7));
        Assert.True(Module1.GetAreaFirst((std.basic_streambuf<sbyte>*)buffer) == null && Module1.PutAreaLast((std.basic_streambuf<sbyte>*)buffer) == null);
        Assert.Equal(0, Native.Word(buffer, 60));
    }

    [Fact]
    public void WriteOnlyBufferStartsAtTheEndAndConstantOneCopiesNothing()
    {
        std.basic_stringbuf<sbyte>* buffer = Native.New<std.basic_stringbuf<sbyte>>();
        fixed (byte* bytes = Encoding.ASCII.GetBytes("abc"))
        {
            // With mode 4 | 16, the get area's next pointer stays null while the put area starts
            // at data + 3, the end of the copied bytes.
            Module1.InitBuffer(buffer, (sbyte*)bytes, 3u, 4 | 16);
            sbyte* data = Module1.GetAreaFirst((std.basic_streambuf<sbyte>*)buffer);
            Assert.True(Module1.GetAreaNext((std.basic_streambuf<sbyte>*)buffer) == null);
            Assert.True(data + 3 == Module1.PutAreaNext((std.basic_streambuf<sbyte>*)buffer));
            Module1.Tidy(buffer);
            Assert.True(Native.Released(data, 3));

            // With mode 4 | 2, nothing is copied: both areas stay null and the word at 64 reads 6.
            Module1.InitBuffer(buffer, (sbyte*)bytes, 3u, 4 | 2);
            Assert.Equal(6, Native.Word(buffer, 64));
            Assert.True(Module1.GetAreaFirst((std.basic_streambuf<sbyte>*)buffer) == null && Module1.PutAreaNext((std.basic_streambuf<sbyte>*)buffer) == null);
        }
    }

    [Fact]
    public void StreamTeardownReleasesABufferAndTheLastUseOfItsLocale()
    {
        // A facet of a derived kind, larger than its base.
        std.locale.facet* facet = (std.locale.facet*)Native.New(32);
        // The facet's count at offset 4 starts at 2, one for each of the two locales made below.
        Native.SetWord(facet, 4, 2);
        byte* stream = Native.New(80 + sizeof(std.dj));
        byte* other = Native.New(16 + sizeof(std.dj));
        // Each buffer sits inside a larger object, at offset 80 of stream and offset 16 of other,
        // and gets its own locale at offset 56 that points to the shared facet.
        byte*[] buffers = { stream + 80, other + 16 };
        foreach (byte* buffer in buffers)
        {
            std.locale* locale = Native.New<std.locale>();
            *(int*)locale = (int)facet;
            Native.SetWord(buffer, 56, (int)locale);
            fixed (byte* bytes = Encoding.ASCII.GetBytes("frame 12 of 40 drift"))
            {
                Module1.InitBuffer((std.basic_stringbuf<sbyte>*)buffer, (sbyte*)bytes, 20u, 0);
            }
        }
        sbyte* data = Module1.GetAreaFirst((std.basic_streambuf<sbyte>*)buffers[0]);
        // Destroying the outer object releases its buffer's bytes and drops the facet count to 1,
        // so the facet stays allocated.
        Module1.DestroyStringStream((std.dj*)stream);
        Assert.True(Native.Released(data, 20));
        Assert.Equal(1, Native.Word(facet, 4));
        Assert.False(Native.Released(facet, 32));
        // Destroying the second object drops the last reference, so the 32-byte facet is released.
        Module1.DestroyStringBuffer((boost.io.jh*)other);
        Assert.True(Module1.GetAreaFirst((std.basic_streambuf<sbyte>*)buffers[1]) == null);
        Assert.True(Native.Released(facet, 32));
    }

    [Fact]
    public void ExceptionReleasesOnlyAMessageItOwns()
    {
        byte* owned = Native.New(40);
        std.exception* error = Native.New<std.exception>();
        Native.SetWord(error, 4, (int)owned);
        *((byte*)error + 8) = 1;
        // A nonzero byte at offset 8 marks the message at offset 4 as owned, so it is released and
        // the pointer cleared.
        Module1.DestroyError((std.invalid_argument*)error);
        Assert.Equal(0, Native.Word(error, 4));
        Assert.True(Native.Released(owned, 40));

        // The flag is not set again here, so only the pointer is cleared and the shared block
        // stays allocated.
        byte* shared = Native.New(40);
        Native.SetWord(error, 4, (int)shared);
        Module1.DestroyError((std.ios_base.failure*)error);
        Assert.Equal(0, Native.Word(error, 4));
        Assert.False(Native.Released(shared, 40));

        // The clone and date-error destroy calls follow the same owned-message rule.
        foreach (int size in new[] { 48, 56 })
        {
            byte* message = Native.New(size);
            Native.SetWord(error, 4, (int)message);
            *((byte*)error + 8) = 1;
            if (size == 48)
            {
                Module1.DestroyCloneImpl((boost.exception_detail.gf*)error);
            }
            else
            {
                Module1.DestroyDateError((boost.date_time.ha*)error);
            }
            Assert.True(Native.Released(message, size));
        }
    }

    [Fact]
    public void SharedPointerDeletesTheObjectAndCounterWithTheirLastUse()
    {
        boost.detail.sp_counted_base* counter = Native.New<boost.detail.sp_counted_base>();
        byte* owned = Native.New(24);
        // The counter holds a use count of 2, one per pointer, and a weak count of 1, with the
        // owned object's address at offset 12.
        Native.SetWord(counter, 4, 2);
        Native.SetWord(counter, 8, 1);
        Native.SetWord(counter, 12, (int)owned);
        boost.dx* first = Native.New<boost.dx>();
        boost.jj* second = Native.New<boost.jj>();
        Native.SetWord(first, 4, (int)counter);
        Native.SetWord(second, 4, (int)counter);

        // The first release drops the use count to 1 and keeps the object. The second brings it to
        // zero and frees both the object and the counter.
        Module1.DestroySharedPointer(first);
        Assert.Equal(1, Native.Word(counter, 4));
        Assert.False(Native.Released(owned, 24));
        Module1.DestroySharedPointer((boost.ji*)second);
        Assert.True(Native.Released(owned, 24));
        Assert.True(Native.Released(counter, sizeof(boost.detail.sp_counted_base)));
        // A pointer whose counter word is zero is destroyed without error.
        Module1.DestroySharedPointer(Native.New<boost.eb>());
    }

    [Fact]
    public void HolderCopiesAndReleasesItsCharacterSet()
    {
        foreach (string set in new[] { " \t,", "0123456789.eE+-" })
        {
            boost.algorithm.hi* source = Native.New<boost.algorithm.hi>();
            byte[] chars = Encoding.ASCII.GetBytes(set);
            // Sets of up to eight bytes are stored inline in the holder, and longer ones in a
            // separate block whose address is at offset 0. The length sits at offset 8 either way.
            byte* stored = set.Length <= 8 ? (byte*)source : Native.New(set.Length);
            System.Runtime.InteropServices.Marshal.Copy(chars, 0, (System.IntPtr)stored, chars.Length);
            if (set.Length > 8)
            {
                Native.SetWord(source, 0, (int)stored);
            }
            Native.SetWord(source, 8, set.Length);

            boost.algorithm.hi* copy = Native.New<boost.algorithm.hi>();
            // Assign gives the copy storage of its own, and DestroyHolder frees a separate block
            // only for the fifteen-byte set, not for the three-byte inline one.
            Module1.Assign((boost.hj*)copy, (boost.hj*)source);
            Assert.Equal(set.Length, Native.Word(copy, 8));
            sbyte* copied = set.Length <= 8 ? (sbyte*)copy : (sbyte*)Native.Word(copy, 0);
            Assert.Equal(set, new string(copied, 0, set.Length));
            Assert.True(copied != stored);
            Module1.DestroyHolder((boost.hj*)copy);
            Assert.Equal(set.Length > 8, Native.Released(copied, set.Length));
        }
    }
}
