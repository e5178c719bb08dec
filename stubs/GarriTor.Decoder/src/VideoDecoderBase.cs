using System;

namespace GarriTor.Decoder
{
	/// <summary>
	/// Stand-in for the GarriTor media library's video decoder base (a codec, which no served package
	/// gives here): Init takes the first chunk of the stream, Decode gives one RGB24 picture or null.
	/// </summary>
	public abstract class VideoDecoderBase : IDisposable
	{
		public int InputWidth { get; protected set; }
		public int InputHeight { get; protected set; }

		public abstract bool Init(byte[] data);
		public abstract byte[] Decode(byte[] data);

		public virtual void Dispose()
		{
		}
	}
}
