using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using EMFPlugIn;

namespace Explorer 
{
	/// <summary>
	/// Stand-in for Windows Explorer, the host that loads the handler: it hands FILE to a new
	/// ThumbnailProvider as an IStream, asks for a thumbnail of SIZE and saves it as OUT.png.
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

		/// <summary>
		/// Explorer's two calls on the handler; returns its bitmap handle, zero for no thumbnail.
		/// </summary>
		public static IntPtr GetThumbnail(byte[] bytes, int cx) {
			ThumbnailProvider provider = new ThumbnailProvider();
			((IInitializeWithStream)provider).Initialize(new ByteStream(bytes), 0);
			((IThumbnailProvider)provider).GetThumbnail(cx, out IntPtr hBitmap, out WTS_ALPHATYPE bitmapType);
			return hBitmap;
		}
	}
}
