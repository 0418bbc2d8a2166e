/*
 * Checks the bridge from the client side by attaching a handler, getting a management object in
 * simulation or live mode, and asserting what reaches the handler. Other checks cover the error
 * code and text, Close, and unique COM dispatch IDs.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using AD_SeetecNETBridge;
using SeeTec.IVS;
using SeeTec.SDK;
using Xunit;

public class clsSeetecNETBridgeTests
{
	[Fact]
	public void SimulationSendsTimerEventWithCooki()
	{
		clsSeetecNETBridge objBridge = new clsSeetecNETBridge();
		objBridge.Cooki = 7;
		Int32 lIDCaller = 0;
		ManualResetEventSlim objFired = new ManualResetEventSlim();
		objBridge.IVSEventDelegate += (lID, _, _, _, _, _) => { lIDCaller = lID; objFired.Set(); };
		objBridge.GetManagementObject(true);
		// Nothing is sent here, so the test waits up to ten seconds for the simulation to report
		// an event on its own.
		Assert.True(objFired.Wait(10000));
		Assert.Equal(7, lIDCaller);
	}

	[Fact]
	public void LiveForwardsEventWithCooki()
	{
		clsSeetecNETBridge objBridge = new clsSeetecNETBridge();
		objBridge.Cooki = 3;
		String strEvent = null;
		// Joins all six arguments into one string, so a single assert checks their order and
		// format.
		objBridge.IVSEventDelegate += (lID, strType, strCauseID, strID, strSourceID, time) => strEvent = $"{lID} {strType} {strCauseID} {strID} {strSourceID} {time:O}";
		IVSEventArgs objArgs = new IVSEventArgs { Type = "Motion", CauseID = Guid.NewGuid(), SourceID = Guid.NewGuid() };
		((VideoManagement)objBridge.GetManagementObject(false)).SendIVSEvent(objArgs);
		// Expects cooki 3 first, then the type and the cause, event and source Guids, then the
		// time in round-trip format.
		Assert.Equal($"3 Motion {objArgs.CauseID} {objArgs.ID} {objArgs.SourceID} {objArgs.Time:O}", strEvent);
		Assert.Equal("5.4.1", objBridge.GetSeetecClientVersion());
		// Collects every DispId on the interface members; the next assert fails if any two share a
		// value.
		Int32[] aiDispIds = typeof(I_SeetecNETBridge).GetMembers().Select(m => m.GetCustomAttribute<DispIdAttribute>()).Where(d => d != null).Select(d => d.Value).ToArray();
		Assert.Equal(aiDispIds.Length, aiDispIds.Distinct().Count());
	}

	[Fact]
	public void ErrorGivesCodeAndEnglishText()
	{
		clsSeetecNETBridge objBridge = new clsSeetecNETBridge();
		Error objError = new Error(ErrorCode.AccessDenied);
		Assert.Equal(ErrorCode.AccessDenied, objBridge.GetErrorCode(objError));
		Assert.Equal("Access was denied.", objBridge.GetErrorCodeString(objError));
	}

	[Fact]
	public void CloseReleasesManagement()
	{
		clsSeetecNETBridge objBridge = new clsSeetecNETBridge();
		VideoManagement objMan = (VideoManagement)objBridge.GetManagementObject(false);
		// Sent before any handler is attached, so it is not counted.
		objMan.SendIVSEvent(new IVSEventArgs());
		Int32 iEvents = 0;
		objBridge.IVSEventDelegate += (_, _, _, _, _, _) => iEvents++;
		objBridge.Close();
		objMan.SendIVSEvent(new IVSEventArgs());
		Assert.Equal(0, iEvents);
		// After Close, even simulation mode gets no management object.
		Assert.Null(objBridge.GetManagementObject(true));
	}
}
