using System;

using Calrito.PDUAPI.Interface;

namespace Calrito.PDUAPI.ConfigData
{
    /// <summary>host info on display and pin numbering to be included in :PY:class:``BusInfo``</summary>
    public class PinInfo
    {
        /// <summary>indicate which funtion the pin stands for and also indentifies the bus</summary>
        public string Description = "";

        /// <summary>pin of the connector or 0 if not needed</summary>
        public string Pin1 = "";

        /// <summary>pin of the connector or 0 if not needed</summary>
        public string Pin2 = "";

        
        /// <summary>constructor</summary>
        /// <param name="Description">title for the pins</param>
        /// <param name="Pin1">pin number. uint to avoid otherwise neccessary tryParse</param>
        /// <param name="Pin2">pin number. uint to avoid otherwise neccessary tryParse. if '0' pin2 is not used</param>
        public PinInfo(string Description, uint Pin1, uint Pin2)
        {
            // Pin1 is mandatory. A value of 0 throws before any field is set.
            if (0 == Pin1)
            { throw new ArgumentException("PinInfo.PinInfo(): Pin 1 must not be configured as '0'."); }

            this.Description = Description;
            this.Pin1 = Pin1.ToString();
            // A Pin2 of 0 means unused and is stored as "", not "0". For example, PinInfo("CAN",
            // 6, 14) stores "6" and "14".
            if (0 == Pin2)
            {
                this.Pin2 = "";
            }
            else
            {
                this.Pin2 = Pin2.ToString();
            }
        }



    }
}
