/*
 * Wraps one device connection for binding, reporting whether it is TCP or USB, its IP address, and
 * switches for domain-name use, selection and manual IP detection. The domain-name and selection
 * setters write to the connection, compare the owning device view model with the device from
 * configuration to set DeviceChanged, and then raise a change notification. Switching manual
 * detection updates the interface communication's manual IP list and calls the device view model's
 * stop/start scan handler.
 */
using System;
using System.Windows.Input;
using InterfaceCommunications;
using brareZa.ViewModels.MVVMBasics;

namespace ConnectionAssistant.DeviceViewModels
{
   public class DeviceConnectionViewModel : ViewModelBase
   {
      public DeviceConnectionViewModel(IDeviceConnection connection, DeviceViewModel dvm)
      {
         DeviceViewModel = dvm;
         Connection = connection;
      }

      public DeviceViewModel DeviceViewModel { get; private set; }

      public IDeviceConnection Connection { get; private set; }

      public string TCPAddress
      {
         get
         {
            if (Connection is TcpConnection)
            {
               return (Connection as TcpConnection).IP;
            }

            // Non-TCP connections give an empty string instead of an IP.
            return string.Empty;
         }
      }

      public DeviceConnectionType ConnectionType
      {
         get { return Connection.ConnectionType; }
      }

      public bool IsIPConnection
      {
         get { return Connection is TcpConnection; }
      }

      public bool IsUSBConnection
      {
         get { return Connection is UsbConnection; }
      }
      public bool IsDhcpEnabled
      {
         // For USB connections this reads false, and the setter does nothing and raises no
         // notification.
         get { return IsIPConnection && (Connection as TcpConnection).UseDomainName; }
         set
         {
            if (IsIPConnection)
            {
               (Connection as TcpConnection).UseDomainName = value;
               var dev = this.DeviceViewModel.GetDeviceFromConfig();
               // The comparison runs after the write, so DeviceChanged reflects the new value.
               this.DeviceViewModel.DeviceChanged = !this.DeviceViewModel.Equals(dev);
               RaisePropertyChanged("IsDhcpEnabled");
            }
         }
      }

      public bool IsAvailable
      {
         get { return Connection.IsAvailable; }
      }

      public bool IsSelected
      {
         get { return Connection.IsSelected; }
         set
         {
            Connection.IsSelected = value;
            // Only selecting sets SelectedDeviceConnectionInfo; deselecting leaves the earlier
            // value in place.
            if (Connection.IsSelected)
            {
               DeviceViewModel.SelectedDeviceConnectionInfo = this;
            }
            var dev = this.DeviceViewModel.GetDeviceFromConfig();
            this.DeviceViewModel.DeviceChanged = !this.DeviceViewModel.Equals(dev);
            RaisePropertyChanged("IsSelected");
         }
      }

      public bool IsManualDetectionActive
      {
         // No type check here, so a USB connection is looked up under an empty address.
         get { return DeviceViewModel.InterfaceCommunication.IsManualIpRegistered(TCPAddress); }
         set
         {
            if (ConnectionType == DeviceConnectionType.TCP)
            {
               if (value)
               {
                  DeviceViewModel.InterfaceCommunication.AddManualIp(TCPAddress);
               }
               else
               {
                  DeviceViewModel.InterfaceCommunication.RemoveManualIp(TCPAddress);
               }

               // No change notification is raised for this property.
               DeviceViewModel.OnExecuteStopStartScan(new EventArgs());
            }
         }
      }

      public bool IsManualDetectable
      {
         get
         {
            // Offered for TCP connections that are unavailable, or already registered so they can
            // be removed.
            return Connection.ConnectionType == DeviceConnectionType.TCP && 
               (!IsAvailable || IsManualDetectionActive);
         }
      }

      #region ToggleDHCPConfigCommand

      private ICommand _toggleDHCPConfigCommand;

      public ICommand ToggleDHCPConfigCommand
      {
         get
         {
            return _toggleDHCPConfigCommand ?? (_toggleDHCPConfigCommand = new RelayCommand(p => ExecuteToggleDHCPConfigCommand()));
         }
      }

      private void ExecuteToggleDHCPConfigCommand()
      {
         // Going through the setter applies the DeviceChanged update and notification.
         IsDhcpEnabled = !IsDhcpEnabled;
      }

      #endregion ToggleDHCPConfigCommand
   }
}
