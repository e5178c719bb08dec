// Stand-in for the sound devices of AudioLibrary and of LumiSoft.Net.Media (stubs/LumiSoft.Net builds
// this file with LUMISOFT), which no registry serves. A sound card is a device: one output device
// takes the samples written to it, one input device gives silence at its format's byte rate.
using System;

#if LUMISOFT
namespace LumiSoft.Net.Media
#else
namespace AudioLibrary
#endif
{
    public class AudioOutDevice
    {
    }

    public class AudioInDevice
    {
    }

    public class AudioOut : IDisposable
    {
        public static AudioOutDevice[] Devices { get; } = { new AudioOutDevice() };

        public AudioOut(AudioOutDevice device, int samplesPerSec, int bitsPerSample, int channels)
        {
        }

        /// <summary>
        /// Takes the samples; the stand-in device has no speaker to send them to.
        /// </summary>
        public void Write(byte[] buffer, int offset, int count)
        {
        }

        public void Dispose()
        {
        }
    }

    public class AudioIn : IDisposable
    {
        private readonly DateTime started = DateTime.UtcNow;
        private readonly int bytesPerSecond;
        private long read;

        public static AudioInDevice[] Devices { get; } = { new AudioInDevice() };

        public AudioIn(AudioInDevice device, int samplesPerSec, int bitsPerSample, int channels)
        {
            bytesPerSecond = samplesPerSec * bitsPerSample / 8 * channels;
        }

        /// <summary>
        /// Bytes captured since the device opened and not read yet.
        /// </summary>
        public int Available
        {
            get { return (int)Math.Min(int.MaxValue, (long)((DateTime.UtcNow - started).TotalSeconds * bytesPerSecond) - read); }
        }

        /// <summary>
        /// Reads up to count bytes of silence; returns how many were read.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            int n = Math.Min(count, Available);
            Array.Clear(buffer, offset, n);
            read += n;
            return n;
        }

        public void Dispose()
        {
        }
    }
}
