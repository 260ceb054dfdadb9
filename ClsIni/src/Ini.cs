/*
 * Reads and writes typed values in one INI file through the Windows profile functions
 * GetPrivateProfileString and WritePrivateProfileString from Kernel32. The file path lives in
 * ArqINI and is set by SetDiretorioIni, which must be called before any read or write. Every typed
 * getter turns the caller's default into text, passes it to ReadINI so that a missing key yields
 * that text, then parses the result and returns the default if conversion throws. Setters write
 * numbers with invariant culture, booleans as 0 or 1 and dates with FormatoDataHoraISO8601.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace ClsIni
{
    public class Ini
    {
        /// <summary>
        /// Buffer size in characters for reads; the API truncates longer values to fit, since nSize
        /// includes the terminating null.
        /// </summary>
        private const int MAX_LENGTH = 500;
        /// <summary>
        /// Path handed to every API call; null until SetDiretorioIni runs.
        /// </summary>
        private string ArqINI;

        // Arquivos INI no Delphi com FormatDateTime Formato padrão: yyyy-mm-dd hh:nn:ss => "yyyy-MM-ddTHH:mm:ss"
        public const String FormatoDataHoraISO8601 = "yyyy-MM-ddTHH:mm:ss";

        [DllImport("Kernel32", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int GetPrivateProfileString(string lpAppName,
                                                    string lpKeyName,
                                                    string lpDefault,
                                                    StringBuilder lpReturnedString,
                                                    int nSize, string lpFileName);

        [DllImport("Kernel32", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int WritePrivateProfileString(string lpApplicationName, 
                                                            string lpKeyName, 
                                                            string lpString, 
                                                            string lpFileName);



        /// <summary>
        /// AppName is not used; the call forwards to the buffered overload with the default size.
        /// </summary>
        public string ReadINI(string AppName, string section_name, string key_name, string default_value)
        {
            return ReadINI(section_name, key_name, default_value, MAX_LENGTH);
        }

        public string ReadINI(string section_name, string key_name, string default_value, int bufferSize = MAX_LENGTH)
        {
            StringBuilder stringBuilder = new StringBuilder(bufferSize);
            // The API fills the builder with the stored value, or with default_value when the
            // section or key is absent. Its return count is discarded, so a missing key and a key
            // equal to the default look the same.
            GetPrivateProfileString(section_name,
                key_name,
                default_value,
                stringBuilder,
                bufferSize,
                this.ArqINI);
            return stringBuilder.ToString();
        }

        //Alternativa ao ReadINI: GetString
        public string GetString(string section_name, string key_name, string default_value, int bufferSize = MAX_LENGTH)
        {
            return ReadINI(section_name, key_name, default_value, bufferSize);
        }

        /// <summary>
        /// AppName is not used; this behaves exactly like the three-argument WriteINI.
        /// </summary>
        public void WriteINI(string AppName, string Secao, string Chave, string valor)
        {
            WritePrivateProfileString(Secao, Chave, valor, this.ArqINI);
        }
        public void SetDate(string Secao, string Chave, DateTime valor)
        {
            WritePrivateProfileString(Secao, Chave, valor.ToString(FormatoDataHoraISO8601), this.ArqINI);
        }
        public void WriteINI(string Secao, string Chave, string valor)
        {
            WritePrivateProfileString(Secao, Chave, valor, this.ArqINI);
        }
        /// <summary>
        ///  Alternativa ao WriteINI
        /// </summary>
        public void SetString(string Secao, string Chave, string valor)
        {
            WritePrivateProfileString(Secao, Chave, valor, this.ArqINI);
        }
        public void SetBoolean(string Secao, string Chave, bool valor)
        {
            // Convert.ToInt32 maps true to 1 and false to 0, so the file holds "1" or "0".
            WritePrivateProfileString(Secao, Chave, Convert.ToInt32(valor).ToString(), this.ArqINI);
        }


        public void SetDiretorioIni(string arquivoIni)
        {
            this.ArqINI = arquivoIni;
        }

        public string GetDiretorioIni()
        {
            return this.ArqINI;
        }

        // Acessores
        public bool ExisteArquivo
        {
            get
            {
                // File.Exists returns false rather than throwing when the path is null, so this is
                // false before SetDiretorioIni.
                if (!File.Exists(this.ArqINI))
                {
                    return false;
                }
                return true;
            }
        }

        public bool GetBoolean(string section_name, string key_name, bool default_value)
        {
            // The default goes in as "1" or "0". A missing key therefore fails ToBoolean, which
            // accepts only "True" or "False" in any case, and is then resolved through the integer
            // fallback.
            string valor = ReadINI(section_name, key_name, Convert.ToInt32(default_value).ToString(), MAX_LENGTH);

            try
            {
                return System.Convert.ToBoolean(valor);
            }
            catch (Exception)
            {
                try
                {
                    // Any nonzero integer counts as true: "2" gives true, "0" gives false. Text
                    // such as "yes" fails both parses and returns default_value.
                    return System.Convert.ToBoolean(System.Convert.ToInt32(valor));
                }
                catch (Exception)
                {
                    return default_value;
                }
            }
        }

        public void SetDouble(string Secao, string Chave, double valor)
        {
            WritePrivateProfileString(Secao, Chave, valor.ToString(CultureInfo.InvariantCulture), this.ArqINI);
        }
        public double GetDouble(string section_name, string key_name, double default_value)
        {

            try
            {
                // Commas become dots, so "3,5" parses as 3.5. Text with both separators, such as
                // "1,234.5", becomes "1.234.5", fails to parse and returns default_value.
                return Convert.ToDouble(ReadINI(section_name, key_name, default_value.ToString(CultureInfo.InvariantCulture), MAX_LENGTH).Replace(',', '.'), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return default_value;
            }
        }
        public void SetInt(string Secao, string Chave, int valor)
        {
            WritePrivateProfileString(Secao, Chave, valor.ToString(CultureInfo.InvariantCulture), this.ArqINI);
        }

        public int GetInt(string section_name, string key_name, int default_value)
        {
            try
            {
                // Non-numeric text or values beyond the int range throw FormatException or
                // OverflowException, and both return default_value.
                return Convert.ToInt32(ReadINI(section_name, key_name, default_value.ToString(CultureInfo.InvariantCulture), MAX_LENGTH), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return default_value;
            }
        }
        public void SetLong(string Secao, string Chave, long valor)
        {
            WritePrivateProfileString(Secao, Chave, valor.ToString(CultureInfo.InvariantCulture), this.ArqINI);
        }
        public long GetLong(string section_name, string key_name, long default_value)
        {
            try
            {
                return Convert.ToInt64(ReadINI(section_name, key_name, default_value.ToString(CultureInfo.InvariantCulture), MAX_LENGTH), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return default_value;
            }
        }
        public short GetShort(string section_name, string key_name, short default_value)
        {
            try
            {
                // Unlike GetInt and GetLong, no culture is given, so formatting and parsing use
                // the current culture. Values beyond the short range, such as 40000, return
                // default_value.
                return Convert.ToInt16(ReadINI(section_name, key_name, Convert.ToString(default_value), MAX_LENGTH));
            }
            catch (Exception)
            {
                return default_value;
            }
        }
        public DateTime GetDate(string section_name, string key_name, DateTime default_value)
        {
            try
            {
                // The default is written with the current culture's format and parsed back with
                // it. Text that cannot be parsed as a date returns default_value.
                return Convert.ToDateTime(ReadINI(section_name, key_name, default_value.ToString(), MAX_LENGTH));
            }
            catch (Exception)
            {
                return default_value;
            }
        }
    }
}
