// Stand-in for Agilent's MIDAC ion-mobility readers (Agilent.MassSpectrometry.MIDAC), which are not
// to be had here: the interfaces that the reader holds, and an IMS reader over frames handed to it.
namespace Agilent.MassSpectrometry.MIDAC
{
    public interface IMidacImsReader
    {
        short[] NonEmptyDriftBins(int frameNumber);
    }

    public interface IMidacFrameInfo { }

    public interface IMidacMsDetailsSpec { }

    public interface IMidacSpecDataMs { }

    /// <summary>
    /// Holds, for each frame, the ion count of every drift bin.
    /// </summary>
    public class MidacImsReader : IMidacImsReader
    {
        private readonly int[][] frames;

        public MidacImsReader(params int[][] frames)
        {
            this.frames = frames;
        }

        /// <summary>
        /// The drift bins, counted from 0, whose counts are not zero in the frame frameNumber
        /// (frames are counted from 1).
        /// </summary>
        public short[] NonEmptyDriftBins(int frameNumber)
        {
            int[] counts = frames[frameNumber - 1];
            var bins = new System.Collections.Generic.List<short>();
            for (int bin = 0; bin < counts.Length; bin++)
            {
                if (counts[bin] != 0)
                {
                    bins.Add((short)bin);
                }
            }
            return bins.ToArray();
        }
    }
}
