// Stand-in for Agilent's MassHunter data access (Agilent.MassSpectrometry.DataAnalysis), which is
// not to be had here: the spectrum filter and the spectrum data that the reader uses, nothing else.
namespace Agilent.MassSpectrometry.DataAnalysis
{
    public enum SpecType { MassSpectrum }

    public enum DesiredMSStorageType { ProfileElsePeak, PeakElseProfile }

    public enum MSLevel { MS, MSMS }

    public enum MSScanType { }

    public interface IBDASpecFilter
    {
        int[] ScanIds { get; set; }
        SpecType SpectrumType { get; set; }
        DesiredMSStorageType DesiredMSStorageType { get; set; }
    }

    public class BDASpecFilter : IBDASpecFilter
    {
        public int[] ScanIds { get; set; }
        public SpecType SpectrumType { get; set; }
        public DesiredMSStorageType DesiredMSStorageType { get; set; }
    }

    public interface IBDASpecData
    {
        int ScanId { get; }
        MSLevel MSLevelInfo { get; }
        MSScanType MSScanType { get; }
    }

    public class BDASpecData : IBDASpecData
    {
        public int ScanId { get; set; }
        public MSLevel MSLevelInfo { get; set; }
        public MSScanType MSScanType { get; set; }
    }
}
