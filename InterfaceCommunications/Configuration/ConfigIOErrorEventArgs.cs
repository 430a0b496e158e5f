/*
 * Carries the operation name plus a short and a long message for a configuration read or write
 * error, all fixed when the event data is built.
 */
using System;

namespace InterfaceCommunications.Configuration
{
    public class ConfigIOErrorEventArgs:EventArgs
    {
        public ConfigIOErrorEventArgs(string operation, string shortMessage, string longMessage)
        {
            Operation = operation;
            ShortMessage = shortMessage;
            LongMessage = longMessage;
        }

        public string Operation { get; private set; }
        public string ShortMessage { get; private set; }
        public string LongMessage { get; private set; }
    }
}
