// Native objects of the 32-bit process, laid out as there: every pointer inside them is a 32-bit word.
using System.Runtime.InteropServices;

namespace std
{
    /// <summary>
    /// Has no fields; it carries a type but no layout.
    /// </summary>
    internal struct _Bool_struct { }
    /// <summary>
    /// One word: the proxy pointer that OrphanAll reads.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _Container_base12 { }
    /// <summary>
    /// Two words; the one at offset 4 heads the list of registered iterators.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct _Container_proxy { }
    /// <summary>
    /// Word 0 names the iterator's proxy and is zero once orphaned. Word 4 links to the next
    /// iterator in that proxy's list.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct _Iterator_base12 { }
    /// <summary>
    /// Has no fields, like the other tag structs below.
    /// </summary>
    internal struct _Nonscalar_ptr_iterator_tag { }
    internal struct _Scalar_ptr_iterator_tag { }
    /// <summary>
    /// Link words sit at 0 and 4, then the char pointer at offset 8, which Assign copies and
    /// GetPointer-style reads use.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct _String_const_iterator<T> { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct _String_iterator<T> { }
    internal struct allocator<T> { }
    /// <summary>
    /// A single word holding the address of the string being appended to.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct back_insert_iterator<T> { }
    /// <summary>
    /// The get area sits at 4, 8 and 12, the put area at 16, 20 and 24, and the owned locale
    /// pointer at 56.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 60)] internal struct basic_streambuf<T> { }
    /// <summary>
    /// 72 bytes; dj has the same size and is torn down through this type.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct basic_stringbuf<T> { }
    /// <summary>
    /// Offset 4 holds inline chars or a block pointer, with the size at 20, the capacity at 24 and
    /// the allocator at 28. A capacity of 16 or more means the block form.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct basic_string<T> { }
    [StructLayout(LayoutKind.Sequential, Size = 72)] internal struct dj { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct dp { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct dq { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct ds { }
    /// <summary>
    /// dt's element pointer is read at offset 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct dt { }
    /// <summary>
    /// AddOffset moves du's word at offset 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct du { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct dv { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct dw { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct eg { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct eh { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ei { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct ej { }
    /// <summary>
    /// The first, last and end-of-storage pointers sit at 4, 8 and 12, and DestroyVector frees and
    /// zeroes them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct es { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct et { }
    /// <summary>
    /// Message pointer at offset 4 and its ownership byte at 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct exception { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ff { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct fo { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct fp { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct fq { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct fr { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct fs { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ft { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct fu { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct fv { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct fw { }
    internal struct gc { }
    internal struct gd { }
    internal struct ge { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct hc { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct hd { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct he { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct hf { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct hg { }
    internal struct hx { }
    internal struct hy { }
    internal struct input_iterator_tag { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct invalid_argument { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct iu { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct iv { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct iw { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ix { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct jb { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct jc { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct jd { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct je { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct logic_error { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct out_of_range { }
    internal struct output_iterator_tag { }
    internal struct random_access_iterator_tag { }
    /// <summary>
    /// Holds first at 4, last at 8 and end at 12; Size and IsEmpty read only first and last.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct vector<T> { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct runtime_error { }
    [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct system_error { }
    internal struct fx { internal struct _Node { } }
    internal struct fz { internal struct _Node { } }
    /// <summary>
    /// A facet keeps its use count at offset 4, which ReleaseFacet lowers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct locale { [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct facet { } }
    internal struct ios_base { [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct failure { } }
}

namespace boost
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct dx { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct dy { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct eb { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ec { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ee { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ji { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct jj { }
    /// <summary>
    /// Has no fields, so sizeof(boost.ez) is 1, and that sets the step AddOffset applies per
    /// element.
    /// </summary>
    internal struct ez { }
    internal struct hj { }
    internal struct hu { }
}

namespace boost.detail
{
    /// <summary>
    /// One word pointing to the counter block, zero when nothing is shared.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct shared_count { }
    /// <summary>
    /// Use count at 4, weak count at 8 and owned object pointer at 12.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct sp_counted_base { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct ie { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct ig { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct ih { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct jk { }
}

namespace boost.exception_detail
{
    /// <summary>
    /// Has no fields; the teardown overloads for these types only forward to the base exception.
    /// </summary>
    internal struct clone_base { }
    internal struct gf { }
    internal struct gh { }
    internal struct gj { }
    internal struct gl { }
    internal struct gn { }
    internal struct gp { }
    internal struct gr { }
    internal struct gt { }
    internal struct gv { }
    internal struct gx { }
    internal struct hk { }
    internal struct hm { }
    internal struct ho { }
    internal struct hq { }
    internal struct hs { }
    internal struct hz { }
    internal struct ib { }
    internal struct ij { }
    internal struct ir { }
    internal struct iy { }
    internal struct jf { }
}

namespace boost.algorithm
{
    /// <summary>
    /// Eight bytes of inline chars or a block pointer in word 0, followed by the char count at
    /// offset 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct hi { }
}

namespace boost.date_time
{
    internal struct gz { }
    internal struct ha { }
    internal struct hb { }
}

namespace boost.io
{
    internal struct jh { }
}

namespace pwiz.vendor_api.Agilent
{
    internal enum MSScanType { }
    internal enum DeviceType { }
    internal enum MSStorageMode { }
    internal struct Transition { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct SpectrumImpl { }
    [StructLayout(LayoutKind.Sequential, Size = 40)] internal struct FrameImpl { }
    [StructLayout(LayoutKind.Sequential, Size = 120)] internal struct DriftScanImpl { }
    [StructLayout(LayoutKind.Sequential, Size = 124)] internal struct MidacDataImpl { }
    internal struct MidacScanRecord { }
}

[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct er { }
/// <summary>
/// One word storing a GCHandle value, which GetTarget turns back into an object.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct gcroot<T> { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct dz { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct ea { }
