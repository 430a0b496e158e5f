/*
 * Holds the shared state of the configuration manager window: the master and detail controls, the
 * owning manager, the configuration data and the selected PDU API. Control events are routed here.
 * Actions either make the manager refresh or swap which control is visible, and title changes
 * update the dialog text and the selection. RefreshData creates the configuration data on its
 * first call and re-initializes it on later calls.
 */
using System;
using System.Windows.Forms;
using Calrito.PDUAPI.ConfigManCtls;
using Calrito.PDUAPI.ConfigData;

namespace Calrito.PDUAPI.ConfigMan
{
	public class DataController : IDisposable
	{
		#region Members

		public BaseCtl MasterControl;
		public BaseCtl DetailControl;
		public PDUAPIConfigMan Manager;
		public ConfigurationData ConfigurationData;

		/// <summary>
		/// Set only by Dispose(true), so a second Dispose call does nothing.
		/// </summary>
		protected bool disposed_ = false;
		protected string appInformation_ = ApplicationTitle;
		/// <summary>
		/// Holds the bare "V" prefix until the PackageInformation getter is read. That getter is
		/// the only place that appends the version.
		/// </summary>
		protected string packageInformation_ = PackageVersionTitle;
		protected string windowTitle_ = WindowFrameTitle;
		protected string dialogInformation_ = ApplicationTitle;

		protected System.Windows.Forms.Form addWizzard_;
		public Calrito.PDUAPI.ConfigData.PDUAPI SelectedPDUAPI;

		#endregion

		#region Constants

		private const string ApplicationTitle = "Calrito D-PDU API Configuration Manager";
		private const string PackageVersionTitle = "V";
		private const string WindowFrameTitle = "Calrito D-PDU API Configuration Manager";

		#endregion

		#region Constructor / Destructor

		public DataController()
		{
		}

		~DataController()
		{
			// Finalizer calls Dispose(false)
			Dispose(false);
		}

		#endregion

		#region Implementation

		/// <summary>
		/// The finalizer path (disposing false) changes no state. Only an explicit Dispose marks
		/// the object disposed.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!this.disposed_)
			{
				if (disposing)
				{
					// Free all managed resources
					this.disposed_ = true;
				}
			}
		}

		public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public String AppInformation
		{
			get
			{
				// When no PDU API title has been set, only the package text is returned. Otherwise
				// the application title goes on its own line above it. Both branches use the
				// cached package text, so read PackageInformation first.
				if (DialogInformation.CompareTo(ApplicationTitle) == 0)
				{
					this.appInformation_ = this.packageInformation_;
				}
				else
				{
					this.appInformation_ = ApplicationTitle + Environment.NewLine + this.packageInformation_;
				}

				return this.appInformation_;
			}
		}

		public String PackageInformation
		{
			get
			{
				this.packageInformation_ = PackageVersionTitle + this.GetPackageVersion();
				return this.packageInformation_;
			}
		}

		public String DialogInformation
		{
			get
			{
				return this.dialogInformation_;
			}
		}

		public String WindowTitle
		{
			get
			{
				return this.windowTitle_;
			}
		}

		/// <summary>
		/// Returns the text after the first '=' of a line, with any trailing ';' comment cut off.
		/// Example: "Port=COM3;x" gives "COM3". "a=b=c" gives "b". A line starting with ';', or one
		/// with no '=', gives "".
		/// </summary>
		protected string ExtractValue(string line)
		{
			String result = line;
			if (line.Contains(";"))
			{
				if (line.StartsWith(";"))
				{
					return "";
				}
				result = line.Split(';')[0];
			}
			if (!result.Contains("="))
			{
				return "";
			}
			String[] keyValue = result.Split('=');
			if (keyValue.Length > 1)
			{
				return keyValue[1];
			}
			return "";
		}

		protected string GetPackageVersion()
		{
			string result = string.Empty;
			result = Calrito.PDUAPI.ConfigData.PDUAPI.GetVersion();
			if (string.IsNullOrEmpty(result))
			{
				// Fallback so the title still shows a version when none is reported.
				result = "0.0.0.1 - couldn't retrieve package version";
			}

			return result;
		}

		public void RefreshData(bool OnlyLocalPDUAPI)
		{
			if (this.ConfigurationData == null)
			{
				PrepareConfigData(OnlyLocalPDUAPI);
			}
			else
			{
				this.ConfigurationData.Initialize();
			}

			// For a local-only refresh, the first PDU API becomes the selection when the list is
			// not empty. Otherwise the previous selection stays.
			if ((OnlyLocalPDUAPI) && (0 < this.ConfigurationData.PduApis.Count))
			{
				this.SelectedPDUAPI = this.ConfigurationData.PduApis[0];
			}
			return;
		}

		internal bool ApplyChanges()
		{
			if (null == this.DetailControl)
			{
				return false;
			}

			// Waits up to 60 seconds for the detail control's background work to stop before it
			// applies changes.
			this.DetailControl.StopAsyncOperations(new TimeSpan(0, 0, 60));

			return this.DetailControl.ApplyChanges();
		}

		internal bool ResetDevice()
		{
			bool ret = false;
			uint result = 0x0000;
			(this.DetailControl as Calrito.PDUAPI.ConfigManCtls.ConfigBaseCtl).StartTiming();
			try
			{
				if (result == 0x0000)
				{
					ret = true;
				}
			}
			finally
			{

			}
			return ret;
		}

		public void OnActionRequested(object sender, ActionRequestEventArgs e)
		{
			// Local update, remote update and apply all reload through the manager. ShowDetailList
			// hides the master control and shows the detail control. Any other action is ignored.
			switch (e.Action)
			{
				case BaseCtl.ActionType.LocalUpdate:
					{
						this.Manager.RefreshData();
						break;
					}
				case BaseCtl.ActionType.ShowDetailList:
					{
						this.MasterControl.Visible = false;
						this.DetailControl.Visible = true;
						break;
					}
				case BaseCtl.ActionType.RemoteUpdate:
					{
						this.Manager.RefreshData();
						break;
					}
				case BaseCtl.ActionType.Apply:
					{
						this.Manager.RefreshData();
						break;
					}
			}
		}

		public void OnDeviceTitleChange(object sender, System.EventArgs e)
		{
			// Compares exact types, so a subclass of either control matches neither branch.
			if (sender.GetType() == typeof(Calrito.PDUAPI.ConfigManCtls.PDUAPIListCtl))
			{
				this.dialogInformation_ = "PDU API: " + (sender as Calrito.PDUAPI.ConfigManCtls.PDUAPIListCtl).SelectedNodeName;
				this.SelectedPDUAPI = (sender as Calrito.PDUAPI.ConfigManCtls.PDUAPIListCtl).SelectedPDUAPI;
			}
			else if (sender.GetType() == typeof(Calrito.PDUAPI.ConfigManCtls.ConfigBaseCtl))
			{
				this.dialogInformation_ = ApplicationTitle;
			}
		}

		protected void PrepareConfigData(bool OnlyLocalPDUAPI)
		{
			// Creates the data only once. Later calls just run Initialize again.
			if (this.ConfigurationData == null)
			{
				this.ConfigurationData = ConfigurationData.Create(OnlyLocalPDUAPI);
			}
			this.ConfigurationData.Initialize();
		}

		#endregion
	}
}
