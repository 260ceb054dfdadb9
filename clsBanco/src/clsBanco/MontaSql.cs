/*
 * Builds literal INSERT and UPDATE statements as plain text with no parameters, writing each
 * CampoEValor field name and value string into the SQL exactly as given.
 */
using System;
using System.Text;

namespace clsBanco
{
    public class MontaSql
    {
        ConnectionManager.TiposDeBanco lTipoBanco;

        public MontaSql(ConnectionManager.TiposDeBanco aTipoBanco)
        {
            lTipoBanco = aTipoBanco;
        }

        public string CriaSqlInsert(string aStrTabela, CampoEValor oCampoEValor, string campoIdentity)
        {
            StringBuilder aStrCampos = new StringBuilder();
            StringBuilder aStrValores = new StringBuilder();
            for (int i = 0; i < oCampoEValor.Count; i++) {
                // Only the identity column is skipped, matched case-insensitively; autoincrement
                // flags are not checked here, unlike the parameterized insert in Comandos.
                if (string.Equals(oCampoEValor.Campo(i), campoIdentity, StringComparison.OrdinalIgnoreCase)) {
                    continue;
                }
                aStrCampos.Append((aStrCampos.Length == 0 ? "" : ", ") + oCampoEValor.Campo(i));
                aStrValores.Append((aStrValores.Length == 0 ? "" : ", ") + oCampoEValor.Valor(i));
            }
            return "INSERT INTO " + aStrTabela + " (" + aStrCampos + ") VALUES (" + aStrValores + ")";
        }

        public string CriaSqlUpdate(string aStrTabela, string aStrCriterio, CampoEValor oCampoEValor)
        {
            StringBuilder aStrSet = new StringBuilder();
            for (int i = 0; i < oCampoEValor.Count; i++) {
                aStrSet.Append((aStrSet.Length == 0 ? "" : ", ") + oCampoEValor.Campo(i) + " = " + oCampoEValor.Valor(i));
            }
            // The criterion is appended verbatim after WHERE, so the caller supplies its whole
            // text, such as "Codigo = 5", and every field is written into SET.
            return "UPDATE " + aStrTabela + " SET " + aStrSet + " WHERE " + aStrCriterio;
        }
    }
}
