/*
 * Checks the handle slots and field readers that link native frame, drift-scan, data-file and
 * spectrum blocks to managed MIDAC and DataAnalysis objects. Each test allocates a block with
 * Native.New, writes words at fixed byte offsets, then reads them back through Module1 and
 * compares. The default-value asserts rely on these blocks starting zeroed. A slot must go through
 * InitHandle before GetTarget or SetTarget, and through FreeHandle when done.
 */
using System.Runtime.InteropServices;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.MIDAC;
using pwiz.vendor_api.Agilent;
using Xunit;

public unsafe class MidacTests
{
    /// <summary>
    /// These empty implementations give each typed slot an object whose identity Assert.Same can
    /// check.
    /// </summary>
    private class FrameInfo : IMidacFrameInfo { }

    private class DetailsSpec : IMidacMsDetailsSpec { }

    private class SpecData : IMidacSpecDataMs { }

    [Fact]
    public void SlotsHoldRetargetAndFreeTheirObjects()
    {
        // The slot is a native gcroot cell, and this test covers both InitHandle forms (with a
        // target and without one) as well as retargeting.
        gcroot<IMidacImsReader>* reader = Native.New<gcroot<IMidacImsReader>>();
        var first = new MidacImsReader();
        var second = new MidacImsReader();
        // InitHandle with an object creates the handle and points it at first in one step, so no
        // SetTarget is needed before reading it.
        Module1.InitHandle(reader, first);
        Assert.Same(first, Module1.GetTarget(reader));
        Module1.SetTarget(reader, second);
        Assert.Same(second, Module1.GetTarget(reader));
        Module1.FreeHandle(reader);
        // FreeHandle leaves the slot's first word zero, so the same cell can be initialised again
        // right after.
        Assert.Equal(0, *(int*)reader);
        // A slot initialised without an object reads back as null.
        Module1.InitHandle(reader);
        Assert.Null(Module1.GetTarget(reader));
        Module1.FreeHandle(reader);
        // The same InitHandle and FreeHandle pair accepts an er cell and leaves it zeroed too.
        er* other = Native.New<er>();
        Module1.InitHandle(other);
        Module1.FreeHandle(other);
        Assert.Equal(0, *(int*)other);

        // Each interface has its own slot overloads, and both orders are used here: an empty
        // InitHandle followed by SetTarget, and InitHandle given the target directly.
        gcroot<IMidacFrameInfo>* frameInfo = Native.New<gcroot<IMidacFrameInfo>>();
        var info = new FrameInfo();
        Module1.InitHandle(frameInfo);
        Module1.SetTarget(frameInfo, info);
        Assert.Same(info, Module1.GetTarget(frameInfo));
        Module1.FreeHandle(frameInfo);
        Module1.InitHandle(frameInfo, info);
        Assert.Same(info, Module1.GetTarget(frameInfo));
        Module1.FreeHandle(frameInfo);

        gcroot<IMidacMsDetailsSpec>* details = Native.New<gcroot<IMidacMsDetailsSpec>>();
        var spec = new DetailsSpec();
        Module1.InitHandle(details, spec);
        Assert.Same(spec, Module1.GetTarget(details));
        Module1.FreeHandle(details);
        Assert.Equal(0, *(int*)details);

        gcroot<IMidacSpecDataMs>* data = Native.New<gcroot<IMidacSpecDataMs>>();
        var specData = new SpecData();
        Module1.InitHandle(data);
        Module1.SetTarget(data, specData);
        Assert.Same(specData, Module1.GetTarget(data));
        Module1.FreeHandle(data);
        Assert.Equal(0, *(int*)data);
    }

    [Fact]
    public void FrameAsksItsReaderForDriftBinsOnce()
    {
        // The frame block holds the frame index at offset 4, the value cqg returns at offset 8 and
        // a reader slot at offset 12.
        FrameImpl* frame = Native.New<FrameImpl>();
        Native.SetWord(frame, 4, 1);
        Native.SetWord(frame, 8, 250);
        gcroot<IMidacImsReader>* slot = (gcroot<IMidacImsReader>*)((byte*)frame + 12);
        // The expected bins 1, 3 and 4 are the positions of the nonzero entries in 0, 9, 0, 4, 2.
        Module1.InitHandle(slot, new MidacImsReader(new[] { 3, 3 }, new[] { 0, 9, 0, 4, 2 }));
        std.vector<short>* bins = Module1.GetNonEmptyDriftBins(frame);
        // The vector keeps its begin pointer at offset 4 and its end pointer at offset 8, so the
        // element count is (end - begin) / sizeof(short) = 3.
        short* bin = (short*)Native.Word(bins, 4);
        Assert.Equal(3, (Native.Word(bins, 8) - (int)bin) / 2);
        Assert.Equal(new short[] { 1, 3, 4 }, new[] { bin[0], bin[1], bin[2] });

        // After the slot is retargeted to a different reader, the same vector and element buffer
        // come back, so the list is computed once and kept on the frame.
        Module1.SetTarget(slot, new MidacImsReader(new[] { 1 }, new[] { 1 }));
        Assert.True(Module1.GetNonEmptyDriftBins(frame) == bins);
        Assert.Equal((int)bin, Native.Word(bins, 4));
        Assert.Equal(1, Module1.GetFrameIndex(frame));
        Assert.Equal(250, Module1.cqg(frame));
        // The slot lives inside the frame block, so its handle is freed here explicitly.
        Module1.FreeHandle(slot);
    }

