using System;
using System.Linq;
using System.Management;

namespace DigitalScaleNet.Auxiliar
{
    /// <summary>
    /// Dados do hardware e do sistema lidos por WMI, para a identificação da máquina.
    /// Fora do Windows (Mono) o WMI lança NotImplementedException: o dado que não se lê fica sem
    /// valor (null), sem interromper a identificação da máquina.
    /// </summary>
    internal static class MachineInfo
    {
        /// <summary>
        /// Valores de uma propriedade em todas as instâncias da classe WMI; nenhum se o WMI não lê
        /// </summary>
        private static string[] Ler(string aStrClasse, string aStrPropriedade)
        {
            try
            {
                using (ManagementObjectSearcher lBusca = new ManagementObjectSearcher($"SELECT {aStrPropriedade} FROM {aStrClasse}"))
                {
                    return lBusca.Get().Cast<ManagementBaseObject>()
                        .Select(o => o[aStrPropriedade]?.ToString()?.Trim())
                        .Where(v => !string.IsNullOrEmpty(v)).ToArray();
                }
            }
            catch (Exception)
            {
                return new string[0];
            }
        }

        private static string LerPrimeiro(string aStrClasse, string aStrPropriedade)
        {
            return Ler(aStrClasse, aStrPropriedade).FirstOrDefault();
        }

        /// <summary>
        /// Memória física total, ex. "8 GB"
        /// </summary>
        internal static string GetPhysicalMemory()
        {
            string[] lStrCapacidades = Ler("Win32_PhysicalMemory", "Capacity");
            if (lStrCapacidades.Length == 0)
                return null;
            double lDblBytes = lStrCapacidades.Sum(c => Convert.ToDouble(c));
            return Math.Round(lDblBytes / (1024 * 1024 * 1024), 1) + " GB";
        }

        internal static string GetProcessorId() => LerPrimeiro("Win32_Processor", "ProcessorId");

        internal static string GetProcessorInformation() => LerPrimeiro("Win32_Processor", "Name");

        internal static string GetBoardMaker() => LerPrimeiro("Win32_BaseBoard", "Manufacturer");

        internal static string GetMotherboardSN() => LerPrimeiro("Win32_BaseBoard", "SerialNumber");

        internal static string GetBoardProductId() => LerPrimeiro("Win32_BaseBoard", "Product");

        internal static string GetBIOSmaker() => LerPrimeiro("Win32_BIOS", "Manufacturer");

        internal static string GetBIOSserNo() => LerPrimeiro("Win32_BIOS", "SerialNumber");

        internal static string GetBIOScaption() => LerPrimeiro("Win32_BIOS", "Caption");

        internal static string GetCPUManufacturer() => LerPrimeiro("Win32_Processor", "Manufacturer");

        /// <summary>
        /// Velocidade máxima do processador em GHz (o WMI dá MHz)
        /// </summary>
        internal static double? GetCpuSpeedInGHz()
        {
            string lStrMHz = LerPrimeiro("Win32_Processor", "MaxClockSpeed");
            return lStrMHz == null ? (double?)null : Convert.ToDouble(lStrMHz) / 1000;
        }

        internal static string GetComputerName() => Environment.MachineName;

        internal static string GetOSInformation()
        {
            string lStrNome = LerPrimeiro("Win32_OperatingSystem", "Caption");
            return lStrNome == null ? null : lStrNome + " " + LerPrimeiro("Win32_OperatingSystem", "Version");
        }
    }
}
