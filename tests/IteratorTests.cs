/*
 * Exercises the copy, rotate, iterator-list, comparison, allocation and vector teardown routines
 * on memory laid out as 32-bit words. Each test builds native objects, sets their words by offset,
 * calls a routine and checks the words afterwards, so a shifted layout offset shows up as a failed
 * word check.
 */
using System;
using System.Text;
using Xunit;

public unsafe class IteratorTests
{
    [Fact]
    public void CopiesShortsDoublesAndCharacters()
    {
        short* shorts = stackalloc short[] { 1, 2, 3, 4, 5 };
        // Copying {1,2,3} two places to the right overlaps the source. The result 1,2,1,2,3 shows
        // the overlap is honoured, where a plain forward copy would give 1,2,1,2,1.
        short* end = Module1.CopyRange(shorts, shorts + 3, shorts + 2);
        Assert.True(end == shorts + 5);
        Assert.Equal(new short[] { 1, 2, 1, 2, 3 }, new[] { shorts[0], shorts[1], shorts[2], shorts[3], shorts[4] });
        double* doubles = stackalloc double[] { 0.5, 1.5, 2.5 };
        // Copying left over an overlap: 1.5 and 2.5 move down one place, and the last slot keeps
        // 2.5.
        Module1.CopyRange(doubles + 1, doubles + 3, doubles);
        Assert.Equal(new[] { 1.5, 2.5, 2.5 }, new[] { doubles[0], doubles[1], doubles[2] });

        std.basic_string<sbyte>* str = Native.String("ions:");
        std.back_insert_iterator<std.basic_string<sbyte>> dest;
        *(int*)&dest = (int)str;
        std.back_insert_iterator<std.basic_string<sbyte>> after;
        fixed (byte* text = Encoding.ASCII.GetBytes(" 12 positive"))
        {
            // Twelve chars are appended one by one after the 5-char start.
            Module1.CopyRange(&after, (sbyte*)text, (sbyte*)text + 12, dest, default, default);
        }
        Assert.Equal("ions: 12 positive", Native.Text(str));
        // The returned inserter still points at the same string.
        Assert.Equal((int)str, *(int*)&after);
    }

    [Fact]
    public void RotatesShortsAndFloats()
    {
        short* shorts = stackalloc short[] { 0, 1, 2, 3, 4, 5 };
        // With the middle at index 4, the last two elements move to the front.
        Module1.Rotate(shorts, shorts + 4, shorts + 6, default);
        Assert.Equal(new short[] { 4, 5, 0, 1, 2, 3 }, new[] { shorts[0], shorts[1], shorts[2], shorts[3], shorts[4], shorts[5] });
        // A middle equal to first or to last leaves the order unchanged.
        Module1.Rotate(shorts, shorts, shorts + 6, default);
        Module1.Rotate(shorts, shorts + 6, shorts + 6, default);
        Assert.Equal(new short[] { 4, 5, 0, 1, 2, 3 }, new[] { shorts[0], shorts[1], shorts[2], shorts[3], shorts[4], shorts[5] });
        float* floats = stackalloc float[] { 0f, 1f, 2f, 3f, 4f };
        // With the middle at index 2, the order becomes 2,3,4,0,1.
        Module1.Rotate(floats, floats + 2, floats + 5, default);
        Assert.Equal(new[] { 2f, 3f, 4f, 0f, 1f }, new[] { floats[0], floats[1], floats[2], floats[3], floats[4] });
    }

    [Fact]
    public void IteratorsJoinLeaveAndAreOrphanedByTheirContainer()
    {
        std._Container_proxy* proxy = Native.New<std._Container_proxy>();
        std.gc* container = Native.New<std.gc>();
        *(int*)container = (int)proxy;
        std._String_iterator<sbyte>* first = Native.New<std._String_iterator<sbyte>>();
        *(int*)first = (int)proxy;
        Native.SetWord(proxy, 4, (int)first);
        Native.SetWord(first, 8, 1234);

        std._String_iterator<sbyte>* copy = Native.New<std._String_iterator<sbyte>>();
        // The copy joins at the head of the list, so it links to first and takes first's pointer,
        // 1234.
        Module1.Assign(copy, first);
        Assert.Equal((int)proxy, Native.Word(copy, 0));
        Assert.Equal((int)copy, Native.Word(proxy, 4));
        Assert.Equal((int)first, Native.Word(copy, 4));
        Assert.Equal(1234, Native.Word(copy, 8));
        std.hc* other = Native.New<std.hc>();
        // A third iterator joins through the he overload and becomes the new head.
        Module1.Assign((std.he*)other, (std.he*)copy);

        // Destroying the copy unlinks it from the middle of the list, which joins other directly
        // to first.
        Module1.DestroyIterator(copy);
        Assert.Equal(0, Native.Word(copy, 0));
        Assert.Equal((int)other, Native.Word(proxy, 4));
        Assert.Equal((int)first, Native.Word(other, 4));

        // Releasing the container orphans every remaining iterator and empties the list.
        Module1.ReleaseContainer(container);
        Assert.Equal(0, Native.Word(first, 0));
        Assert.Equal(0, Native.Word(other, 0));
        Assert.Equal(0, Native.Word(proxy, 4));
    }

