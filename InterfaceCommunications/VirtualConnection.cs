namespace InterfaceCommunications
{
   /// <summary>
   /// Inherits IP and Port from TcpConnection but reports its own type, which the extension lookups
   /// rely on.
   /// </summary>
   public class VirtualConnection : TcpConnection
   {
      /// <summary>
      /// virtual connection cannot used domains names
      /// prevent user from changing this
      /// </summary>
      public override bool UseDomainName
      {
          get
          {
              return false;
          }
          set
          {
              //do nothing ;-)
          }
      }

      /// <summary>
      /// Virtual connections are TcpConnection instances too, so test ConnectionType, not the
      /// runtime type, to tell them apart.
      /// </summary>
      public override DeviceConnectionType ConnectionType { get { return DeviceConnectionType.Virtual; } }
   }
}
