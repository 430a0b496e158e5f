/*
 * Represents one protocol module chosen by its full vendor module name string. The constructor
 * parses that string for ModuleName and SerialNumber. connect() picks the first module reported by
 * the API whose vendor name matches exactly, and connects only if its status is available.
 * GetResourceIds looks up resources through the handle kept in md_, so connect() must run first.
 * Dispose disconnects the module once and then resets the handle.
 */
using System;
using Calrito.PDUAPI.Interface;

namespace Calrito.PDUAPI.InstTest
{
	internal class Module : IDisposable
	{
		// Members
		protected PDUAPI_IF api_;
		protected PDUAPI_LOG log_;
		protected bool disposed = false;

		protected ModuleData md_ = new ModuleData();
		protected string vendorModuleName_ = "";
		protected string name_ = "";
		protected string serialNumber_ = "";


		// Properties
		public PDUAPI_IF Api { get { return api_; } }
		public UInt32 hMod { get { return md_.hMod; } }
		/// <summary>
		/// UInt32.MaxValue marks "no module". disconnect() resets md_ to a fresh ModuleData, so the
		/// result after a disconnect depends on that type's default handle.
		/// </summary>
		public bool IsConnected { get { return !(UInt32.MaxValue == md_.hMod); } }
		public string Vendor { get { return vendorModuleName_; } }
		public string Name { get { return name_; } }
		public string SerialNumber { get { return serialNumber_; } }
		public string EDICName
		{
			// For example, name "VCI" and serial "42" give "VCI <42>".
			get { return new System.Text.StringBuilder(name_).Append(" <").Append(serialNumber_).Append(">").ToString(); }
		}


		// Constructors
		public Module(PDUAPI_IF api, string vendorModuleName)
		{
			api_ = api;
			log_ = new PDUAPI_LOG(api_.Log.LogLevel);
			vendorModuleName_ = vendorModuleName;
			parseVendorModuleName();
		}
		public Module(PDUAPI_IF api, string vendorModuleName, PDUAPI_LOG log)
		{
			api_ = api;
			log_ = log;
			vendorModuleName_ = vendorModuleName;
			parseVendorModuleName();
		}


		// Service methodsms
		public void connect()
		{
			log_.Log("Get MVCI protocol modules reachable through D-PDU API.");

			// query all modules
			ModuleData selFirstMD = null;

			foreach (ModuleData md in api_.GetModuleIds())
			{
				// The match is exact and case-sensitive on the whole vendor string, and the first
				// match ends the search.
				if (vendorModuleName_.Equals(md.VendorModuleName))
				{
					selFirstMD = md;
					log_.Info(String.Format("Identified Module '{0}' for testing: <{1}>", md.hMod.ToString(), md.VendorModuleName));
					break;
				}
			}
			if (null == selFirstMD)
			{
				throw new InstTestException("MVCI protocol module not found", eInternalTestResult.ProtocolModuleNotFound);
			}

			if (T_PDU_STATUS.PDU_MODST_AVAIL == selFirstMD.ModuleStatus)
			{
				log_.Log("Given protocol module available - try to connect...");
				api_.ModuleConnect(selFirstMD.hMod);
				// md_ is assigned only after ModuleConnect returns, so if the connect call throws,
				// the previous handle is kept.
				md_ = selFirstMD;

			}
			else if (T_PDU_STATUS.PDU_MODST_NOT_AVAIL == selFirstMD.ModuleStatus)
			{
				throw new InstTestException("Given protocol module not available.", eInternalTestResult.ProtocolModuleNotAvailable);
			}
			else
			{
				// Any status other than available or not available is reported as already in use.
				throw new InstTestException("Given protocol module is already in use. Module status '" + selFirstMD.ModuleStatus.ToString() + "'",
					eInternalTestResult.ProtocolModuleInUseAlready);
			}
		}

		private void disconnect()
		{
			log_.Log("Disconnect module '" + name_ + "' SN:" + serialNumber_);
			try
			{
				api_.ModuleDisconnect(md_.hMod);
			}
			catch (PDUAPIException e)
			{
				log_.Log(this.ToString() + ": disconnect failed with Exception (" + e.GetType().ToString() + ") :" + e.Message);
				throw;
			}
			finally
			{
				// Runs even when ModuleDisconnect throws and the exception is rethrown, so the
				// handle is always dropped.
				md_ = new ModuleData();
			}
		}
		
		public UInt32[] GetResourceIds(ResourceData rscData)
		{
			var resourceIds = api_.GetResourceIds(md_.hMod, rscData);

			// Both a null list and an empty list give null, so callers must check for null rather
			// than for an empty array.
			if (null == resourceIds)
			{
				log_.Info(this.ToString() + ".GetResourceIds(): api returned no resource id list!");
				return null;
			}
			if (0 == resourceIds.Count)
			{
				log_.Info(this.ToString() + ".GetResourceIds(): api returned an empty resource id list!");
				return null;
			}
			foreach (var resId in resourceIds)
			{
				// Only the entry for this module's own handle that has at least one id is
				// returned. Entries for other modules are skipped.
				if ((resId.hMod == md_.hMod) && (0 != resId.NumIds))
				{
					log_.Log(this.ToString() + ":Resource IDs found on Module '" + name_ + "'");
					return resId.ResourceIdArray;
				}
			}
			log_.Log(this.ToString() + ": no Resource IDs found on Module '" + name_ + "'");
			return null;
		}

		// IDisposable 
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		// Member private / helper
		private void parseVendorModuleName()
		{
			// A key is a run of characters without whitespace, quote or '=', and its value is the
			// text between single quotes. For example, "ModuleName='VCI' SerialNumber='42'" sets
			// name_ to "VCI" and serialNumber_ to "42".
			var rgx_ = new System.Text.RegularExpressions.Regex(
				@"(?<1>[^\s'=]+)\s*=\s*(?:'(?<2>[^']*)')",
				System.Text.RegularExpressions.RegexOptions.Compiled
				| System.Text.RegularExpressions.RegexOptions.IgnoreCase);

			System.Text.RegularExpressions.Match match = null;
			match = rgx_.Match(vendorModuleName_);
			while (match.Success)
			{
				// Every parsed pair is echoed to the console, including keys that are not used.
				Console.WriteLine(match.Groups[1]?.ToString() + " = " + match.Groups[2]?.ToString());
				if (match.Groups[1].Value.Equals("ModuleName", StringComparison.CurrentCultureIgnoreCase))
				{
					name_ = match.Groups[2].Value;
				}
				// Keys are compared without regard to case. A repeated key overwrites the earlier
				// value, and unknown keys are ignored.
				if (match.Groups[1].Value.Equals("SerialNumber", StringComparison.CurrentCultureIgnoreCase))
				{
					serialNumber_ = match.Groups[2].Value;
				}
				match = match.NextMatch();
			} // while (match.Success)
		}

		private void Dispose(bool disposing)
		{
			if (!disposed)
			{
				// disconnect() rethrows PDUAPIException, which is only logged here; other
				// exception types still propagate.
				try { disconnect(); }
				catch (PDUAPIException e) { log_.Log(this.ToString() + ": Dispose catched PDUApiException : " + e.Message); }
			}
			// The flag is set even if disconnect failed, so a second Dispose never tries again.
			disposed = true;
		}
	}
}