    [Fact]
    public void ComparesStringIteratorsOfOneContainerOnly()
    {
        std._String_const_iterator<sbyte>* left = Native.New<std._String_const_iterator<sbyte>>();
        std._String_const_iterator<sbyte>* right = Native.New<std._String_const_iterator<sbyte>>();
        std._String_const_iterator<sbyte>* stranger = Native.New<std._String_const_iterator<sbyte>>();
        *(int*)left = *(int*)right = 0x100;
        *(int*)stranger = 0x200;
        Native.SetWord(left, 8, 40);
        Native.SetWord(right, 8, 48);
        // Same proxy, with pointers 40 and 48: left is less and the two are not equal.
        Assert.True(Module1.IsLess(left, right));
        Assert.True(Module1.AreNotEqual(left, right));
        Assert.True(Module1.GetPointer(right) == (sbyte*)48);
        Native.SetWord(right, 8, 40);
        Assert.True(Module1.AreEqual(left, right));
        // A different proxy word makes the comparison throw.
        Assert.Throws<ArgumentException>(() => Module1.AreEqual(left, stranger));
        *(int*)left = 0;
        // A zero proxy word also throws, even against a valid iterator.
        Assert.Throws<ArgumentException>(() => Module1.IsLess(left, right));
    }

    [Fact]
    public void VectorIteratorAdvancesByElements()
    {
        std.ds* iterator = Native.New<std.ds>();
        Native.SetWord(iterator, 8, 0x1000);
        Module1.AddOffset(iterator, 3);
        // Three element steps from 0x1000, matching boost.ez* pointer arithmetic.
        Assert.True(Module1.Dereference((std.dt*)iterator) == (boost.ez*)0x1000 + 3);
        Module1.DestroyIterator(iterator);
    }

    [Fact]
    public void AllocatesContainerProxiesAndElements()
    {
        std.allocator<std._Container_proxy> allocator;
        std._Container_proxy* source = Native.New<std._Container_proxy>();
        Native.SetWord(source, 0, 77);
        std._Container_proxy* proxy = Module1.Allocate(&allocator, 1u);
        // The constructed proxy carries the source's first word, 77.
        Module1.ConstructWith(&allocator, proxy, source);
        Assert.Equal(77, Native.Word(proxy, 0));
        Module1.DestroyWith(&allocator, proxy);
        Module1.Deallocate(&allocator, proxy, 1u);
        Assert.True(Native.Released(proxy, sizeof(std._Container_proxy)));

        std.allocator<short> shorts;
        // 2147483647 is 4294967295 / 2, the largest count of two-byte elements that fits in 32
        // bits.
        Assert.Equal(2147483647u, Module1.MaxSize(&shorts));
        short* block = Module1.Allocate(&shorts, 100u);
        Module1.Deallocate(&shorts, block, 100u);
        Assert.True(Native.Released(block, 200));
        // 0x80000000 two-byte elements would need 2^32 bytes, so the allocation throws before any
        // memory is taken.
        Assert.Throws<OutOfMemoryException>(() => Module1.Allocate((std.allocator<char>*)null, 0x80000000u));
    }

    [Fact]
    public void VectorTeardownReleasesItsStorage()
    {
        std.dp* vector = Native.New<std.dp>();
        byte* storage = Native.New(96);
        Native.SetWord(vector, 4, (int)storage);
        Native.SetWord(vector, 8, (int)storage + 64);
        Native.SetWord(vector, 12, (int)storage + 96);
        // The block is 96 bytes with 64 in use; teardown frees the whole block and zeroes first,
        // last and end.
        Module1.DestroyVector(vector);
        Assert.True(Native.Released(storage, 96));
        Assert.Equal(0, Native.Word(vector, 4) | Native.Word(vector, 8) | Native.Word(vector, 12));
    }
}
