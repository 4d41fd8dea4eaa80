using System;
using System.IO.Ports;
using System.Reflection;
using System.IO;
namespace Device.ELNERIO
{
    public class DisposablePort:System.IO.Ports.SerialPort
	{
		protected override void Dispose(bool disposing)
		{
			// Reads SerialPort's private internalSerialStream field through reflection, so the
			// stream can be disposed directly. Mono's SerialPort has no such field; its base
			// Dispose closes the stream.
			Stream stream = (Stream)typeof(SerialPort).GetField("internalSerialStream", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(this);
			if (stream != null)
			{
				// Errors while closing the stream are ignored, so base.Dispose still runs.
				try
				{
					stream.Dispose();
				}
				catch
				{
				}
			}
			base.Dispose(disposing);
			GC.Collect();
		}
	}
}
