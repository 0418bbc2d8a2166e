using System;
using System.Timers;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using SeeTec.SDK;
using SeeTec.IVS;

namespace AD_SeetecNETBridge
{
	/// <summary>
	///Implementiert eine COM kompatible Bruecke für die Seetec.NET Engine Bibliothek
	/// </summary>
	[Guid("639EFB2B-EB8A-11D7-8186-00027800DF97")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface I_SeetecNETBridgeEvents
	{
		[DispId(clsSeetecNETBridge.DISPID_IVSEVENTDELEGATE)]
		void IVSEventDelegate(Int32 v_lIDCaller, String v_strType, String v_strCauseID, String v_strID, String v_strSourceID, DateTime v_Time);
	}

	public delegate void I_SeetecNETBridgeEvents_IVSEventDelegate(Int32 v_lIDCaller, String v_strType, String v_strCauseID, String v_strID, String v_strSourceID, DateTime v_Time);

	[Guid("8EDAD650-EB8A-11D7-8186-00027800DF97")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface I_SeetecNETBridge
	{
		[DispId(clsSeetecNETBridge.DISPID_GETMANAGEMENTOBJECT)]
		IVideoManagement GetManagementObject(bool bSimulation);
		[DispId(clsSeetecNETBridge.DISPID_GETERRORCODE)]
		ErrorCode GetErrorCode(Error v_objError);
		[DispId(clsSeetecNETBridge.DISPID_GETERRORCODESTRING)]
		String GetErrorCodeString(Error v_objError);
		[DispId(clsSeetecNETBridge.DISPID_SEETECCLIENTVERSION)]
		String GetSeetecClientVersion();
		[DispId(clsSeetecNETBridge.DISPID_COOKI)]
		Int32 Cooki { get; set; }
		[DispId(clsSeetecNETBridge.DISPID_CLOSE)]
		void Close();
	}

	/// <summary>
	/// This wraps the managed implementation and adds the COM compatibility methods
	/// Darauf aufbauend wird das managed COM-Interface beschrieben und implementiert
	/// </summary>
	[Guid("4D2BE30C-EB8A-11D7-8186-00027800DF97")]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("AD-SeetecNETBridge.pidSeetecNETBridge")]
	[ComSourceInterfaces(typeof(I_SeetecNETBridgeEvents))]
	[ComVisible(true)]
	public class clsSeetecNETBridge: I_SeetecNETBridge
	{
		/// <summary>
		/// GetSeetecClientVersion returns this constant; it is not read from the engine.
		/// </summary>
		internal const string m_strSeetecClientVersion = "5.4.1";
		internal const System.Int32 DISPID_GETMANAGEMENTOBJECT = 1;
		internal const System.Int32 DISPID_GETERRORCODE = 0x00000002;
		internal const System.Int32 DISPID_GETERRORCODESTRING = 0x00000003;
		internal const System.Int32 DISPID_SEETECCLIENTVERSION = 0x00000004;
		internal const System.Int32 DISPID_COOKI = 0x00000006;
		internal const System.Int32 DISPID_CLOSE = 0x00000005;
		internal const System.Int32 DISPID_IVSEVENTDELEGATE = 21001;

		private Int32 m_iCooki = 0;

		private Timer m_tTimer = null;

		/// <summary>
		/// Field initializers run before the constructor body, so the management object already
		/// exists when the constructor subscribes to its IVSEvent.
		/// </summary>
		private IVideoManagement m_objMan = Factory.GetIVideoManagement();

		/// <summary>
		/// Gibt das interne Videomanagement frei und setzt
		/// die Referenz auf null.
		/// </summary>
		public void Close ()
		{
			// A second Close throws a NullReferenceException, because m_objMan is already null.
			m_objMan.Dispose();
			m_objMan = null;
		}

		/// <summary>
		/// Der parameterlose Konstruktor durch den Klient - typischerweise bei COM Einbindungen
		/// </summary>
		public clsSeetecNETBridge()
		{
			m_objMan.IVSEvent += onIVSEvent;
		}

		/// <summary>
		/// Liefert die vorhandene {@link SeeTec.SDK.IVideoManagement} Referenz
		/// </summary>
		/// <param name="bSimulation">True für ein simuliertes Management
		/// </param>
		/// <returns> The managment object
		/// </returns>
		public IVideoManagement GetManagementObject(bool bSimulation)
		{
			if (bSimulation)
			{
				if (m_objMan != null)
				{
					// The timer only starts while the management object exists, so after Close a
					// simulation request returns null and fires nothing.
					this.InitTimer();
				}
			}
			return m_objMan;
		}

		/// <summary>
		/// Liefert für einen Fehler einen ErrorCode, welcher an das Clientfenster gemeldet werden muss.
		/// </summary>
		/// <param name="v_objError"> Der aufgetretene {@linkplain SeeTec.IVS.Error}
		/// </param>
		/// <returns> Der entsprechende {@link SeeTec.IVS.ErrorCode}
		/// </returns>
		public ErrorCode GetErrorCode(Error v_objError)
		{
			// A null v_objError throws a NullReferenceException here and in GetErrorCodeString.
			return v_objError.Code;
		}

		/// <summary>
		/// Liefert für einen Fehler die ToString Methode (englische Übersetzung).
		/// </summary>
		/// <param name="v_objError"> Der aufgetretene Fehler
		/// </param>
		/// <returns> Die englische (!) Fehlerbeschreibung
		/// </returns>
		public String GetErrorCodeString(Error v_objError)
		{
			return v_objError.ToString();
		}

		/// <summary>
		/// Liefert die Versionsnummer der aktuellen Seetec.NET Engine.
		/// </summary>
		/// <returns>Versionsnummer
		/// </returns>
		public String GetSeetecClientVersion()
		{
			return m_strSeetecClientVersion;
		}

		/// <summary>
		/// Das Event des internen IVSEventHandlers, welches weitergereicht wird
		/// </summary>
		/// <param name="args"> The arguments telling the event
		/// </param>
		public void onIVSEvent(IVSEventArgs args)
		{
			// The current cookie is read at fire time, so a changed Cooki applies to the next
			// event.
			Fire_IVSEventDelegate(m_iCooki, args);
		}

		/// <summary>
		/// Liefert die intern verwendete Cooki
		/// </summary>
		/// <returns>Die Cooki
		/// </returns>
		public Int32 Cooki { get => m_iCooki; set => m_iCooki = value; }

		/// <summary>
		/// Returns 0 when a subscriber was called and 1 when none is attached; the shown callers
		/// ignore it.
		/// </summary>
		protected int Fire_IVSEventDelegate(int v_lID, IVSEventArgs args)
		{
			if (this.IVSEventDelegate != null)
			{
				// Sinks are called synchronously on the raising thread; for simulated events this
				// is a thread-pool thread of System.Timers.Timer.
				this.IVSEventDelegate(v_lID, args.ToString(), args.CauseID.ToString(), args.ID.ToString(), args.SourceID.ToString(), args.Time);
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Initialisiert internen Intervall-Timer für den simulierten Port.
		/// </summary>
		private void InitTimer()
		{
			m_tTimer = new Timer();
			m_tTimer.Elapsed += new ElapsedEventHandler(m_tTimer_Elapsed);
			// The interval is in milliseconds, so 2000 means one event every two seconds.
			m_tTimer.Interval = 2000; //Event wird alle zwei Sekunden erzeugt, kann nach belieben verändert werden
			m_tTimer.Enabled = true;
		}

		/// <summary>
		/// Der vom Timer aufgrufene Intervalleventhandler
		/// </summary>
		/// <param name="source"></param>
		/// <param name="e"></param>
		private void m_tTimer_Elapsed(System.Object source, ElapsedEventArgs e)
		{
			// Simulated events carry a freshly constructed IVSEventArgs instead of one raised by
			// the management object.
			SeeTec.IVS.IVSEventArgs objArgs = new SeeTec.IVS.IVSEventArgs();
			Fire_IVSEventDelegate(m_iCooki, objArgs);
		}

		/// <summary>
		/// COM clients receive this through ComSourceInterfaces only because the event name and the
		/// delegate signature match IVSEventDelegate in I_SeetecNETBridgeEvents; renaming either
		/// side silently breaks delivery.
		/// </summary>
		public event I_SeetecNETBridgeEvents_IVSEventDelegate IVSEventDelegate;
	}
}
