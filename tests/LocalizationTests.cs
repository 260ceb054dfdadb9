/*
 * Checks the Strings resource class: every public static string property must give non-empty text,
 * and two keys must return their Portuguese texts.
 */
using System.Linq;
using System.Reflection;
using Fennerix.Localization;
using Xunit;

namespace Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void Strings_HasTextForEveryKey()
        {
            // The properties are static, so each is read with a null target; the names of those
            // without text are collected so that a failure lists them.
            var semTexto = typeof(Strings).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string))
                .Where(p => string.IsNullOrEmpty((string)p.GetValue(null)))
                .Select(p => p.Name)
                .ToList();
            Assert.Empty(semTexto);
        }

        [Fact]
        public void Strings_ReturnsPortugueseTexts()
        {
            Assert.Equal("Abrindo conexão com a base de dados em ", Strings.AbrindoConexaoComABaseDeDadosEm_);
            Assert.Equal("Célula", Strings.Celula);
        }
    }
}
