/*
 * Hands a file's bytes to ThumbnailProvider through Initialize, then calls GetThumbnail and saves
 * the returned bitmap as a PNG, printing its size. The handler only ever sees ByteStream, which
 * yields at most 100 bytes per Read and reports only the size from Stat.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices.ComTypes;
using EMFPlugIn;

namespace Explorer 
{
	/// <summary>
	/// Stand-in for Windows Explorer, the host: hands FILE to ThumbnailProvider, saves the thumbnail.
	/// </summary>
	public static class Program 
	{
		public static int Main(string[] args) {
			IntPtr hBitmap = GetThumbnail(File.ReadAllBytes(args[0]), int.Parse(args[1]));
			if (hBitmap == IntPtr.Zero) {
				Console.WriteLine("No thumbnail");
				return 1;
			}
			using (Image thumbnail = Image.FromHbitmap(hBitmap)) {
				thumbnail.Save(args[2], ImageFormat.Png);
				Console.WriteLine(thumbnail.Width + "x" + thumbnail.Height);
			}
			return 0;
		}

		public static IntPtr GetThumbnail(byte[] bytes, int cx) {
			IInitializeWithStream provider = new ThumbnailProvider();
			provider.Initialize(new ByteStream(bytes), 0);
			((IThumbnailProvider)provider).GetThumbnail(cx, out IntPtr hBitmap, out _);
			return hBitmap;
		}
	}

	/// <summary>
	/// The IStream Explorer hands the handler, over a file's bytes, 100 at most a Read.
	/// </summary>
	public class ByteStream : IStream 
	{
		private byte[] bytes;
		private int position;

		public ByteStream(byte[] bytes) {
			this.bytes = bytes;
		}

		public void Read(byte[] pv, int cb, IntPtr pcbRead) {
			int count = Math.Min(Math.Min(cb, 100), this.bytes.Length - this.position);
			Array.Copy(this.bytes, this.position, pv, 0, count);
			this.position += count;
			System.Runtime.InteropServices.Marshal.WriteInt32(pcbRead, count);
		}

		public void Stat(out STATSTG pstatstg, int grfStatFlag) {
			pstatstg = new STATSTG { cbSize = this.bytes.Length };
		}

		public void Write(byte[] pv, int cb, IntPtr pcbWritten) { throw new NotSupportedException(); }
		public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition) { throw new NotSupportedException(); }
		public void SetSize(long libNewSize) { throw new NotSupportedException(); }
		public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten) { throw new NotSupportedException(); }
		public void Commit(int grfCommitFlags) { throw new NotSupportedException(); }
		public void Revert() { throw new NotSupportedException(); }
		public void LockRegion(long libOffset, long cb, int dwLockType) { throw new NotSupportedException(); }
		public void UnlockRegion(long libOffset, long cb, int dwLockType) { throw new NotSupportedException(); }
		public void Clone(out IStream ppstm) { throw new NotSupportedException(); }
	}
}
