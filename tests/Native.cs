using System.Text;
using Xunit;

// The heap's reuse of freed blocks shows what a teardown released, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Objects on the native heap, zeroed as a constructor leaves them, and their 32-bit words.
internal static unsafe class Native
{
    internal static byte* New(int size)
    {
        byte* block = (byte*)Module1.@new((uint)size);
        for (int i = 0; i < size; i++)
        {
            block[i] = 0;
        }
        return block;
    }

    internal static T* New<T>() where T : unmanaged => (T*)New(sizeof(T));

    internal static int Word(void* value, int offset) => *(int*)((byte*)value + offset);

    internal static void SetWord(void* value, int offset, int word) => *(int*)((byte*)value + offset) = word;

    /// <summary>
    /// Whether block was given back: a request of its size then gets it again.
    /// </summary>
    internal static bool Released(void* block, int size)
    {
        void* next = Module1.@new((uint)size);
        return next == block;
    }

    internal static std.basic_string<sbyte>* String(string text)
    {
        std.basic_string<sbyte>* str = New<std.basic_string<sbyte>>();
        Module1.Tidy(str, false, 0u);
        fixed (byte* bytes = Encoding.UTF8.GetBytes(text + "\0"))
        {
            Module1.AddAssign(str, (sbyte*)bytes);
        }
        return str;
    }

    internal static string Text(std.basic_string<sbyte>* str) => Module1.ToManagedString(str, true);

    internal static std.basic_string<char>* Wide(string text)
    {
        std.basic_string<char>* str = New<std.basic_string<char>>();
        Module1.Tidy(str, false, 0u);
        fixed (char* chars = text)
        {
            Module1.Grow(str, (uint)text.Length, false);
            Module1.Copy(Module1.Chars(str), chars, (uint)text.Length);
            Module1.SetSize(str, (uint)text.Length);
        }
        return str;
    }

    internal static string Text(std.basic_string<char>* str) => new string(Module1.Chars(str), 0, (int)Module1.Size(str));
}
