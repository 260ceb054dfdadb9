/*
 * A user document for the usuarios collection with id, name and email. Verificado, Senha and
 * Claims have no Firestore attribute, so the attribute mapping never writes or reads them. All
 * setters are internal.
 */
using Google.Cloud.Firestore;

namespace DigitalScaleNet.Modelo
{
    [FirestoreData]
    class Usuario
    {
        internal const string NOME_COLECAO = "usuarios";

        [FirestoreProperty("usuario_id")]
        public string UsuarioId { get; internal set; }

        [FirestoreProperty("nome")]
        public string Nome { get; internal set; }

        [FirestoreProperty("email")]
        public string Email { get; internal set; }

        public bool Verificado { get; internal set; }
        public string Senha { get; internal set; }
        public Modelo.Claims Claims { get; internal set; }
    }
}
