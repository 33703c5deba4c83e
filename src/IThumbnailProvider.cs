/*
 * Declares the COM interface a caller uses to request a thumbnail bitmap handle of size cx, plus
 * the alpha-type values it reports.
 */
using System;
using System.Runtime.InteropServices;

namespace EMFPlugIn 
{
	[ComVisible(true), Guid("e357fccd-a995-4576-b01f-234630154e96"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IThumbnailProvider 
	{
		void GetThumbnail(int cx, out IntPtr hBitmap, out WTS_ALPHATYPE bitmapType);
	}

	public enum WTS_ALPHATYPE 
	{
		WTSAT_UNKNOWN, WTSAT_RGB, WTSAT_ARGB
	}
}
