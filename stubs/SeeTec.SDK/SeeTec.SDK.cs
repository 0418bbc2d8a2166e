// Stand-in for SeeTec's video management SDK (SeeTec.SDK.dll), which talks to a server that commands cameras.
// It holds only what the bridge calls; VideoManagement.SendIVSEvent plays the server reporting an event.
using System;

namespace SeeTec.IVS
{
	public class IVSEventArgs
	{
		public String Type = "IVSEvent";
		public Guid CauseID;
		public Guid ID = Guid.NewGuid();
		public Guid SourceID;
		public DateTime Time = DateTime.Now;

		public override String ToString()
		{
			return Type;
		}
	}

	public enum ErrorCode
	{
		NotConnected,
		AccessDenied,
		Timeout
	}

	public class Error
	{
		public readonly ErrorCode Code;

		public Error(ErrorCode code)
		{
			Code = code;
		}

		public override String ToString()
		{
			switch (Code)
			{
				case ErrorCode.NotConnected: return "There is no connection to the server.";
				case ErrorCode.AccessDenied: return "Access was denied.";
				default: return "The server did not answer in time.";
			}
		}
	}
}

namespace SeeTec.SDK
{
	public interface IVideoManagement: IDisposable
	{
		event Action<SeeTec.IVS.IVSEventArgs> IVSEvent;
	}

	public class VideoManagement: IVideoManagement
	{
		public event Action<SeeTec.IVS.IVSEventArgs> IVSEvent;

		public void SendIVSEvent(SeeTec.IVS.IVSEventArgs args)
		{
			IVSEvent?.Invoke(args);
		}

		public void Dispose()
		{
			IVSEvent = null;
		}
	}

	public static class Factory
	{
		public static IVideoManagement GetIVideoManagement()
		{
			return new VideoManagement();
		}
	}
}
