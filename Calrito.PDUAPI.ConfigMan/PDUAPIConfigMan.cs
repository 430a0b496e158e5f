using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Calrito.PDUAPI.ConfigData;
using Calrito.PDUAPI.ConfigManCtls;
using Calrito.PDUAPI.ConfigMan.Properties;

namespace Calrito.PDUAPI.ConfigMan
{
	/// <summary>
	/// A minimal D-PDU API configuration dialog.
	/// The application has a split screen design:
	/// The upper part presents all necessary configuration screens (dynamically switched)
	/// The lower part presents the validation result bar, the action buttons, the logo, and if available additional configuration tool information
	/// </summary>
	public partial class PDUAPIConfigMan : Form
	{
        #region local members
        /// <summary>
        /// Indicates whether the validation result bar has to be shown
        /// </summary>
        protected readonly bool ValidationResultBarEnabled        = false;
        /// <summary>
        /// Indicates whether the extra application presentation has to be shown
        /// </summary>
        protected readonly bool ExtraApplicationInformationEnabled= false;
        /// <summary>
        /// Indicates whether the selected images should have fixed sizes with white space around
        /// </summary>
        protected readonly bool SelectedImageWithSizedPresentationEnabled = false;
        /// <summary>
        /// The dialog configured shall consist solely of one master-detail dialog
        /// </summary>
		protected bool detailDialogOnly_     = true;
        /// <summary>
        /// Indicates whether device images are converted and presented in gray scale (if ever device images are presented at all)
        /// </summary>
        protected readonly bool GrayscalingDevicesEnabled = true;
        /// <summary>
        /// Used to switch between the master/detail dialog used to edit PDUAPI data,
        /// and the master dialog used to edit multiple PDUAPI data, and the respective detail dialogs
        /// </summary>
        protected DataController dataController_;
        /// <summary>
        /// Provides the current control - master or detail dialog - to be shown
        /// </summary>
        protected Calrito.PDUAPI.ConfigManCtls.BaseCtl currentControl_;

        /// <summary>
        /// True if control has been initialized
        /// </summary>
        protected bool initialized_ = false;

		protected Calrito.PDUAPI.ConfigData.PDUAPI pduApi_;
        #endregion local members

