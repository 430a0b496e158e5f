using System;
using System.Collections.Generic;
using System.IO;
using CalveVan;
using System.Windows.Forms;
using Calrito.PDUAPI.Interface;
using Microsoft.Win32;
using System.Security.AccessControl;
using System.Xml;
using System.Security;

namespace Calrito.PDUAPI.ConfigData
{
	/// <summary>
	/// Root class for accessing the configuration data created by the D-PDU API Editor. The
	/// configuration data is available via <code>Create</code>.
	/// Create (Create), deinitialize (DeInitialize) and initialize (Initialize) the configuration
	/// data under your control as required by the order of PDU APIs and the data required from
	/// them.
	/// </summary>
	public class ConfigurationData
	{
		/// <summary>
		/// With no root file entries the constructor fills this with one API; the root file path
		/// adds one API per entry.
		/// </summary>
		public List<PDUAPI>	PduApis = new List<PDUAPI>();

		protected static ConfigurationData	configData_;

		/// <summary>
		/// Shows a message and exits the application when the local library path cannot be read,
		/// leaving the list empty.
		/// </summary>
		protected ConfigurationData( bool OnlyLocalPDUAPI )
		{
			PDUAPI	pduApi = null;

			if( ! OnlyLocalPDUAPI )
			{
				//	first try to retrieve it from the root describing file:
				Dictionary<string, string> rootFiles = ExtractRootDescriptionFile();
				// A root file with at least one API takes precedence over the local library, which
				// is then not looked up.
				if( 0 < rootFiles.Count )
				{
					foreach( KeyValuePair<string, string> rootEntry in rootFiles )
					{
						pduApi = new PDUAPI();
						pduApi.Init( rootEntry.Value );
						PduApis.Add( pduApi );
					}
					//	operation aborted after all root file defined APIs are initialized
					return;
				}
			}
			//	when there  is no root file with defined APIs (or we should ignore them),
			//	we look for ourselves
			pduApi = new PDUAPI();
			string	apiPath = string.Empty;
			try
			{
				apiPath = pduApi.LibraryPath;
			}
			catch( PDUAPIAccessException apiAccessException )
			{
				MessageBox.Show( apiAccessException.Message,
								 Application.ProductName,
								 MessageBoxButtons.OK,
								 MessageBoxIcon.Hand,
								 MessageBoxDefaultButton.Button1 );
				Application.Exit();
				return;
			}
			pduApi.Init( apiPath );
			PduApis.Add( pduApi );
		}

		/// <summary>
		/// Reads the root description file, if there is one, and collects the PDU APIs described in it.
		/// </summary>
		/// <returns>Short names mapped to library paths; empty when there is no root file.</returns>
		private Dictionary<string, string> ExtractRootDescriptionFile()
		{
			// Every failure, including a missing registry key or root file, is only asserted in
			// debug builds and yields an empty dictionary.
			Dictionary<string, string> rootDescriptionFiles = new Dictionary<string,string>();
			try
			{
				string	rootFilePath = GetRootFilePath();
				XmlReaderSettings readerSettings = new XmlReaderSettings();
				readerSettings.CloseInput = true;
				readerSettings.IgnoreComments = true;
				using( XmlReader reader = XmlReader.Create( rootFilePath, readerSettings ) )
				{
					bool	readingPduApi = false;
					string	nodeValueRead = string.Empty;
					string	shortName = string.Empty;
					string	libUri = string.Empty;
					reader.MoveToContent();
					while( reader.Read() )
					{
						switch( reader.NodeType )
						{
							case XmlNodeType.Element:
							{
								if( reader.Name.Equals( "MVCI_PDU_API" ) )
								{
									readingPduApi = true;
								}
								else if( readingPduApi )
								{
									if( reader.Name.Equals( "SHORT_NAME" ) )
									{
										nodeValueRead = "ShortName";
									}
									else if( reader.Name.Equals( "LIBRARY_FILE" ) )
									{
										// The library path is read from the URI attribute of
										// LIBRARY_FILE inside an MVCI_PDU_API element.
										libUri = reader.GetAttribute( "URI" );
									}
									else
									{
										nodeValueRead = string.Empty;
									}
								}
								else
								{
									nodeValueRead = string.Empty;
								}
								break;
							}
							case XmlNodeType.Text:
							{
								if( readingPduApi && nodeValueRead == "ShortName" )
								{
									shortName = reader.Value;
								}
								break;
							}
							case XmlNodeType.EndElement:
							{
								if( readingPduApi && reader.Name.Equals( "MVCI_PDU_API" ) )
								{
									// Two APIs with the same short name make Add throw, and the
									// catch then returns only the APIs read so far.
									rootDescriptionFiles.Add( shortName, libUri ); 
								}
								break;
							}
						}
					}
				}
			}
			catch( SecurityException securityException )
			{
				System.Diagnostics.Debug.Assert( false, securityException.Message );
			}
			catch( IOException ioException )
			{
				System.Diagnostics.Debug.Assert( false, ioException.Message );
			}
			catch( Exception exception )
			{
				System.Diagnostics.Debug.Fail( exception.Message );
			}

			return rootDescriptionFiles;
		}

