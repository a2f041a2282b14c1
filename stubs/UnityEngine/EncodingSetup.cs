// Part of the stand-in for the Unity engine, written for this project (not Unity's source):
// the Mono runtime under Unity has the GBK code page, so it is registered when this library loads.
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
	internal static class EncodingSetup
	{
#pragma warning disable CA2255 // a library's initializer is what is wanted here
		[ModuleInitializer]
		internal static void Register()
		{
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
		}
	}
}
