/*
 * Tests of the Ini reader and writer on a temporary file: typed set/get round trips, defaults for
 * a missing key or section, overwriting a key, keeping equal keys in different sections apart, and
 * a path written with backslashes. xUnit makes a new instance for each test, so each test gets its
 * own file, which Dispose deletes.
 */
using System;
using System.IO;
using ClsIni;
using Xunit;

namespace Tests
{
    public class IniTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance gives every test a file name of its own.
        /// </summary>
        private readonly string arquivo = Path.Combine(Path.GetTempPath(), "IniTests_" + Guid.NewGuid().ToString("N") + ".ini");
        private readonly Ini ini = new Ini();

        public IniTests()
        {
            ini.SetDiretorioIni(arquivo);
        }

        public void Dispose()
        {
            // File.Delete raises no error if the file does not exist.
            File.Delete(arquivo);
        }

        [Fact]
        public void SetAndGet_RoundTripEachType()
        {
            // Seconds are included, so the date round trip must keep second precision.
            var data = new DateTime(2024, 5, 17, 13, 45, 30);
            ini.SetString("Config", "Language", "pt-BR");
            ini.SetInt("Config", "Top", -120);
            ini.SetLong("Config", "Contador", 9876543210123L);
            ini.SetDouble("Config", "Fator", 3.25);
            ini.SetBoolean("Config", "Ativo", true);
            ini.SetDate("Config", "Data", data);

            Assert.Equal("pt-BR", ini.GetString("Config", "Language", ""));
            Assert.Equal(-120, ini.GetInt("Config", "Top", 0));
            Assert.Equal(9876543210123L, ini.GetLong("Config", "Contador", 0));
            Assert.Equal(3.25, ini.GetDouble("Config", "Fator", 0));
            Assert.True(ini.GetBoolean("Config", "Ativo", false));
            Assert.Equal(data, ini.GetDate("Config", "Data", DateTime.MinValue));
        }

        [Fact]
        public void Get_MissingKeyReturnsDefault()
        {
            // Nothing has been written yet, so ReadINI returns the default passed last.
            Assert.Equal("en", ini.ReadINI("FenneRix", "Config", "Language", "en"));
            ini.SetInt("Config", "Top", 10);
            Assert.Equal(7, ini.GetInt("Config", "Left", 7));
            // The section Outra was never written, so the Top key written under Config must not be
            // found there.
            Assert.Equal("en", ini.ReadINI("FenneRix", "Outra", "Top", "en"));
        }

        [Fact]
        public void Write_TwiceKeepsTheLastValue()
        {
            ini.WriteINI("FenneRix", "Config", "Language", "es");
            ini.WriteINI("FenneRix", "Config", "Language", "en");
            Assert.Equal("en", ini.ReadINI("FenneRix", "Config", "Language", ""));
        }

        [Fact]
        public void Write_SameKeyInTwoSectionsStaysApart()
        {
            ini.SetInt("1", "Top", 100);
            ini.SetInt("2", "Top", 200);
            Assert.Equal(100, ini.GetInt("1", "Top", 0));
            Assert.Equal(200, ini.GetInt("2", "Top", 0));
        }

        [Fact]
        public void Write_PathWithBackslashesReachesTheFile()
        {
            // FennerixMain builds the INI path with "\\" separators.
            var comBarras = new Ini();
            // A second Ini opens the same file through a backslash path; the value it writes must
            // be read back by the first instance.
            comBarras.SetDiretorioIni(Path.GetDirectoryName(arquivo) + "\\" + Path.GetFileName(arquivo));
            comBarras.SetInt("Config", "Top", 5);
            Assert.Equal(5, ini.GetInt("Config", "Top", 0));
        }
    }
}