		private static string GetRootFilePath()
		{
			RegistryKey	pduApiKey = Registry.LocalMachine.OpenSubKey( "SOFTWARE\\D-PDU API",
																	  RegistryKeyPermissionCheck.ReadSubTree,
																	  RegistryRights.QueryValues );
			// Both failures throw IOException so that the caller treats them like a missing file.
			if( pduApiKey == null )
			{
				//	not a fault state in the PDU API
				throw new IOException();
			}
			object rootPath = pduApiKey.GetValue( "Root File" );
			if( rootPath == null || !pduApiKey.GetValueKind( "Root File" ).Equals( RegistryValueKind.String ) )
			{
				pduApiKey.Close();
				throw new IOException();
			}
			pduApiKey.Close();
			//	ok, let's check the file itself
			return (string) rootPath;
		}

		/// <summary>
		/// Only valid for a single API, should be keen though.
		/// </summary>
		protected ConfigurationData( string pduApiPath )
		{
			// An empty path is not supported by this constructor and throws.
			if( string.IsNullOrEmpty( pduApiPath ) )
			{
				throw new NotImplementedException( "ConfigurationData() for rootfile handling" );
			}

			//	look for local first (see precedence)
			PDUAPI	pduApi = new PDUAPI();
			string	apiPath = string.Empty ;
			try
			{
				apiPath = pduApi.LibraryPath;
			}
			catch( PDUAPIAccessException apiAccessException )
			{
				MessageBox.Show( apiAccessException.Message,
								 Application.ProductName,
								 MessageBoxButtons.OK,
								 MessageBoxIcon.Hand,
								 MessageBoxDefaultButton.Button1 );
				Application.Exit();
				return;
			}
			pduApi.Init( pduApiPath );
			PduApis.Add( pduApi );
		}

		/// <summary>
		/// Supply GUI invokable delivery mechanism, which shuts down the library instance before a second initialization is done.
		/// </summary>
		public static ConfigurationData Create( bool OnlyLocalPDUAPI )
		{
			// Single shared instance; repeated calls deinitialize the existing APIs instead of
			// building new ones, so Initialize must follow.
			if( configData_ == null )
			{
				configData_ = new ConfigurationData( OnlyLocalPDUAPI );
			}
			else
			{
				configData_.DeInitialize();
			}
			return configData_;
		}

		public void DeInitialize()
		{
			foreach( PDUAPI api in PduApis )
			{
				api.Deinit();
			}
		}

		public bool Initialize()
		{
			foreach( PDUAPI thePduApi in PduApis )
			{
				thePduApi.LoadModules();
			}
			return true;
		}
	}
}
