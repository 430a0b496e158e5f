/*
 * Detects and switches the trace configuration in the d-pduapi.ini of a given folder. The mode
 * comes from TraceMode in [PDUAPI], plus the firmware flag for a positive hex TraceLevel in
 * [ProtDebug]; a missing ini is copied from the templates and taken as Basic. Switching merges a
 * mode template, then a firmware template, into the shared IniFile's lines and saves once.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using CalveVan;

namespace Calrito.PDUAPI.ConfigData
{
	internal class LogMode
	{
		protected eLogMode				currentLogMode_ = eLogMode.Undefined;
		protected string				currentTracePath_ = "";

		protected Encoding				encoding_ = Encoding.ASCII;

		protected string				iniFolder_;
		protected string				templatePath_;
		protected string				iniPath_;
		protected IniFile				iniFile_;
		protected BusMonitor			busMonitor_;

        public IniFile IniFile
        {
            get
            {
                if ( iniFile_ == null )
                {
                    iniFile_ = new IniFile( iniPath_ );
                }
                return iniFile_;
            }
        }

		public eLogMode CurrentLogMode
		{
			get
			{
				// The mode is cached after first detection until PrepareLogMode changes it;
				// other later file changes are not seen through this property.
				if( ! currentLogMode_.Equals( eLogMode.Undefined ) )
				{
					return currentLogMode_;
				}
				try
				{
					// A missing ini is created from the template and reported as Basic without
					// parsing; a file error returns Undefined and leaves the cache empty, so the
					// next read tries again.
					if( ! File.Exists( iniPath_ ) )
					{	//	actualize for basic template...
						File.Copy( Path.Combine( templatePath_, "d-pduapi.ini" ),
								   iniPath_ );
						currentLogMode_ = eLogMode.Basic;
						return currentLogMode_;
					}
				}
				catch( Exception ex )
				{
					System.Diagnostics.Debug.Assert( false, "d-pduapi.ini cannot be accessed:" + ex.Message );
					return eLogMode.Undefined; //	worst case
				}

				List<string>	content = IniFile.Content;
				// with the firmware flag only for a positive trace level
				currentLogMode_ = CheckTraceMode();
				return currentLogMode_;
			}
		}

		/// <summary>
		/// TraceMode is compared case-insensitively; anything other than None, Advanced or Full, or
		/// no entry, counts as Basic. Example: Full with TraceLevel=0x1F gives Full plus Firmware;
		/// TraceLevel=0 leaves the flag off.
		/// </summary>
		protected eLogMode CheckTraceMode()
		{
			eLogMode	theMode = eLogMode.Undefined;
			switch( IniFile.GetValueString( "PDUAPI", "TraceMode", "Undefined" ).Trim().ToLower() )
			{
				case "none":
				{
					theMode = eLogMode.None;
					break;
				}
				case "advanced":
				{
					theMode = eLogMode.Advanced;
					break;
				}
				case "full":
				{
					theMode = eLogMode.Full;
					break;
				}
				case "undefined":
				default:
				{
					theMode = eLogMode.Basic;
					break;
				}
			}
			string	firmware = IniFile.GetValueString( "ProtDebug", "TraceLevel", string.Empty );
			if( ! string.IsNullOrEmpty( firmware ) )
			{
				// NumberStyles.HexNumber does not accept a 0x prefix, so it is cut off first.
				if( firmware.ToLower().StartsWith( "0x" ) )
				{
					firmware = firmware.Substring( 2 );
				}
				long	fwValue = 0;
				if( long.TryParse( firmware, 
								   System.Globalization.NumberStyles.HexNumber,
								   null ,
								   out fwValue )
					&& 0 < fwValue )
				{
					theMode |= eLogMode.Firmware;
				}
			}

			return theMode;
		}

        /// <summary>
        /// Each read returns a new copy of the cached monitor, so changes to it are not seen by
        /// later reads; the cached one reads the ini once.
        /// </summary>
        public BusMonitor BusMonitor
        {
            get
            {
                if ( busMonitor_ == null )
                {
                    busMonitor_ = new BusMonitor( IniFile );
                }
                return new BusMonitor( busMonitor_ );
            }
        }

		public LogMode( string IniDirectory )
		{
			iniFolder_ = IniDirectory;

			templatePath_ = Path.Combine( RunTimeTools.ApplicationStartDirectory, "Templates" );
			iniPath_ = Path.Combine( iniFolder_, "d-pduapi.ini" );
		}

		/// <summary>
		/// The firmware template is merged last, so an entry in both templates keeps the firmware
		/// value. Returns false when saving fails or a step throws; the cached mode is cleared only
		/// after the save.
		/// </summary>
		public bool PrepareLogMode( eLogMode Mode )
		{
			bool	success = false;
			try
			{
				string	templateName = GetTemplateName( Mode );
				TransferTemplate( Path.Combine( templatePath_, templateName ) );
				templateName = GetFirmwareTemplate( Mode );
				TransferTemplate( Path.Combine( templatePath_, templateName ) );
				success = IniFile.Save();
				// the mode is read again from the changed ini
				currentLogMode_ = eLogMode.Undefined;
			}
			catch( Exception ex )
			{
				System.Diagnostics.Debug.Assert( false, "Updating log mode failed: " + ex.Message );
			}
			return success;
		}

		/// <summary>
		/// Merges a template into the ini lines entry by entry: each entry under a template header
		/// is looked up in the exactly equal ini section. An active template line replaces the
		/// first line of the same name and comments out later ones; a commented one comments out
		/// active ones. Unfound entries go before the next header; entries of sections absent from
		/// the ini are dropped.
		/// </summary>
		private void TransferTemplate( string FileName )
		{
			string	line = "";
			int		section = -1;
			string	sectionName = "";

			Regex	entryRegex = new Regex( ";*(?<entry>[^\\s=]+)\\s*=\\s*(?<value>.*)", RegexOptions.ExplicitCapture | RegexOptions.Compiled );

			string	templateFile = Path.Combine( templatePath_, FileName );

			//	template file available?
			if( ! File.Exists( templateFile ) )
			{
				System.Diagnostics.Debug.Fail( "Template file '" + templateFile + "' not found!" );
				return;
			}

			// The ini is read first when nothing has read it yet, or an empty file would be saved.
			if( ! IniFile.initialized_ )
			{
				IniFile.Init();
			}
			List<string>	config = IniFile.PersistentContent;

			using( StreamReader reader = new StreamReader( templateFile, encoding_ ) )
			{
				do
				{
					line = reader.ReadLine();
					// Header lines only choose the ini section for later entries and are never
					// copied.
					if( line.StartsWith( "[" ) )
					{	//	section handling
						sectionName = line.Trim();
						continue;
					}
					if( -1 == section )
					{	// option item
						for( int index = 0; index < config.Count; ++index )
						{
							if( config[ index ].Equals( sectionName ) )
							{
								section = index;
								break;
							}
						}
					}

					bool	commentLine = line.StartsWith( ";" );
					bool	replaced = false;
					if( 0 <= section )
					{
						Match	entry = entryRegex.Match( line );
						if( entry.Success )
						{
							for( int cfgIdx = section + 1; cfgIdx < config.Count; ++cfgIdx )
							{
								if( config[ cfgIdx ].StartsWith( "[" ) )
								{
									if( ! commentLine && ! replaced )
									{
										config.Insert( cfgIdx, line );
									}

									section = -1;
									break;
								}

								// Matching is by the entry's whole name, active or commented out, so
								// entry "Trace" doesn't match a line holding "TraceLevel".
								if( entryRegex.Match( config[ cfgIdx ] ).Groups[ "entry" ].Value.Equals( entry.Groups[ "entry" ].Value ) )
								{
									replaced = true;

									if( commentLine )
									{
										if( ! config[ cfgIdx ].StartsWith( ";" ) )
										{
											config[ cfgIdx ] = ";" + config[ cfgIdx ];
										}
									}
									else
									{
										config[ cfgIdx ] = line;
										commentLine = true;
									}
								}
							}
							if( 0 <= section )
							{	// the section is the last one of the ini: a missing entry goes at
								// its end, and the next entry looks for its section again
								if( ! commentLine && ! replaced )
								{
									config.Add( line );
								}
								section = -1;
							}
						}
					}
				}
				while( ! reader.EndOfStream );
				reader.Close();
			}
		}

		private static string GetFirmwareTemplate( eLogMode Level )
		{
			string firmwareTemplate;
			if( HasFirmwareLogEnabled( Level ) )
			{
				firmwareTemplate = "Firmware.ini";
			}
			else
			{
				firmwareTemplate = "NoFirmware.ini";
			}
			return firmwareTemplate;
		}

		/// <summary>
		/// The firmware flag is removed first; Undefined or any value not listed falls back to
		/// Basic.ini.
		/// </summary>
		private static string GetTemplateName( eLogMode Level )
		{
			string	templateName;
			switch( ModeWithoutFirmware( Level ) )
			{
				case eLogMode.None:
				{
					templateName = "None.ini";
					break;
				}
				case eLogMode.Basic:
				{
					templateName = "Basic.ini";
					break;
				}
				case eLogMode.Advanced:
				{
					templateName = "Advanced.ini";
					break;
				}
				case eLogMode.Full:
				{
					templateName = "Full.ini";
					break;
				}
				default:
				{
					templateName = "Basic.ini";
					break;
				}
			}
			return templateName;
		}

		private void ReadIniFile( ref List<string> Content )
		{
			IniFile.Load();
		}

		/// <summary>
		/// Clears only the firmware flag, e.g. Full plus Firmware gives Full.
		/// </summary>
		public static eLogMode ModeWithoutFirmware( eLogMode Level )
		{
			return Level & ~eLogMode.Firmware;
		}

		/// <summary>
		/// The Byte casts mean only the low eight bits of both values take part in the test.
		/// </summary>
		public static bool HasFirmwareLogEnabled( eLogMode Level )
		{
			return ( (Byte) eLogMode.Firmware == ( ((Byte) Level) & (Byte) eLogMode.Firmware ) );
		}
	}
}
