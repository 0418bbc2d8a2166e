/*
 * Runs the bridge as a command-line client and prints every event it reports, then sends one
 * Motion event through the management object. Finally it prints the code and text the bridge gives
 * for the error named on the command line.
 */
using System;
using System.Threading;
using SeeTec.SDK;
using SeeTec.IVS;

namespace AD_SeetecNETBridge.Example
{
	/// <summary>
	/// Spielt den COM Klienten der Bruecke
	/// </summary>
	public static class Program
	{
		public static Int32 Main(String[] args)
		{
			if (args.Length < 3)
			{
				Console.Error.WriteLine("usage: dotnet run --project examples/SeetecNETBridge.Example -- <cooki> <live|sim> <ErrorCode>");
				return 1;
			}
			clsSeetecNETBridge objBridge = new clsSeetecNETBridge();
			// Int32.Parse throws on a non-numeric argument; this value comes back as the lID of
			// each reported event.
			objBridge.Cooki = Int32.Parse(args[0]);
			// Starts at zero, so each Wait blocks until the handler has released once for an
			// event.
			SemaphoreSlim objEvents = new SemaphoreSlim(0);
			objBridge.IVSEventDelegate += (lID, strType, strCauseID, strID, strSourceID, time) =>
			{
				Console.WriteLine($"{lID} {strType} {strCauseID} {strID} {strSourceID} {time:O}");
				objEvents.Release();
			};
			Console.WriteLine("SeeTec client version " + objBridge.GetSeetecClientVersion());
			VideoManagement objMan = (VideoManagement)objBridge.GetManagementObject(args[1] == "sim");
			if (args[1] == "sim")
			{
				// In sim mode, waits until the handler has printed two events before sending its
				// own.
				objEvents.Wait();
				objEvents.Wait();
			}
			objMan.SendIVSEvent(new IVSEventArgs { Type = "Motion" });
			// Enum.Parse throws unless the argument names an ErrorCode member, such as
			// AccessDenied.
			Error objError = new Error(Enum.Parse<ErrorCode>(args[2]));
			Console.WriteLine($"{objBridge.GetErrorCode(objError)}: {objBridge.GetErrorCodeString(objError)}");
			objBridge.Close();
			return 0;
		}
	}
}
