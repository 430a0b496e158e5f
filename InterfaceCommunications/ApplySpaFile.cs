using System.Collections.Generic;

namespace InterfaceCommunications
{
    /// <summary>
    /// stores the information on how a SPA file has been applied
    /// were all instances created
    /// has bus, channel, function, protocol been selected
    /// </summary>
    public class ApplySpaFile : ISpaFileAssociation
    {
        #region Constructors

        /// <summary>
        /// The set starts empty rather than null, so callers can add instance numbers without a
        /// null check.
        /// </summary>
        public ApplySpaFile()
        {
            InstanceNumbers = new SortedSet<uint>();
        }
        #endregion

        public string File
        {
            get;
            set;
        }

        /// <summary>
        /// The match flags are nullable, so null can stand for "not yet decided", apart from true
        /// or false.
        /// </summary>
        public bool? BusMatches
        {
            get;
            set;
        }

        public bool? ChannelMatches
        {
            get;
            set;
        }

        public bool? FunctionMatches
        {
            get;
            set;
        }

        public bool? ProtocolMatches
        {
            get;
            set;
        }

        /// <summary>
        /// content of TestMeasSpaFile.InstanceNumbers
        /// parent object (that is creating files) has to remove entries that do not exist
        /// </summary>
        public ISet<uint> InstanceNumbers
        {
            get;
            set;
        }

        /// <summary>
        /// if local apply: Zero means will parent will try to apply to local device
        /// if remote apply: Zero means parent will send file to remote device
        /// </summary>
        public uint? ApplyCounter
        {
            get;
            set;
        }
    }
}
