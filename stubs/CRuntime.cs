// Stand-in for the C runtime of the 32-bit process the reader was built for: its heap (new and
// delete) and the string and memory routines. The reader keeps pointers in 32-bit words, so every
// block comes from one area below 2 GB; the memory routines are libc's own.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal static partial class Module1
{
    private const uint HeapSize = 256u << 20;
    private const int Header = 8;

    private static readonly object heapLock = new object();
    private static readonly Dictionary<uint, Stack<IntPtr>> freeBlocks = new Dictionary<uint, Stack<IntPtr>>();
    private static IntPtr heapStart;
    private static uint heapUsed;

    [DllImport("libc", EntryPoint = "mmap")]
    private static extern IntPtr Map(IntPtr address, UIntPtr length, int protection, int flags, int fd, IntPtr offset);

    [DllImport("libc")]
    internal static extern unsafe void* memcpy(void* dest, void* source, nuint count);

    [DllImport("libc")]
    internal static extern unsafe void* memmove(void* dest, void* source, nuint count);

    [DllImport("libc", EntryPoint = "strlen")]
    private static extern unsafe nuint StringLength(sbyte* text);

    internal static unsafe uint strlen(sbyte* text)
    {
        return (uint)StringLength(text);
    }

    /// <summary>
    /// Counts the 2-byte characters before the first zero (libc's wcslen counts 4-byte ones).
    /// </summary>
    internal static unsafe uint wcslen(char* text)
    {
        uint count = 0;
        while (text[count] != '\0')
        {
            count++;
        }
        return count;
    }

    /// <summary>
    /// Reserves the area once, asking for an address low enough that every block fits a 32-bit
    /// word, and refuses to go on when the system places it elsewhere.
    /// </summary>
    private static IntPtr HeapStart()
    {
        if (heapStart == IntPtr.Zero)
        {
            // Read and write, private and anonymous, not backed until touched.
            IntPtr area = Map((IntPtr)0x10000000, (UIntPtr)HeapSize, 3, 0x02 | 0x20 | 0x4000, -1, IntPtr.Zero);
            if (area == (IntPtr)(-1) || (ulong)area + HeapSize > int.MaxValue)
            {
                throw new OutOfMemoryException("no heap area below 2 GB");
            }
            heapStart = area;
        }
        return heapStart;
    }

    /// <summary>
    /// Gives a block of at least size bytes, 8-byte aligned. A block given back by delete is
    /// reused for a request of the same rounded size.
    /// </summary>
    internal static unsafe void* @new(uint size)
    {
        uint rounded = (uint)(((ulong)size + 7) & ~7ul);
        lock (heapLock)
        {
            byte* block;
            if (freeBlocks.TryGetValue(rounded, out Stack<IntPtr> free) && free.Count != 0)
            {
                block = (byte*)free.Pop();
            }
            else
            {
                if (HeapSize - heapUsed < (ulong)rounded + Header)
                {
                    throw new OutOfMemoryException();
                }
                block = (byte*)HeapStart() + heapUsed + Header;
                heapUsed += rounded + Header;
                *(uint*)(block - Header) = rounded;
            }
            return block;
        }
    }

    internal static unsafe void delete(void* block)
    {
        if (block == null)
        {
            return;
        }
        uint rounded = *(uint*)((byte*)block - Header);
        lock (heapLock)
        {
            if (!freeBlocks.TryGetValue(rounded, out Stack<IntPtr> free))
            {
                freeBlocks[rounded] = free = new Stack<IntPtr>();
            }
            free.Push((IntPtr)block);
        }
    }
}
