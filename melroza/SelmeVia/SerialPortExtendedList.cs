/*
 * Builds a list of SerialPortExtendedInfo entries for serial ports and gives them readable
 * captions. GetPortList first fills the caller's ArrayList with every name from COM1 to COM256,
 * plus any other name the system reports, each captioned with its bare name. It then queries WMI
 * Plug and Play devices and appends a device description to the caption of each entry whose number
 * appears as "(COMn)" in a device caption. A second WMI routine does the same from
 * Win32_SerialPort DeviceID values. WMI failures are swallowed, so entries keep their plain
 * captions.
 */
using System;
using System.Collections.Generic;

namespace SelmeVia
{
    class SerialPortExtendedList
    {
        /// <summary>
        /// Everything after the first three characters is taken as the number, so "COM12" gives 12.
        /// A name of three characters or fewer, or a non-numeric tail, throws, and every caller
        /// catches that.
        /// </summary>
        static int getPortNumber(string aPortName)
        {
            return int.Parse(aPortName.Substring(3));
        }
       

        static void getAvailablePorts(System.Collections.ArrayList portList)
        {
            // The list is cleared first, so the caller's contents are replaced rather than
            // appended to.
            portList.Clear();

            System.Collections.ArrayList namesList = new System.Collections.ArrayList();
            // The fixed COM1..COM256 range lists ports whether or not they exist now. System names
            // are added only when not already present, and IndexOf compares them case-sensitively.
            for (int i = 1; i <= 256; i++)
            {
                namesList.Add("COM" + i.ToString());
            }

            string[] portNames = System.IO.Ports.SerialPort.GetPortNames();
            foreach (string item in portNames)
            {
                if (namesList.IndexOf(item) == -1)
                {
                    namesList.Add(item);
                }
            }


            foreach (string item in namesList)
            {
                try
                {
                    SerialPortExtendedInfo aItem = new SerialPortExtendedInfo();
                    // A name that getPortNumber rejects goes to the catch and is left out of the
                    // list.
                    aItem.PortNumber = getPortNumber(item);
                    // The caption starts as the bare name, so an entry with no device description
                    // still shows something.
                    aItem.Caption = item;
                    aItem.PortName = item;
                    portList.Add(aItem);
                }
                catch (Exception e)
                {
                    // do nothing
                }
            }

            portList.Sort(new SerialPortExtendedInfo.Comparer());
        }

 
        static void getRealPortList(System.Collections.ArrayList portList)
        {
            
            // get real COM port list (with full description)
            try
            {
                System.Management.ObjectQuery wmiQuery;
                wmiQuery = new System.Management.ObjectQuery("SELECT * FROM Win32_SerialPort");

                System.Management.ManagementScope wmiScope;
                wmiScope = new System.Management.ManagementScope(@"root\CIMV2");

                System.Management.ManagementObjectSearcher wmiSearcher;
                wmiSearcher = new System.Management.ManagementObjectSearcher(wmiScope, wmiQuery);

                System.Management.ManagementObjectCollection moc;
                moc = wmiSearcher.Get();

                foreach (System.Management.ManagementObject item in moc)
                {
                    try
                    {
                        // DeviceID is matched by number against entries already in the list. An ID
                        // with no matching entry changes nothing.
                        string DeviceID = (string)item["DeviceID"];  // COM6
                        if (DeviceID != null)
                        {
                            if (DeviceID.StartsWith("COM", StringComparison.InvariantCultureIgnoreCase))
                            {
                                int aPortNumber = getPortNumber(DeviceID);

                                // The loop doesn't stop at the first hit, so every entry with that
                                // number is updated.
                                for (int i = 0; i < portList.Count; i++)
                                {
                                    if ((portList[i] as SerialPortExtendedInfo).PortNumber == aPortNumber)
                                    {
                                        string aCaption = (portList[i] as SerialPortExtendedInfo).PortName;
                                        // Without a WMI Caption, the entry's caption is reset to
                                        // its port name alone.
                                        if (item["Caption"] != null)
                                        {
                                            aCaption = aCaption + " - " + (string)item["Caption"];
                                        }

                                        (portList[i] as SerialPortExtendedInfo).Caption = aCaption;
                                    }
                                }                               
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // do nothing
                    }

                }
            }
            catch (Exception e)
            {
                // do nothing
            }

        }

        // get list of COM port with special vendor Drivers
        static void getUSBPortList(System.Collections.ArrayList portList)
        {

            // Win32_PnpEntity covers all devices, so the port is found from the caption text
            // rather than from a device class.
            try
            {
                System.Management.ObjectQuery wmiQuery;
                wmiQuery = new System.Management.ObjectQuery("SELECT * FROM Win32_PnpEntity");

                System.Management.ManagementScope wmiScope;
                wmiScope = new System.Management.ManagementScope(@"root\CIMV2");

                using (System.Management.ManagementObjectSearcher wmiSearcher = new System.Management.ManagementObjectSearcher(wmiScope, wmiQuery))
                using (System.Management.ManagementObjectCollection moc = wmiSearcher.Get())
                foreach (System.Management.ManagementObject item in moc)
                {
                    try
                    {
                        string Caption = (string)item["Caption"];  
                        if (Caption == null) continue;

                        int s1 = Caption.IndexOf("(COM");
                        if (s1 != -1)
                        {
                            int s2 = Caption.IndexOf(")", s1);
                            if (s2 != -1)
                            {
                                // For "USB Serial Device (COM7)", s1 points at "(" and s2 at ")",
                                // so the substring is "COM7" and the number is 7. The caption then
                                // becomes "COM7 - USB Serial Device (COM7)".
                                string aCOMName = Caption.Substring(s1 + 1, s2 - s1 - 1);

                                int aCOMNumber = getPortNumber(aCOMName);

                                for (int i = 0; i < portList.Count; i++)
                                {
                                    // A later device with the same number overwrites an earlier
                                    // device's caption.
                                    if ((portList[i] as SerialPortExtendedInfo).PortNumber == aCOMNumber)
                                    {
                                        (portList[i] as SerialPortExtendedInfo).Caption = (portList[i] as SerialPortExtendedInfo).PortName + " - " + (string)Caption;
                                    }
                                }
                            }
                        }
                       
                    }
                    catch (Exception e)
                    {
                        // do nothing
                    }

                }
            }
            catch (Exception e)
            {
                // do nothing
            }

        }

       

   
        public static void GetPortList(System.Collections.ArrayList portList)
        {
            // Order matters here: getAvailablePorts clears and fills the list, and getUSBPortList
            // only updates entries already in it.
            getAvailablePorts(portList);
            getUSBPortList(portList);
        }
    }
}
