using System;
using System.Collections.Generic;

namespace Calrito.PDUAPI.ConfigData
{
	/// <summary>
	/// Working copy of the [Monitoring] and [01MonitorParameters] sections; edits stay in memory
	/// until SetParameter writes both sections and saves the file.
	/// </summary>
	internal class BusMonitor
	{
		protected Dictionary<string, string>	monitoringContent_ = new Dictionary<string, string>();
		protected Dictionary<string, string>	monitorParameters_ = new Dictionary<string, string>();
		private IniFile							iniFile_;

		public bool Configured
		{
			get
			{
				// True once either section holds at least one entry, whether read from the file or
				// set later.
				return 0 < ( monitoringContent_.Count + monitorParameters_.Count );
			}
		}

		public BusMonitor( IniFile iniFile )
		{
			iniFile_ = iniFile;
			monitoringContent_ = iniFile.GetSectionDictionary( "Monitoring" );
            monitorParameters_ = iniFile.GetSectionDictionary("01MonitorParameters");
		}

		/// <summary>
		/// Copies both dictionaries but not the INI file, so a copy made here must not call
		/// SetParameter.
		/// </summary>
		public BusMonitor( BusMonitor busMonitor )
		{
			monitoringContent_ = new Dictionary<string, string>( busMonitor.monitoringContent_ );
			monitorParameters_ = new Dictionary<string, string>( busMonitor.monitorParameters_ );
		}

		public string GetValue( string Entry )
		{
			string	value = "";

			// [Monitoring] wins when both sections contain the same entry name.
			if( monitoringContent_.TryGetValue( Entry, out value ) )
			{
				return value.Trim();
			}
			else if( monitorParameters_.TryGetValue( Entry, out value ) )
			{
				return value.Trim();
			}

			return "";
		}

		public void SetValue( string Entry, string Value )
		{
			// Empty values are refused here, whereas SetParameterValue uses an empty MonitorPin2
			// to delete it.
			if( string.IsNullOrEmpty( Value ) )
			{
				throw new ArgumentException( string.Format( "Set [Monitoring] Entry '{0}' without a valid value. Empty values are not allowed in this section.",
															Entry ),
											 "Value" );
			}
			if( monitoringContent_.ContainsKey( Entry ) )
			{
				if( !monitoringContent_[ Entry ].Equals( Value ) )
				{
					monitoringContent_[ Entry ] = Value;
				}
			}
			else
			{
				monitoringContent_.Add( Entry, Value );
			}
		}

		public void SetParameterValue( uint ParameterSet, string Entry, string Value )
		{
			// Only MonitorPin2 (any casing) is removed by an empty value; other entries store the
			// empty string as given.
			if( string.IsNullOrEmpty( Value ) && Entry.ToLower().Equals( "monitorpin2" ) )
			{
				if( monitorParameters_.ContainsKey( Entry ) )
				{
					monitorParameters_.Remove( Entry );
				}
			}
			else
			{ 
				if( monitorParameters_.ContainsKey( Entry ) )
				{
					if( !monitorParameters_[ Entry ].Equals( Value ) )
					{
						monitorParameters_[ Entry ] = Value;
					}
				}
				else
				{
					// Dictionary enumeration follows insertion order here, so re-adding Activate
					// keeps it after MonitorPin2 when the section is written.
					if( Entry.Equals( "MonitorPin2" ) && monitorParameters_.ContainsKey( "Activate" ) )
					{
						string	maCurVal = monitorParameters_[ "Activate" ];
						monitorParameters_.Remove( "Activate" );
						monitorParameters_.Add( Entry, Value );
						monitorParameters_.Add( "Activate", maCurVal );
					}
					else
					{
						monitorParameters_.Add( Entry, Value );
					}
				}
			}
		}

		internal bool SetMonitoring( string TraceFilePath, uint MaxTraceFileSize )
		{
			SetValue( "TraceFilePath", TraceFilePath );
			SetValue( "MaxTraceFileSize", MaxTraceFileSize.ToString() );
			return true;
		}

		/// <param name="Set">Parameter set; currently always #1 (= 0 index).</param>
		/// <param name="TraceFileName">Trace file name for parameter set.</param>
		/// <param name="MonitorModule">Module (ECU) to monitor.</param>
		/// <param name="MonitorBus">Bus to monitor. If only one bus is defined for the module,
		/// this parameter is ignored.</param>
		/// <param name="MonitorPin1">Monitor pin 1 for a bus (on the PDU API).</param>
		/// <param name="MonitorPin2">Monitor pin 2 for a bus (on the PDU API). If the bus only has one
		/// dedicated pin, specifying a second pin not used in the configuration results in an
		/// error.</param>
		/// <param name="Activate">True = monitoring is started when the physical connection is
		/// established.</param>
		internal bool SetMonitorParamters( uint Set, string TraceFileName, string MonitorModule, string MonitorBus, string MonitorPin1, string MonitorPin2, bool Activate )
		{
			// ParameterSet is not used by SetParameterValue, so every call writes into the single
			// [01MonitorParameters] section.
			SetParameterValue( Set, "Filename", TraceFileName );
			SetParameterValue( Set, "MonitorModule", MonitorModule );
			SetParameterValue( Set, "MonitorBus", MonitorBus );
			SetParameterValue( Set, "MonitorPin1", MonitorPin1 );
			SetParameterValue( Set, "MonitorPin2", MonitorPin2 );
			SetParameterValue( Set, "Activate", Activate ? "1" : "0" );

			return true;
		}

		internal bool SetParameter()
		{
			bool	ok = true;

			ok &= iniFile_.SetSection( "Monitoring", monitoringContent_ );
			// ReplaceSection drops all old lines of the section first, so an entry removed from
			// the dictionary also disappears from the file.
			ok &= iniFile_.ReplaceSection( "01MonitorParameters", "01MonitorParameters", monitorParameters_ );
			ok &= iniFile_.Save();

			return ok;
		}
	}
}
