using System;
using System.Windows.Forms;
using System.Drawing;

using Calrito.PDUAPI.ConfigData;

namespace Calrito.PDUAPI.ConfigManCtls
{
    /// <summary>
    /// Derivable base control class for ConfigMan controls
    /// All ConfigMan controls derive from this class; aimed at introducing a common look&feel (e.g. font, subtitle display) among the controls
    /// </summary>
	[ToolboxBitmap(typeof(BaseCtl), "Images.BaseCtl.bmp")]
    public partial class BaseCtl : UserControl
    {
        // frame width in pixels; distance of the ConfigMan control to its container's edge
        private const int frameWidth_ = 15;

        // smallest distance in pixels between two buttons
        private const int buttonDistance_ = 6;

        // internal storage variable
        protected Font globalCtlFontLarge_, globalCtlFontSmall_, globalBtnFont_, globalNodeFont_;

        #region public constants
        /// <summary>
        /// smallest distance in pixels between two buttons
        /// </summary>
        public static int ButtonDistance
        {
            get { return buttonDistance_; }
        }

        /// <summary>
        /// starting coordinate for placing (positioning) child controls on a base control
        /// </summary>
        public virtual int ControlTop
        {
            // Derived controls can override this to leave room above their children. By default it
            // equals FrameWidth.
            get { return FrameWidth; }
        }

        /// <summary>
        /// frame width in pixels; distance of the ConfigMan control to its container's edge
        /// </summary>
        public static int FrameWidth
        {
            get { return frameWidth_; }
        }

        // well-known background color
        public static readonly Color GlobalBackColor = CalritoColors.MediumDark;
        #endregion public constants


        #region public properties

        /// <summary>
        /// large global font, used in phase 1
        /// </summary>
        public Font GlobalCtlFontLarge
        {
            get { return globalCtlFontLarge_; }
        }

        /// <summary>
        /// small global font, used in phase 1
        /// </summary>
        public Font GlobalCtlFontSmall
        {
            get { return globalCtlFontSmall_; }
        }

        /// <summary>
        /// button font
        /// </summary>
        public Font GlobalBtnFont
        {
            get { return globalBtnFont_; }
        }

        /// <summary>
        /// global font for nodes (e.g. DoIPModule)
        /// </summary>
        public Font GlobalNodeFont
        {
            get { return globalNodeFont_; }
        }
        #endregion

        #region events
        /// <summary>
        /// Emitted when any of the control's shown details are modified
        /// </summary>
        public event EventHandler DeviceTitleChanged;

        /// <summary>
        /// Emitted when the ConfigurationData get modified either by user interaction with the ConfigMan control, or when refreshing the contents of the control
        /// </summary>
        public event EventHandler<DataChangedEventArgs> DataChanged;

        /// <summary>
        /// Emitted when the device connection state gets changed either by user interaction with the ConfigMan control, or when refreshing the contents of the control
        /// Applies only to the Nwm control. Neither the Dlm nor the Cfm controls support Device Connection management. Rather, they operate on the underlying configured device.
        /// </summary>
        public event EventHandler<DeviceConnectionChangedEventArgs> DeviceConnectionChanged;

        /// <summary>
        /// When parent classes perform actions that need to be routed to inner classes, use this event on the parent class
        /// </summary>
        public event EventHandler<ActionRequestEventArgs> ActionRequested;

        #endregion events

        // visually hint at the fact that an input box can (or not) contain the entered data
        public readonly Color InputErrorColor = Color.Bisque;
        public readonly Color InputDefaultColor = SystemColors.Window; 

        /// <summary>
        /// defines which actions are relayed to outer controls
        /// </summary>
        public enum ActionType
        {
            /// <summary>
            /// Listed first, so it has value 0 and is what an unassigned ActionType field holds.
            /// </summary>
            Unknown,
            Add,
            InfoEdit,
            Remove,
            Refresh,
            LocalUpdate,
            ShowDetailList,
            RemoteUpdate,
            Apply
        };


        #region public methods

        /// <summary>
        /// activates the first input element of the control
        /// </summary>
        public virtual void ActivateFirstInput()
        {
        }

        /// <summary>
        /// Apply changes to underlying data (if any) in the ConfigMan ConfigurationData 
        /// </summary>
        public virtual bool ApplyChanges()
        {
            // The default has nothing to apply, so it reports success. Overrides return false when
            // the edits could not be written.
            return true;
        }
        #endregion public methods

        //! passed to debugDialog customer service dialog parameter; the debugDialog itself sets the correct dialogInformation
		protected string dialogInformation_ = "Dialog Information";
        /// <summary>
        /// Keeps the default text until a derived control or the debug dialog assigns
        /// dialogInformation_.
        /// </summary>
        public string DialogInformation { get { return dialogInformation_; } }

