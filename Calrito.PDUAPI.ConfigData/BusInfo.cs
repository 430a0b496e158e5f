/*
 * Holds one bus's name, type and pin assignment, fixed at construction; the pin values and the
 * description are read from the given PinInfo, so reading them with a null PinInfo throws.
 */
namespace Calrito.PDUAPI.ConfigData
{
	public class BusInfo
	{
		protected string	name_ = "";
		protected string	busType_ = "";
		protected PinInfo	pins_;

		public string Name
		{
			get
			{
				return name_;
			}
		}

		public string BusType
		{
			get
			{
				return busType_;
			}
		}

		public string Pinning
		{
			get
			{
				return pins_.Description;
			}
		}

        public string BusDescription
        {
            get
            {
                if( string.IsNullOrEmpty( Pinning ) )
                {
                    return name_;
                }
                // Example: name 'CAN' with pinning '6,14' gives 'CAN (6,14)'.
                return name_ + " (" + Pinning + ")";
            }
        }

		public string Pin1
		{
			get
			{
				return pins_.Pin1;
			}
		}

		public string Pin2
		{
			get
			{
				return pins_.Pin2;
			}
		}

		public BusInfo( string Name, string BusType, PinInfo Pins )
		{
			name_ = Name;
			busType_ = BusType;
			pins_ = Pins;
		}
	}
}
