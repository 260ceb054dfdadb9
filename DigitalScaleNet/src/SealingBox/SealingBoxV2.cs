/*
 * Keeps a sealing box's command list and settings, and converts IP addresses and ports between
 * readable text and raw strings in which each char carries one byte value.
 */
using DigitalScaleNet.Modelo;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;

namespace DigitalScaleNet.Sealingbox
{
    internal class SealingBoxV2
    {
        public List<ComandoSb> Comandos { get; set; } = new List<ComandoSb>();
        public SbV2Settings Setting { get; internal set; } = new SbV2Settings();
        public int IndiceComando { get; set; }
        public bool LendoEscrevendoParametros { get; set; }

        internal string ipBytesToString(string ipSb)
        {
            if (ipSb.Length != 4) return "";
            return $"{(int)ipSb[0]}.{(int)ipSb[1]}.{(int)ipSb[2]}.{(int)ipSb[3]}";
        }

        internal ComandoSb ProcurarComando(CmdInfo comando)
        {
            // Matches by command name only and returns the first match, or null when no command
            // has that name.
            return Comandos.Find(c => c.Comando.nome == comando.nome);
        }

        internal int portaBytesToInt(string portaSb)
        {
            if (portaSb.Length != 2) return 0;
            // The first char is the high byte: chars 31 and 144 give 31*256+144 = 8080, the
            // reverse of portaIntToBytes.
            return portaSb[0] * 256 + portaSb[1];
        }

        internal string portaIntToBytes(int porta)
        {
            return ((char)(porta / 256)).ToString() + ((char)(porta % 256)).ToString();
        }

        internal string ipStringToBytes(string ip)
        {
            string[] ipParts = ip.Split('.');
            // Anything other than four dot-separated parts yields an empty string; a non-numeric
            // part makes int.Parse throw.
            if (ipParts.Length != 4) return "";

            return $"{(char)int.Parse(ipParts[0])}{(char)int.Parse(ipParts[1])}{(char)int.Parse(ipParts[2])}{(char)int.Parse(ipParts[3])}";
        }
    }
}
