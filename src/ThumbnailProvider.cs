/*
 * Produces thumbnails for images read from a COM stream. Initialize stores the stream, and
 * GetThumbnail then copies it into memory through GetStreamContents, decodes it, scales it to fit
 * cx and returns a GDI bitmap handle.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Drawing;

namespace EMFPlugIn 
{
	/// <summary>
	/// Explorer's thumbnail handler for EMF files.
	/// </summary>
	[Guid("97e9072f-057f-4678-bbfc-b01249130a50"), ClassInterface(ClassInterfaceType.None), ProgId("EmfPlugIn.ThumbnailProvider"), ComVisible(true)]
	public class ThumbnailProvider : IThumbnailProvider, IInitializeWithStream 
	{
		private Image.GetThumbnailImageAbort abortCallback;
		private System.Runtime.InteropServices.ComTypes.IStream BaseStream { get; set; }
	
		/// <summary>
		/// This must run before GetThumbnail; otherwise GetStreamContents returns null and no
		/// thumbnail is produced.
		/// </summary>
		public void Initialize(System.Runtime.InteropServices.ComTypes.IStream stream, int grfMode) {
			this.BaseStream = stream;
		}
		
		public void GetThumbnail(int cx, out IntPtr hBitmap, out WTS_ALPHATYPE bitmapType) {
			// The caller gets these defaults if any step throws, because the catch below swallows
			// every exception.
			hBitmap = IntPtr.Zero;
			bitmapType = WTS_ALPHATYPE.WTSAT_UNKNOWN;
			
			try {
				using (Image image = Image.FromStream(this.GetStreamContents())) {
					int width;
					int height;
					// The longer side becomes cx and the aspect ratio is kept: 400x200 with cx 100
					// gives 100x50. Square images take the else branch.
					if (image.Width > image.Height) {
						width = cx;
						height = (image.Height * cx) / image.Width;
					}
					else {
						height = cx;
						width = (image.Width * cx) / image.Height;
					}
				
					using (Image thumbnail = image.GetThumbnailImage(width, height, this.abortCallback, IntPtr.Zero)) {
						using (Bitmap tempImage = new Bitmap(thumbnail)) {
							// Transparent areas are filled with white in the returned handle.
							hBitmap = tempImage.GetHbitmap(Color.White);
						}
					}
				}
			}
			catch { }
		}

		private Stream GetStreamContents() {
			if (this.BaseStream == null) 
				return null;
			
			System.Runtime.InteropServices.ComTypes.STATSTG stat;
			this.BaseStream.Stat(out stat, 1);
			// Reads the whole stream into a buffer sized from Stat.
			byte[] buffer = new byte[stat.cbSize];
			MemoryStream mStream = new MemoryStream();
			IntPtr bytesRead = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(ulong)));
			try {
				// Each Read asks for the bytes still missing. The loop stops when a read returns
				// zero bytes or the buffer's size has been copied.
				do {
					this.BaseStream.Read(buffer, buffer.Length - (int)mStream.Length, bytesRead);
					mStream.Write(buffer, 0, Marshal.ReadInt32(bytesRead));
				} while (Marshal.ReadInt32(bytesRead) > 0 && mStream.Length < buffer.Length);
			}
			finally {
				Marshal.FreeCoTaskMem(bytesRead);
			}
			
			// The stream is rewound so Image.FromStream decodes from the start.
			mStream.Position = 0;

			return mStream;
		}
	}
}
