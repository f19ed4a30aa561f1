// Stand-in for the Mp3Lib library, which is not served: only the clip length that the player
// list reads, measured from the file's MPEG frames by NLayer.
using NLayer;

namespace Mp3Lib
{
    public class Mp3File
    {
        public Mp3File(string fileName)
        {
            Audio = new Mp3Audio(fileName);
        }

        public Mp3Audio Audio { get; private set; }
    }

    public class Mp3Audio
    {
        public Mp3Audio(string fileName)
        {
            using (MpegFile file = new MpegFile(fileName))
            {
                Duration = file.Duration.TotalSeconds;
            }
        }

        /// <summary>Length of the clip in seconds.</summary>
        public double Duration { get; private set; }
    }
}
