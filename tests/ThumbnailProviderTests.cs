/*
 * Runs ThumbnailProvider through Program.GetThumbnail on PNGs built in code, checking the
 * thumbnail size and the zero handle on failure.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using Explorer;
using Xunit;

namespace EMFPlugIn.Tests 
{
	/// <summary>
	/// Plays Explorer's part on ThumbnailProvider, with pictures made in code.
	/// </summary>
	public class ThumbnailProviderTests 
	{
		/// <summary>
		/// Expects the longer side scaled to cx with the aspect kept: 400x200 at 256 gives 256x128,
		/// and 100x200 at 128 gives 64x128.
		/// </summary>
		[Theory]
		[InlineData(400, 200, 256, 256, 128)]
		[InlineData(100, 200, 128, 64, 128)]
		public void LongerSideGetsCx(int width, int height, int cx, int thumbnailWidth, int thumbnailHeight) {
			MemoryStream png = new MemoryStream();
			using (Bitmap picture = new Bitmap(width, height)) {
				picture.Save(png, ImageFormat.Png);
			}
			using (Image thumbnail = Image.FromHbitmap(Program.GetThumbnail(png.ToArray(), cx))) {
				Assert.Equal(new Size(thumbnailWidth, thumbnailHeight), thumbnail.Size);
			}
		}

		[Fact]
		public void NoStreamOrNoPictureGivesZeroHandle() {
			// Without an Initialize call the provider has no stream to read.
			new ThumbnailProvider().GetThumbnail(256, out IntPtr hBitmap, out _);
			Assert.Equal(IntPtr.Zero, hBitmap);
			// Sixteen zero bytes hold no decodable picture.
			Assert.Equal(IntPtr.Zero, Program.GetThumbnail(new byte[16], 256));
		}
	}
}
