using System;
using System.Text;
using Agilent.MassSpectrometry.MIDAC;
using pwiz.vendor_api.Agilent;

// Calls the reader as its callers do: a native string, a spectrum filter and an IMS frame.
internal static unsafe class Program
{
    private static void Main(string[] args)
    {
        string first = args.Length > 0 ? args[0] : "drift tube";
        string second = args.Length > 1 ? args[1] : " ion mobility frame";

        // A string object from the native heap, emptied as its constructor does.
        std.basic_string<sbyte>* text = (std.basic_string<sbyte>*)Module1.@new((uint)sizeof(std.basic_string<sbyte>));
        Module1.Tidy(text, false, 0u);
        foreach (string part in new[] { first, second })
        {
            fixed (byte* bytes = Encoding.UTF8.GetBytes(part + "\0"))
            {
                Module1.AddAssign(text, (sbyte*)bytes);
            }
        }
        Console.WriteLine($"string: \"{Module1.ToManagedString(text, true)}\", length {Module1.Size(text)}");
        Module1.Tidy(text, true, 0u);
        Module1.delete(text);

        var filter = Module1.CreateSpecFilter(first.Length, true);
        Console.WriteLine($"filter: scans {string.Join(",", filter.ScanIds)}, {filter.SpectrumType}, {filter.DesiredMSStorageType}");

        // Frame index 1 asks the reader for frame number 2.
        var reader = new MidacImsReader(new[] { 5, 0, 7 }, new[] { 0, second.Length, 0, 0, first.Length });
        FrameImpl* frame = (FrameImpl*)Module1.@new((uint)sizeof(FrameImpl));
        *(int*)((byte*)frame + 4) = 1;
        *(std.vector<short>*)((byte*)frame + 24) = default;
        Module1.InitHandle((gcroot<IMidacImsReader>*)((byte*)frame + 12), reader);
        std.vector<short>* bins = Module1.GetNonEmptyDriftBins(frame);
        short* bin = (short*)*(int*)((byte*)bins + 4);
        Console.Write($"frame {Module1.GetFrameIndex(frame)} drift bins:");
        for (; bin != (short*)*(int*)((byte*)bins + 8); bin++)
        {
            Console.Write($" {*bin}");
        }
        Console.WriteLine();
        Module1.FreeHandle((gcroot<IMidacImsReader>*)((byte*)frame + 12));
    }
}
