// Stand-in for DeviceId.Windows and DeviceId.Windows.Wmi (not served here; only the DeviceId
// core package is): the Windows components of the device id, read through WMI with
// System.Management. OnWindows runs its builder only on Windows, as the package does. Under Mono
// WMI throws NotImplementedException: the MAC address then comes from the core package's
// MacAddressDeviceIdComponent (the package's own fallback), and the drive serial has no value.
using System;
using System.Collections.Generic;
using System.Management;
using DeviceId.Windows.Wmi.Components;

namespace DeviceId
{
    public static class WindowsDeviceIdBuilderExtensions
    {
        public static DeviceIdBuilder OnWindows(this DeviceIdBuilder builder, Action<WindowsDeviceIdBuilder> windowsBuilder)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                windowsBuilder(new WindowsDeviceIdBuilder(builder));
            return builder;
        }
    }

    public class WindowsDeviceIdBuilder
    {
        private readonly DeviceIdBuilder builder;

        public WindowsDeviceIdBuilder(DeviceIdBuilder builder) { this.builder = builder; }

        public WindowsDeviceIdBuilder AddProcessorId()
        {
            builder.AddComponent("ProcessorId", new WmiDeviceIdComponent("Win32_Processor", "ProcessorId"));
            return this;
        }

        public WindowsDeviceIdBuilder AddMotherboardSerialNumber()
        {
            builder.AddComponent("MotherboardSerialNumber", new WmiDeviceIdComponent("Win32_BaseBoard", "SerialNumber"));
            return this;
        }

        public WindowsDeviceIdBuilder AddSystemDriveSerialNumber()
        {
            builder.AddComponent("SystemDriveSerialNumber", new WmiSystemDriveSerialNumberDeviceIdComponent());
            return this;
        }
    }
}

namespace DeviceId.Windows.Wmi.Components
{
    /// <summary>The values of one WMI property over all instances of a class, sorted and joined with commas.</summary>
    public class WmiDeviceIdComponent : IDeviceIdComponent
    {
        private readonly string className;
        private readonly string propertyName;

        public WmiDeviceIdComponent(string className, string propertyName)
        {
            this.className = className;
            this.propertyName = propertyName;
        }

        public string GetValue()
        {
            List<string> values = new List<string>();
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher($"SELECT {propertyName} FROM {className}"))
            {
                foreach (ManagementBaseObject item in searcher.Get())
                {
                    string value = item[propertyName]?.ToString();
                    if (!string.IsNullOrEmpty(value))
                        values.Add(value);
                }
            }
            values.Sort();
            return string.Join(",", values);
        }
    }

    /// <summary>MAC addresses of the network adapters, sorted and joined with commas.</summary>
    public class WmiMacAddressDeviceIdComponent : IDeviceIdComponent
    {
        private readonly bool excludeWireless;
        private readonly bool excludeNonPhysical;

        public WmiMacAddressDeviceIdComponent(bool excludeWireless, bool excludeNonPhysical)
        {
            this.excludeWireless = excludeWireless;
            this.excludeNonPhysical = excludeNonPhysical;
        }

        public string GetValue()
        {
            try
            {
                return GetValueWmi();
            }
            catch (Exception)
            {
                return new DeviceId.Components.MacAddressDeviceIdComponent(excludeWireless).GetValue();
            }
        }

        private string GetValueWmi()
        {
            List<string> values = new List<string>();
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT MACAddress, PhysicalAdapter, NetConnectionID FROM Win32_NetworkAdapter WHERE MACAddress IS NOT NULL"))
            {
                foreach (ManagementBaseObject item in searcher.Get())
                {
                    if (excludeNonPhysical && !(item["PhysicalAdapter"] is bool physical && physical))
                        continue;
                    if (excludeWireless && (item["NetConnectionID"]?.ToString() ?? "").IndexOf("Wi-Fi", StringComparison.OrdinalIgnoreCase) >= 0)
                        continue;
                    values.Add(item["MACAddress"].ToString());
                }
            }
            values.Sort();
            return string.Join(",", values);
        }
    }

    /// <summary>Serial number of the physical disk that holds the system drive.</summary>
    public class WmiSystemDriveSerialNumberDeviceIdComponent : IDeviceIdComponent
    {
        public string GetValue()
        {
            try
            {
                return GetValueWmi();
            }
            catch (Exception)
            {
                return null;
            }
        }

        private string GetValueWmi()
        {
            string systemDrive = Environment.GetFolderPath(Environment.SpecialFolder.System).Substring(0, 2);
            string query = $"ASSOCIATORS OF {{Win32_LogicalDisk.DeviceID='{systemDrive}'}} WHERE ResultClass = Win32_DiskPartition";
            using (ManagementObjectSearcher partitions = new ManagementObjectSearcher(query))
            {
                foreach (ManagementObject partition in partitions.Get())
                {
                    string drives = $"ASSOCIATORS OF {{Win32_DiskPartition.DeviceID='{partition["DeviceID"]}'}} WHERE ResultClass = Win32_DiskDrive";
                    using (ManagementObjectSearcher disks = new ManagementObjectSearcher(drives))
                    {
                        foreach (ManagementObject disk in disks.Get())
                            return disk["SerialNumber"]?.ToString()?.Trim();
                    }
                }
            }
            return null;
        }
    }
}
