using System;
using System.Runtime.InteropServices.ComTypes;

namespace Explorer 
{
	/// <summary>
	/// Stand-in for the IStream Explorer hands the handler: a file's bytes, read from a position.
	/// </summary>
	public class ByteStream : IStream 
	{
		private byte[] bytes;
		private int position;

		public ByteStream(byte[] bytes) {
			this.bytes = bytes;
		}

		public void Read(byte[] pv, int cb, IntPtr pcbRead) {
			int count = Math.Min(cb, this.bytes.Length - this.position);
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