        /// <summary>
        /// Constructor - calls base constructors to set up the layout and to initialize
        /// </summary>
		public PDUAPIConfigMan()
		{
			// The finally block below restores the default cursor even when InitializeComponent or
			// the panel setup throws, so the starting cursor never outlives construction.
			Cursor = Cursors.AppStarting;
			try
			{
				InitializeComponent();

                // In the non master-detail case there is a server overview dialog showing all servers
                // currently installed.
                if (!detailDialogOnly_)
                {
                    // The list control is created only when the dialog is not limited to one
                    // master-detail panel. In detail-only mode PDUAPIListCtl is still null when it
                    // is added to Panel2 below.
                    PDUAPIListCtl = new Calrito.PDUAPI.ConfigManCtls.PDUAPIListCtl();
                }

                // Add the configuration panels to the base panel
                ConfigCtl = new Calrito.PDUAPI.ConfigManCtls.ConfigBaseCtl();
				// Same color as HorizontalLayoutSc.Panel2 in the designer, so the panel filling it
				// shows no visible edge.
				ConfigCtl.BackColor = System.Drawing.Color.FromArgb(156, 182, 194);
                // With Dock set to Fill, the size given below is replaced by the size of
                // HorizontalLayoutSc.Panel2 once the form is laid out.
                ConfigCtl.Dock = DockStyle.Fill;
                ConfigCtl.Location=new System.Drawing.Point(0, 0);
                ConfigCtl.Name="ConfigCtl";
                ConfigCtl.Size=new System.Drawing.Size(564, 425);
                ConfigCtl.TabIndex=0;
                // These three events drive the window title, the Apply/Finish state and the Reset
                // state.
                ConfigCtl.DeviceTitleChanged+=new EventHandler(BaseCtl_DeviceTitleChanged);
                ConfigCtl.DataChanged+=new EventHandler<DataChangedEventArgs>(BaseCtl_DataChanged);
                ConfigCtl.DeviceConnectionChanged += new EventHandler<DeviceConnectionChangedEventArgs>(BaseCtl_DeviceConnectionChanged);
                HorizontalLayoutSc.Panel2.Controls.Add(PDUAPIListCtl);
                HorizontalLayoutSc.Panel2.Controls.Add(ConfigCtl);

				// Create the data controller object that is used to accomplish the work in one single place
                dataController_ = new DataController();

				// Prepare the data controller

                if (detailDialogOnly_)
                {
                    // Set the only panel contained
                    dataController_.MasterControl = ConfigCtl;
                }

                // Then the controls involved
                dataController_.DetailControl = ConfigCtl;

				// Finally the main dialog switching around the detail dialog indicated
				// The data controller is the glue between the main dialog, the list dialog and the detail dialog
				dataController_.Manager = this;

				// Set the font of the action buttons
				ResetBtn.Font         = ConfigCtl.GlobalBtnFont;
                ApplyBtn.Font         = ConfigCtl.GlobalBtnFont;
                FinishBtn.Font        = ConfigCtl.GlobalBtnFont;
                CancelCloseBtn.Font   = ConfigCtl.GlobalBtnFont;        
		}
            finally
            {
                Cursor = Cursors.Default;
            }
        }
        #region interface to child dialogs
        /// <summary>
        /// Refresh data by calling the methods of the controls
        /// Present this as well in the essential headers
        /// </summary>
        public void RefreshData()
        {
            try
            {
                // The cursor is set inside try so the finally block restores it even if the
                // refresh or Initialize throws. The master control is initialized only after the
                // controller refresh, so it reads the new ConfigurationData.
                Cursor = Cursors.WaitCursor;

                // Refresh the data
                dataController_.RefreshData(detailDialogOnly_);

				// Also this control needs the refreshed data
                dataController_.MasterControl.Initialize(dataController_.ConfigurationData);

                // Finally present this
                PresentInformation();
		}
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Unpack and show the detail dialog
        /// </summary>
        /// <param name="InstallationMode">Indicates whether a new PDUAPI should be installed and configured</param>
        public void ActivateDetailDialog(bool InstallationMode)
        {
            // In detail-only mode MasterControl and DetailControl are both ConfigCtl, so the next
            // step undoes this one. Reversing the order would leave that shared panel hidden.
            dataController_.MasterControl.Visible = false;

            // The detail dialog
            dataController_.DetailControl.Visible = true;
            // PrepareButtons chooses the button set by the type of currentControl_, so it has to
            // be assigned first.
            currentControl_ = dataController_.DetailControl;

            // Set the application status for this dialog
            PrepareButtons();

        }
        /// <summary>
        /// Unpack and show the detail dialog
        /// </summary>
        /// <param name="PduApi">PDUAPI instance for which the detail dialog has to be initialized</param>
        public void ActivateDetailDialog(Calrito.PDUAPI.ConfigData.PDUAPI PduApi)
        {
            // Any exception from Initialize or the switch is swallowed. If Initialize throws,
            // currentControl_ and the buttons keep their previous state.
            try
            {
                dataController_.DetailControl.Initialize(PduApi);
                SwitchDisplayedControl(dataController_.DetailControl);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Show the master dialog
        /// </summary>
        public void ActivateMasterDialog()
        {
            // Refresh the data 
            // NOTE: Master dialog means always again the main device list - there may be a changed selection (e.g. Configure... from the context menu) 
            //       or a modified list of configured devices in the meantime
            RefreshData();

            // Show the main dialog:
            SwitchDisplayedControl(dataController_.MasterControl);
        }
        #endregion interface to child dialogs
        #region callbacks
        /// <summary>
        /// Ignore the thumbnail request
        /// </summary>
        private bool ThumbnailCallback()
        {
            return false;
        }
        /// <summary>
        /// Check the command line entries 
        /// </summary>
        protected void HandleCommandLine()
        {
            // Start without having command line processed: Master mode with device list
            if (Environment.CommandLine.Length <= 0)
            {
                return;
            }
        }
        /// <summary>
        /// The button access differs in the master mode with a list of devices, and in the detail mode, and also in the detail dialog W/ and W/O master
        /// </summary>
        protected void PrepareButtons()
        {
            // Compares types, not instances. In detail-only mode both controller slots hold
            // ConfigCtl, so this branch is always taken there.
            if (currentControl_.GetType() == dataController_.DetailControl.GetType())
			{
				ResetBtn.Visible = true;
				// Reset waits for a device connection (BaseCtl_DeviceConnectionChanged) and Apply
				// waits for a valid change (BaseCtl_DataChanged). Finish starts enabled.
				ResetBtn.Enabled = false;
                ApplyBtn.Visible = true;
                ApplyBtn.Enabled = false;
				FinishBtn.Visible = true;
				FinishBtn.Enabled = true;
				CancelCloseBtn.Visible = true;
				CancelCloseBtn.Enabled = true;
            	  	
				if (detailDialogOnly_)
				{
					// CancelCloseBtn_Click acts on Tag, not on Text. "Close" closes the form and
					// "Cancel" returns to the master dialog, so Text and Tag are kept in step.
					CancelCloseBtn.Text = "Close";
                	CancelCloseBtn.Tag = "Close";
				}
				else
				{
					CancelCloseBtn.Text = "Cancel";
                	CancelCloseBtn.Tag = "Cancel";
				}
            }
            else
            {
                // The list view offers only closing. The action buttons return through
                // PrepareButtons when a detail dialog is shown.
                ResetBtn.Visible = false;
                ApplyBtn.Visible = false;
                FinishBtn.Visible = false;
                CancelCloseBtn.Visible = true;
                CancelCloseBtn.Enabled = true;
                CancelCloseBtn.Text = "Close";
                CancelCloseBtn.Tag = "Close";

            }
        }

        /// <summary>
        /// Present the configuration data validity check with red and green indication
        /// </summary>
        /// <param name="Valid">Configuration data validity</param>
        protected void PresentErrorOfChangedDeviceData(bool Valid)
        {
            // The status label is touched only when the validation bar is enabled. The field is
            // readonly and is set to false where it is declared.
            if (!ValidationResultBarEnabled)
                return;
            // The colored label is visible only for invalid data.
            toolStripStatusLabel2.Visible = !Valid;
            if (Valid)
            {
                toolStripStatusLabel2.BackColor = Color.LimeGreen;
            }
            else
            {
                toolStripStatusLabel2.BackColor = Color.Red;
            }
        }
        /// <summary>
        /// Presents the window title (application), the package information in the title bar, 
        /// and the dialog information at the top of the form
        /// </summary>
        protected void PresentInformation()
        {
            // Set the application title plus the detail-dependent information beside the standard window title
            Text = dataController_.WindowTitle + " - " + dataController_.PackageInformation;

            // The Panel2 refresh repaints the side bar, whose paint handler draws
            // dataController_.AppInformation.
            DialogInformationLbl.Text = dataController_.DialogInformation;
            VerticalLayoutSc.Panel2.Refresh();
        }
        #endregion callbacks
        #region controls
        /// <summary>
        /// Apply/modify/create data by calling the dialog controls 
        /// </summary>
        protected void ApplyBtn_Click(object sender, EventArgs e)
        {
            // If ever errors being found data can't be applied yet
            bool ApplyBtnEnabled = dataController_.ApplyChanges();

            // Refresh the data - either in master or in detail mode
            RefreshData();

			// Also the detail control needs the refreshed data
            ConfigCtl.RefreshData();
            
            // ApplyChanges returns true when the data were applied without errors. After a
            // successful apply, Apply is disabled. After a failed one it stays enabled so the user
            // can retry. These lines run after both refreshes, so they set the final button state.
            ApplyBtn.Enabled = !ApplyBtnEnabled;
            FinishBtn.Enabled = true;
        }
        /// <summary>
        /// Cancel/close the detail dialog or the total dialog.
        /// </summary>
        protected void CancelCloseBtn_Click(object sender, EventArgs e)
        {
            // The branch is chosen by the Tag set in PrepareButtons. CancelCloseBtn is also the
            // form's CancelButton, so pressing Escape ends up here too.
            if (CancelCloseBtn.Tag!=null && (CancelCloseBtn.Tag as string).Equals("Cancel"))
            {
                // new TimeSpan(1) is one tick, 100 nanoseconds, so the stop is requested with
                // almost no wait before the master dialog is rebuilt.
                ConfigCtl.StopAsyncOperations(new TimeSpan(1));

                // Cancel what has been typed in the currently selected detail dialog and show the master dialog again
                ActivateMasterDialog();
            }
            else
            {
                // Close total dialog
                Close();
            }
			
        }
        /// <summary>
        /// Catch the device title change caused by a new device type selection
        /// </summary>
        protected void BaseCtl_DeviceTitleChanged(object sender, EventArgs e)
        {
			// The controller has to take the new title first, because PresentInformation reads its
			// WindowTitle and DialogInformation.
			dataController_.OnDeviceTitleChange(sender, e);

            // Even when the detail dialog has only been opened the title must be refreshed:
            PresentInformation();
        }
        /// <summary>
        /// React on changing configuration data by respectively enabling/disabling the action buttons
        /// </summary>
        protected void BaseCtl_DataChanged(object sender, DataChangedEventArgs e)
        {
            // With changed data, Apply and Finish both follow validity. With unchanged data there
            // is nothing to apply, Finish still follows validity, and the bar is shown as valid.
            if (e.Changed)
            {
                ApplyBtn.Enabled = e.Valid;
                FinishBtn.Enabled = e.Valid;
                PresentErrorOfChangedDeviceData(e.Valid);
            }
            else
            {
                ApplyBtn.Enabled = false;
                FinishBtn.Enabled = e.Valid;
                PresentErrorOfChangedDeviceData(true);
            }
        }
        /// <summary>
        /// React on changing device connection state by respectively enabling/disabling the reset button
        /// </summary>
        protected void BaseCtl_DeviceConnectionChanged(object sender, DeviceConnectionChangedEventArgs e)
        {
            // The reset button must not be enabled as long as there is no connection established towards a device that may be configured.
            ResetBtn.Enabled = e.Connected;
        }
        /// <summary>
        /// Cancel ongoing operations before closing the UI.
        /// </summary>
        protected void ConfigManForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close path before the controls are disposed. That includes Close()
            // from the Cancel/Close and Finish buttons and the window's close box.
            ConfigCtl.ShutDown();
        }
        /// <summary>
        /// Get configuration data and and show it
        /// </summary>
        protected void ConfigManForm_Load(object sender, EventArgs e)
        {
            try
            {
                // The controller is refreshed only after HandleCommandLine. In master mode
                // ActivateMasterDialog refreshes once more.
                Cursor = Cursors.AppStarting;
                // Center the logo
                LogoPic.Left = (VerticalLayoutSc.Panel2.ClientSize.Width - LogoPic.Width) / 2;


                // Check which dialog shall be shown, and what server to be selected (command line)
				HandleCommandLine();

				// Refresh the data only now since it could be following command line requests (e.g. detail dialog with selected server)
                dataController_.RefreshData(detailDialogOnly_);

                // Present the applicable dialog:
                if (!detailDialogOnly_)
                {
                    // Master + detail dialogs: Start with the master dialog
                    PDUAPIListCtl.ActionRequested += new EventHandler<ActionRequestEventArgs>(dataController_.OnActionRequested);
                    // ActionRequested is attached before the master dialog is shown, so requests
                    // from the list already reach the controller.
                    ActivateMasterDialog();
                }
                else
                {
                    // Only detail dialog:
                    ActivateDetailDialog(dataController_.SelectedPDUAPI); 
                }
                // Reached only if activation did not throw. The finally block restores the cursor
                // either way.
                initialized_ = true;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }


        /// <summary>
        /// Refresh the lower panel of the horizontal splitter on resizing
        /// </summary>
        protected void ConfigManForm_Resize(object sender, EventArgs e)
        {
            HorizontalLayoutSc.Panel2.Refresh();
        }
        /// <summary>
        /// Called when the form is shown for the first time.
        /// </summary>
        protected void ConfigManForm_Shown(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Finish the whole configuration process by applying the configuration data and exiting the tool
        /// </summary>
        protected void FinishBtn_Click(object sender, EventArgs e)
        {
            // Finish applies through ConfigCtl directly, while Apply goes through the data
            // controller. A true result means the data were applied without errors.
            bool ApplyBtnEnabled = ConfigCtl.ApplyChanges();

            // If data have been applied without errors, we can close the configuring tool
            // With data errors (see error list), we stay in the tool
            if (ApplyBtnEnabled)
            {
				// Master and detail are the same object only in the detail-only setup, where
				// finishing ends the tool. With a list, finishing returns to it.
				if (dataController_.MasterControl.Equals(dataController_.DetailControl))
                {
                    Close();
                }
                else 
                {
                    // Show the master control in any cases  
                    ActivateMasterDialog();
                }
            }
            else
            {
                // ApplyBtnEnabled is false on this path, so Apply is enabled for another attempt.
                ApplyBtn.Enabled = !ApplyBtnEnabled;
                FinishBtn.Enabled = true;
            }
		}
        /// <summary>
        /// Show the applicable dialog, 
        /// replacing the dialog currently displayed
        /// </summary>
        /// <param name="ControlToDisplay">The current dialog to be shown</param>
        protected void SwitchDisplayedControl(BaseCtl ControlToDisplay)
        {
            // At first save the potentially new view mode and show the data controller view accordingly
            currentControl_ = ControlToDisplay;

            // currentControl_ is assigned first because PrepareButtons reads it. Visibility is not
            // changed here.
            PrepareButtons();
        }

        /// <summary>
        /// Resets the currently displayed control with all data in it.
        /// </summary>
        protected void ResetBtn_Click(object sender, EventArgs e)
        {
            // Refresh the data 
            // NOTE: Master dialog means always again the main device list - there may be a changed selection (e.g. Configure... from the context menu) 
            //       or a modified list of configured devices in the meantime
            RefreshData();

            // The form-level refresh re-initializes only the master control, so ConfigCtl is
            // refreshed separately to reload the detail panel as well.
            ConfigCtl.RefreshData();
        }
        /// <summary>
        /// Manually paint the Vendor pic, and paint the application title vertically
        /// </summary>
        private void VerticalLayoutSc_Panel2_Paint(object sender, PaintEventArgs e)
        {
            // Move the new pic
            foreach (PictureBox pic in VerticalLayoutSc.Panel2.Controls)
            {
                Type t = pic.GetType();
                // Exact type match, so subclasses of PictureBox are not moved.
                if (t.Equals(typeof(PictureBox)))
                {
                    // Just center it
                    int center = (((sender as Panel).Width) - pic.Width) / 2;
                    // With the designer sizes, Panel2 is 698 - 564 - 10 = 124 pixels wide, so the
                    // 100-pixel logo gets Left = (124 - 100) / 2 = 12.
                    pic.Left = center;
				}
			}
			// Logo can remain bound down
            LogoPic.Left = (((sender as Panel).Width) - LogoPic.Width) / 2;
            
            // Optionally write some extra information vertically to the top
            if (ExtraApplicationInformationEnabled)
            {
                Graphics g = e.Graphics;
                float FontSize = 24;
                FontFamily ff = new FontFamily("Arial");
                Font normalFont = new Font("Arial", FontSize, FontStyle.Italic, GraphicsUnit.Point, 0, true);
                // The line height in pixels becomes the width of each vertical text column.
                float FontHeight = normalFont.GetHeight();
                StringFormat format = new StringFormat();
                SolidBrush white = new SolidBrush(Color.WhiteSmoke);
                format.FormatFlags = StringFormatFlags.DirectionVertical;
                format.Alignment = StringAlignment.Center;
                SplitterPanel screen_=sender as SplitterPanel;
                int VerticalLocationY = 10;
                if (dataController_.AppInformation.Contains(Environment.NewLine))
                {
                    // RemoveEmptyEntries drops blank lines, so consecutive newlines never produce
                    // empty columns. Only the first two remaining lines are drawn.
                    string[] NewLines = dataController_.AppInformation.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                    string PrintString = "";
                    float horizontal = 0F;
                    float width = FontHeight;
                    // Columns start 10 pixels from the top and end 20 pixels above the logo. With
                    // LogoPic.Top at 406 that is 386 pixels.
                    float height = LogoPic.Top - 20;
                    if (1 < NewLines.Length)
                    {
                        PrintString = NewLines[1];
                        // The second line is placed one column left of the panel center and the
                        // first line starts at the center, so the two columns sit side by side
                        // around the middle.
                        horizontal = (screen_.ClientSize.Width / 2F) - FontHeight;
                        RectangleF rect = new RectangleF(horizontal, VerticalLocationY, width, height);
                        g.DrawString(PrintString, normalFont, white, rect, format);
                    }

                    PrintString = NewLines[0];
                    horizontal = (screen_.ClientSize.Width / 2F);
                    {
                        RectangleF rect = new RectangleF(horizontal, VerticalLocationY, width, height);
                        g.DrawString(PrintString, normalFont, white, rect, format);
                    }
                }
                else
                {
                    string PrintString = dataController_.AppInformation;
                    // A single line is centered on the panel, unlike the two-line case where the
                    // first column starts at the center.
                    float horizontal = (screen_.ClientSize.Width - FontHeight) / 2F;
                    float width = FontHeight;
                    float height = LogoPic.Top - 20;
                    RectangleF rect = new RectangleF(horizontal, VerticalLocationY, width, height);
                    g.DrawString(PrintString, normalFont, white, rect, format);
                }
            }
        }
        /// <summary>
        /// Placeholder for painting the logo pic according to a given size; currently does nothing
        /// </summary>
        private void PrintPicData(PictureBox pic, System.Drawing.Point center, string info)
        {

        }
        /// <summary>
        /// React on status strip resizing by repositioning the buttons
        /// </summary>
        private void statusStrip1_Resize(object sender, EventArgs e)
        {
            // The buttons are children of the form, not items of the strip, so they are placed by
            // hand whenever the strip changes size.
            PositionActionButtons();
        }
        /// <summary>
        /// Position the buttons according to the right screen edge by building up an equidistant frame containing the buttons
        /// and by using the status strip to obtain a proper Y position
        /// </summary>
        private void PositionActionButtons()
        {
            // The gap is taken from the current positions, so it stays the same across repeated
            // calls. With the designer values it is 588 - 486 - 96 = 6.
            int BtnDistance = CancelCloseBtn.Left - FinishBtn.Left - FinishBtn.Width;
            // This margin centers CancelCloseBtn under the side bar. Panel2 starts at 564 + 10 =
            // 574, so the margin is (698 - 574 - 96) / 2 = 14.
            int VerticalInnerBarPixels = (ClientRectangle.Width - VerticalLayoutSc.Panel2.Left - CancelCloseBtn.Width) / 2;
            int ActionBarWidth = statusStrip1.Width;
            // This is the Y coordinate that centers a button vertically in the strip: 471 + (55 -
            // 40) / 2 = 478.
            int ActionBarHeight = statusStrip1.Top + (statusStrip1.Height - ResetBtn.Height) / 2;
            // Buttons are laid out from right to left. Cancel goes at 698 - 14 - 96 = 588, then
            // Finish at 486, Apply at 384 and Reset at 282.
            CancelCloseBtn.Location = new Point(ActionBarWidth - VerticalInnerBarPixels - CancelCloseBtn.Width, ActionBarHeight);
            FinishBtn.Location = new Point(CancelCloseBtn.Left - BtnDistance - FinishBtn.Width, ActionBarHeight);
            ApplyBtn.Location = new Point(FinishBtn.Left - BtnDistance - ApplyBtn.Width, ActionBarHeight);
            ResetBtn.Location = new Point(ApplyBtn.Left - BtnDistance - ResetBtn.Width, ActionBarHeight);

        }
        /// <summary>
        /// Paint the status bar (incl. action buttons and result bar) according to new size
        /// </summary>
        private void statusStrip1_Paint(object sender, PaintEventArgs e)
        {
            // Repeated on each paint of the strip. The result depends only on the current sizes,
            // so repeating it yields the same positions.
            PositionActionButtons();
        }
        #endregion controls
    }
}