    [Fact]
    public void DriftScanReadsItsFields()
    {
        // The drift scan is filled with storage mode at 4, device type at 8, doubles at 64 and 72,
        // an int at 80 and a begin/end address pair at 88 and 92.
        DriftScanImpl* scan = Native.New<DriftScanImpl>();
        Native.SetWord(scan, 4, 2);
        Native.SetWord(scan, 8, 7);
        *(double*)((byte*)scan + 64) = 12.5;
        *(double*)((byte*)scan + 72) = 1034.25;
        Native.SetWord(scan, 80, 42);
        Native.SetWord(scan, 88, 0x2000);
        // The pair is 5 * sizeof(double) = 40 bytes apart, so crb reports 40 / 8 = 5.
        Native.SetWord(scan, 92, 0x2000 + 5 * sizeof(double));
        Assert.Equal(2, (int)Module1.GetMSStorageMode(scan));
        Assert.Equal(7, (int)Module1.GetDeviceType(scan));
        Assert.Equal(12.5, Module1.cqy(scan));
        Assert.Equal(1034.25, Module1.cqz(scan));
        Assert.Equal(42, Module1.cra(scan));
        Assert.Equal(5, Module1.crb(scan));
        // crc and crd return addresses inside the scan at offsets 84 and 104, not stored values.
        Assert.True((byte*)Module1.crc(scan) == (byte*)scan + 84);
        Assert.True((byte*)Module1.crd(scan) == (byte*)scan + 104);
    }

    [Fact]
    public void DataFileAndScanRecordReadTheirFields()
    {
        // coq follows the byte at offset 120: it is false while the block is zeroed and true once
        // that byte is 1.
        MidacDataImpl* data = Native.New<MidacDataImpl>();
        Assert.False(Module1.coq(data));
        *((byte*)data + 120) = 1;
        Assert.True(Module1.coq(data));
        Assert.True(Module1.cor(data));
        Assert.Equal(default(DeviceType), Module1.GetDeviceType(data));
        // These accessors return addresses of embedded members spaced 16 bytes apart, from offset
        // 16 to 80, so only their placement is checked.
        Assert.True((byte*)Module1.coy(data) == (byte*)data + 16);
        Assert.True((byte*)Module1.coz(data) == (byte*)data + 32);
        Assert.True((byte*)Module1.cpa(data) == (byte*)data + 48);
        Assert.True((byte*)Module1.cpb(data) == (byte*)data + 64);
        Assert.True((byte*)Module1.cox(data) == (byte*)data + 80);

        MidacScanRecord* record = Native.New<MidacScanRecord>();
        Assert.Equal(0.0, Module1.cpo(record));
        Assert.False(Module1.cpw(record) || Module1.cpx(record));
        Assert.True(Module1.cpy(record));
    }

    [Fact]
    public void SpectrumFilterAndSpectrumDataFields()
    {
        // CreateSpecFilter wraps one scan id in a mass-spectrum filter, and the boolean picks
        // profile-first when true and peak-first when false.
        IBDASpecFilter profile = Module1.CreateSpecFilter(31, true);
        Assert.Equal(new[] { 31 }, profile.ScanIds);
        Assert.Equal(SpecType.MassSpectrum, profile.SpectrumType);
        Assert.Equal(DesiredMSStorageType.ProfileElsePeak, profile.DesiredMSStorageType);
        Assert.Equal(DesiredMSStorageType.PeakElseProfile, Module1.CreateSpecFilter(31, false).DesiredMSStorageType);

        SpectrumImpl* spectrum = Native.New<SpectrumImpl>();
        var data = new BDASpecData { ScanId = 31, MSLevelInfo = MSLevel.MSMS, MSScanType = (Agilent.MassSpectrometry.DataAnalysis.MSScanType)16 };
        // Offset 4 of the spectrum holds a GCHandle to data, so the getters read the live object:
        // changing MSLevelInfo afterwards turns level 2 into 1, which maps MSMS to 2 and MS to 1.
        GCHandle handle = GCHandle.Alloc(data);
        Native.SetWord(spectrum, 4, (int)GCHandle.ToIntPtr(handle));
        Assert.Equal(31, Module1.GetScanId(spectrum));
        Assert.Equal(2, Module1.GetMSLevel(spectrum));
        Assert.Equal(16, (int)Module1.GetMSScanType(spectrum));
        data.MSLevelInfo = MSLevel.MS;
        Assert.Equal(1, Module1.GetMSLevel(spectrum));
        // GCHandle.Alloc keeps data reachable until Free is called.
        handle.Free();
    }
}
