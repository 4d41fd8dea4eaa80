using System;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;

namespace Training.Section
{
	/// <summary>
	/// The winmm string command interface for sound and video files, and unique numbers for the
	/// aliases the files are opened under.
	/// </summary>
	public static class MCI
	{
		private static int playID = 0;

		[DllImport("winmm.dll", EntryPoint = "mciSendString")]
		public static extern int mciSendString(string strCommand, StringBuilder strReturn, int iReturnLength, IntPtr hwndCallback);

		public static int GetPlayID()
		{
			return Interlocked.Increment(ref playID);
		}
	}
}
