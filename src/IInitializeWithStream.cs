using System.Runtime.InteropServices;

namespace EMFPlugIn 
{
	/// <summary>
	/// COM interface Explorer calls to hand the file over as a stream; the interface ID must match
	/// the shell's definition.
	/// </summary>
	[ComVisible(true), Guid("b824b49d-22ac-4161-ac8a-9916e8fa3f7f"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IInitializeWithStream 
	{
		void Initialize(System.Runtime.InteropServices.ComTypes.IStream stream, int grfMode);
	}
}