        //! whether another connection attempt is needed for committed data to take effect;
        //! always true for Nwm (Network configuration manager)
        protected bool reconnectRequired_;
        /// <summary>
        /// Stays false unless a derived control sets reconnectRequired_.
        /// </summary>
        public bool ReconnectRequired { get { return reconnectRequired_; } }

        public BaseCtl()
        {
            // Fonts are created before any designer code runs, so derived controls can already
            // read the Global*Font properties in their own InitializeComponent, which runs after
            // this base constructor.
            prepareFonts();
            // The designer code sets a FixedSingle border, which BaseCtl_Load later replaces with
            // None when the control loads.
            InitializeComponent();
        }

        /// <summary>
        /// frees unmanaged connection resources when called
        /// </summary>
        public virtual void ShutDown()
        {
        }

        /// <summary>
        /// stops all asynchronous operations from the sub-controls (i.e. Cfm, Dlm, Nwm); before Invoking, call IListener.Shutdown()
        /// </summary>
        /// <param name="Timeout">wait period until method forcefully returns</param>
        /// <returns></returns>
        public virtual bool StopAsyncOperations(TimeSpan Timeout)
        {
            // The default owns no background work, so it reports that everything stopped within
            // the timeout.
            return true;
        }

        /// <summary>
        /// initializes fonts for future use
        /// </summary>
        protected void prepareFonts()
        {
            // Any failure here is swallowed. Fonts not yet created stay null and their properties
            // then return null, so callers must cope with a null font.
            try
            {
                // The trailing 0 is the GDI character set argument. Sizes are in points: 20.25 for
                // headings, 14.25 for the rest.
                globalCtlFontLarge_ = new Font("Arial", 20.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
                globalCtlFontSmall_ = new Font("Arial", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
                globalBtnFont_ = new Font("Arial", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
                // Node and button fonts are the same Font instance, so disposing or changing one
                // affects both.
                globalNodeFont_ = globalBtnFont_;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// positions a FrameCtl control on a BaseCtl control inside its client area
        /// </summary>
        /// <param name="ctl">FrameCtl-based control</param>
        protected void positionControl(FrameCtl ctl)
        {
            // X is always the frame width, but Y comes from the virtual ControlTop. With the
            // default ControlTop the child lands at (15, 15). An override that reserves space at
            // the top moves it down without changing X.
            ctl.Location = new Point(FrameWidth, ControlTop);
        }

        /// <summary>
        /// fires the event above
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnDataChanged(DataChangedEventArgs e) 
        {
            // With no subscribers the event is simply not raised. The same holds for the other On*
            // methods below.
            if (DataChanged != null)
                DataChanged(this, e);
        }

        /// <summary>
        /// fires the event above
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnDeviceConnectionChanged(DeviceConnectionChangedEventArgs e)
        {
            if (DeviceConnectionChanged != null)
                DeviceConnectionChanged(this, e);
        }

        /// <summary>
        /// fires the event above; event requires eventargs
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnTitleChanged(System.EventArgs e)
        {
            if (DeviceTitleChanged != null)
                DeviceTitleChanged(this, e);
        }

        /// <summary>
        /// fires the event above
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnActionRequested(ActionRequestEventArgs e)
        {
            if (ActionRequested != null)
                ActionRequested(this, e);
        }

        /// <summary>
        /// update all UI elements with data from the ConfigurationData object
        /// </summary>
        public virtual void RefreshData()
        {
        }

        #region user-interface handling
        /// <summary>
        /// general Load notifyer
        /// </summary>
        protected void BaseCtl_Load(object sender, EventArgs e)
        {
            // no borders other than those set with BorderStyle property
            BorderStyle = BorderStyle.None;
        }

        protected void BaseCtl_Paint(object sender, PaintEventArgs e)
        {
        }

        protected void BaseCtl_Resize(object sender, EventArgs e)
        {
        }
        #endregion user-interface handling

        /// <summary>
        /// initializes the control with a .NET API interface object
        /// </summary>
        public virtual void Initialize(ConfigData.PDUAPI PduApi)
        {

        }

        /// <summary>
        /// initializes the control with the given configuration data
        /// </summary>
        public virtual void Initialize(ConfigurationData ConfigurationData)
        {
        }
    }

    /// <summary>
    /// Arguments for the ActionRequested event
    /// </summary>
    public class ActionRequestEventArgs : EventArgs
    {
        /// <summary>
        /// Public fields, so any handler can change Action or Data before later handlers see them.
        /// Data may be null.
        /// </summary>
        public BaseCtl.ActionType Action;
        public object Data;

        public ActionRequestEventArgs(BaseCtl.ActionType Action, object Data)
        {
            this.Action = Action;
            this.Data = Data;
        }
    }
}
