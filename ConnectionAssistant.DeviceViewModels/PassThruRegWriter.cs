/*
 * Maintains the registry entries under the PassThruSupport.04.04 key in HKLM for this vendor's
 * devices. Construction first deletes every existing subkey whose Vendor value matches the vendor
 * string. It then resolves the configuration program folder and the PDU DLL folder from the
 * registry, falling back to folders under Program Files (x86). After that, each addDevice call
 * writes one entry and takes the next slot number. Numbering is per instance, so a new writer
 * clears the old entries and starts again at slot 1.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace ConnectionAssistant.DeviceViewModels
{
    public class PassThruRegWriter
    {
        private const string _vendorName = "seltavan gmbh (Kirchentellinsfurt, Germany)";
        /// <summary>
        /// This is the slot counter used by addDevice. It starts at 0 and is incremented before
        /// use, so the first slot is 1.
        /// </summary>
        private int pos = 0;
        private string _configPath;
        private string _pduPath;

        public PassThruRegWriter()
        {
            string prgfiles = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86);

            RegistryKey rkroot = Registry.LocalMachine.OpenSubKey(@"Software\PassThruSupport.04.04");
            string[] paths;
            // When the root key is absent, the list is empty, so nothing below dereferences
            // rkroot.
            if (rkroot != null)
                paths = rkroot.GetSubKeyNames();
            else
                paths = new string[0];

            // Matching names are collected first and deleted only after the enumeration is done
            // and the root key is closed.
            List<string> deletePathList = new List<string>();

            RegistryKey rk;
            foreach (String path in paths)
            {
                rk = rkroot.OpenSubKey(path);
                try
                {
                    // If a subkey cannot be opened, rk is null and the exception thrown here is
                    // caught and printed. Scanning continues with the next subkey.
                    string vendor = rk.GetValue("Vendor") as string;
                    if (vendor == _vendorName)
                        deletePathList.Add(path);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }

                if (rk != null)
                    rk.Close();
            }
            if (rkroot != null)
                rkroot.Close();

            // A failed delete is reported and the loop goes on with the next entry.
            foreach(string path in deletePathList)
            {
                try
                {
                    Registry.LocalMachine.DeleteSubKeyTree(@"Software\PassThruSupport.04.04\" + path);
                }
                catch(Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            RegistryKey rkConfigPath = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\seltavan\ConnectionAssistant");
            if (rkConfigPath != null)
            {
                // The value is kept only if it is a string. A missing or non-string value leaves
                // null and triggers the default folder below.
                _configPath = rkConfigPath.GetValue("ProgramPath") as string;
                rkConfigPath.Close();
            }
            if (_configPath == null)
                _configPath = prgfiles + @"\samtec\ConnectionAssistant";

            rkConfigPath = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\seltavan\D-PDU API\Free");
            if (rkConfigPath != null)
            {
                _pduPath = rkConfigPath.GetValue("DLLPath") as string;
                rkConfigPath.Close();
            }
            if (_pduPath == null)
                _pduPath = prgfiles + @"\samtec\D-PDU API\bin";
        }

        /// <summary>
        /// Each call takes the next slot number, starting at 1, and the entry points at the DLL in
        /// that numbered subfolder. For example, the second device gets FunctionLibrary set to
        /// _pduPath\2\seltavan32.dll.
        /// </summary>
        public bool addDevice(uint serial, string name)
        {
            pos++;

            // CreateSubKey also opens an existing key, so adding the same name again overwrites
            // its values.
            RegistryKey rk = Registry.LocalMachine.CreateSubKey(@"Software\PassThruSupport.04.04\" + name);

            rk.SetValue("Vendor", _vendorName); 
            rk.SetValue("Name", name); 
            rk.SetValue("ConfigApplication", _configPath + @"\ConnectionAssistant.exe"); 
            rk.SetValue("FunctionLibrary", _pduPath+ @"\"+pos+@"\samtec32.dll"); 
            rk.SetValue("CAN", 0); 
            rk.SetValue("ISO15765", 0); 
            rk.SetValue("J1850PWM", 0); 
            rk.SetValue("J1850VPW", 0); 
            rk.SetValue("ISO9141", 0); 
            rk.SetValue("ISO14230", 0); 
            rk.SetValue("SCI_A_ENGINE", 0); 
            rk.SetValue("SCI_A_TRANS", 0); 
            rk.SetValue("SCI_B_ENGINE", 0); 
            rk.SetValue("SCI_B_TRANS", 0); 
            // The cast makes SetValue store a DWORD. A uint passed as is would be written as a
            // string.
            rk.SetValue("SerialNumber", (int)serial);
            rk.SetValue("LogFile", ""); 
            rk.SetValue("LogLevel", 0); 
            // Sets a limit of 1048576 bytes, which is 1 MiB.
            rk.SetValue("MaxLogFileSize", 1048576); 
            rk.SetValue("MaxNumLogFiles", 10); 
            rk.SetValue("PDUApiDll", _pduPath); 
            rk.SetValue("PDUApiOptionStr", ""); 
            rk.Close();
            // Failures surface as exceptions; the method returns true whenever it completes.
            return true;
        }
    }
}
