namespace InterfaceCommunications
{
    /// <summary>
    /// contains for each SPA file if measurement should be started
    /// so parent know from GUI if SPA file is to be started
    /// </summary>
    public class CreateFromSpaFile : ISpaFileAssociation
    {
        #region Constructors

        public CreateFromSpaFile()
        {
        }
        #endregion

        public string File
        {
            get;
            set;
        }

        /// <summary>
        /// if set to true and measurement is possible (equipment attached)then this SPA file should be started if other logic allows it
        /// </summary>
        public bool? StartMeasurement
        {
            get;
            set;
        }

        /// <summary>
        /// if set to true and BS is possible (equipment attached)then this SPA file should be started if other logic allows it
        /// </summary>
        public bool? StartBlocksequencer
        {
            get;
            set;
        }
    }
}
