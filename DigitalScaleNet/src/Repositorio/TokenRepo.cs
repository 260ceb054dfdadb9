/*
 * Keeps one scale's signed token in step with a Firestore "softkeys" document. LerRealTime listens
 * for the matching document. On each change the token's payload and signature are written to the
 * local "geral" table and the weighnet id to "indicadores". ConferirToken then reads the token
 * back from the database, checks its RSA-PSS signature and WeighnetRepo's hash check, and rebuilds
 * SoftkeyToken before OnSoftkeyUpdate is raised. Because ConferirToken reads from the database and
 * not from memory, SalvarToken must run before it, or a stale token is checked.
 */
using DigitalScaleNet.Dao;
using DigitalScaleNet.Modelo;
using Google.Cloud.Firestore;
using Newtonsoft.Json;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.OpenSsl;
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using DigitalScaleNet.Constantes;

namespace DigitalScaleNet.Repositorio
{
    class TokenRepo
    {
        /// <summary>
        /// Null until ConferirToken first runs. After that it is never null, so callers test its
        /// HashOk and Verificado flags.
        /// </summary>
        internal SoftkeyToken SoftkeyToken { get => softkeyToken; set => softkeyToken = value; }
        public event EventHandler<EventArgs> OnSoftkeyUpdate;

        private readonly string codBal;
        /// <summary>
        /// Taken from V.weighnet when the instance is built, so a later change to V.weighnet is not
        /// seen here.
        /// </summary>
        private readonly WeighnetRepo weighnet = V.weighnet;
        private readonly GeralDao rscmdGeral;
        private FirestoreChangeListener listener;
        private bool lendoRealTime = false;
        private SoftkeyToken softkeyToken;
        private int celQtde;
        private DigitalScale lDados;
        private DateTime permitidoEm = DateTime.Now;

        public TokenRepo(DigitalScale lDados)
        {
            this.lDados = lDados;
            this.codBal = lDados.pStrCodigo;
            this.lDados.weighnetIdSb = this.lDados.weighnetIdSb;
            
            rscmdGeral = lDados.rscmdGeral;
        }

        /// <summary>
        /// With no argument it watches the document whose softkey_id equals this scale's weighnet
        /// id. With an argument it matches req_softkey_id instead.
        /// </summary>
        internal void LerRealTime(string reqSoftkeyId = null)
        {
            // When no user is logged in it returns without touching the current listener, so an
            // earlier subscription stays active.
            if (!weighnet.UsuarioLogado()) return;
            var filter = reqSoftkeyId == null
                ? Filter.EqualTo("softkey_id", lDados.weighnetIdSb)
                : Filter.EqualTo("req_softkey_id", reqSoftkeyId);
            // Limit(1) means each snapshot describes at most one document.
            Query query = weighnet.Db.Collection("softkeys").Where(filter)
                .Limit(1);
            try
            {
                // Stops the previous listener so that only the newest query drives updates. The
                // stop is not awaited.
                listener?.StopAsync();
                listener = query.Listen(snapshot =>
                {
                    // Only the first existing document that converts to a Softkey is handled, then
                    // the callback returns.
                    foreach (DocumentChange change in snapshot.Changes)
                    {
                        DocumentSnapshot doc = change.Document;
                        if (doc.Exists)
                        {
                            Softkey softkey = doc.ConvertTo<Softkey>();
                            if (softkey != null)
                            {
                                SalvarToken(softkey.Token);
                                ConferirToken();
                                // Runs after ConferirToken, so it replaces the WeighnetIdSb value
                                // taken from lDados with the id carried in the verified payload.
                                // ConferirToken never leaves SoftkeyToken null, so this line
                                // cannot fail on null.
                                SoftkeyToken.WeighnetIdSb = SoftkeyToken.WeighnetId;
                                OnSoftkeyUpdate?.Invoke(this, EventArgs.Empty);
                                return;
                            }
                        }
                    }
                });
                lendoRealTime = true;
                // Marks faults of the listener task as handled so they are not rethrown as
                // unobserved.
                listener.ListenerTask.ContinueWith(task =>
                {
                    task.Exception?.Flatten().Handle(ex =>
                    {
                        // handle or ignore
                        return true;
                    });
                });

                // This handler is process-wide. It marks as observed every unobserved task
                // exception whose inner exception is a gRPC RpcException, from any task. It is
                // added again on each call.
                TaskScheduler.UnobservedTaskException += (sender, args) =>
                {
                    if (args.Exception is AggregateException aex &&
                        aex.InnerException is Grpc.Core.RpcException)
                    {
                        args.SetObserved();
                    }
                };

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The two updates are independent: a failure writing the token to "geral" still lets the
        /// weighnet id reach "indicadores". Rows are matched by concatenating codBal into the WHERE
        /// text.
        /// </summary>
        private void SalvarToken(TokenAssinado token)
        {
            try
            {
                rscmdGeral.ClearCampoEValor();
                rscmdGeral.AddColValComoStr("token_payload", token.Payload);
                rscmdGeral.AddColValComoStr("token_assinatura", token.Assinatura);
                rscmdGeral.ExecultarUpdate("geral", "codigo = " + codBal);
            }
            catch (Exception exGeral)
            {

            }
            try
            {
                rscmdGeral.ClearCampoEValor();
                rscmdGeral.AddColValComoStr("weighnet_id", lDados.weighnetIdSb);
                rscmdGeral.ExecultarUpdate("indicadores", "codigo = " + codBal);
            }
            catch (Exception exWeighnet)
            {

            }
        }

        /// <summary>
        /// Returns null when the scale has no "geral" row or the query throws. Missing columns come
        /// back as empty strings, which then fail verification.
        /// </summary>
        private TokenAssinado lerTokenSalvo()
        {
            try
            {
                rscmdGeral.Open("SELECT * FROM geral WHERE codigo = " + codBal);
                if (rscmdGeral.RecordCount == 0) return null;
                return new TokenAssinado()
                {
                    Payload = rscmdGeral.GetString("token_payload", ""),
                    Assinatura = rscmdGeral.GetString("token_assinatura", "")
                };
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// The hash check runs even without a token, so HashOk is reported on its own.
        /// </summary>
        internal void ConferirToken()
        {
            TokenAssinado token = lerTokenSalvo(); 
            bool hashOk = WeighnetRepo.VerificarHash();
            bool verificado;
            try
            {
                verificado = isVerified(token);
            }
            catch (Exception)
            {
                // A signature that cannot be read is refused like a wrong one.
                verificado = false;
            }
            if (hashOk && verificado)
            {
                try
                {
                    SoftkeyToken softkeyToken = JsonConvert.DeserializeObject<SoftkeyToken>(token.Payload, V.jss);
                    this.softkeyToken = softkeyToken;
                }
                catch (Exception)
                {

                }
            }
            else
            {
                this.softkeyToken = null;
            }
            if (this.softkeyToken == null)
            {
                this.softkeyToken = new SoftkeyToken();
            }
            // These values are always overwritten with this machine's real values, so they can be
            // compared with what the signed payload claims.
            this.softkeyToken.HashSbReal = lDados.hashSb;
            this.softkeyToken.MaquinaIdReal = V.maquina?.MaquinaId;
            this.softkeyToken.WeighnetIdSb = this.lDados.weighnetIdSb;
            this.softkeyToken.HashOk = hashOk;
            this.softkeyToken.Verificado = verificado;
        }

        private bool isVerified(TokenAssinado token)
        {
            // A missing token counts as unverified rather than throwing.
            if (token == null) return false;
            string publicKeyPem = @"-----BEGIN PUBLIC KEY-----
MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEApe6IPkZs8sFXHPLQXzVB
VoJnQJpUKAay/pJPlFqiDVrhRSY1xLdHdUqPh5qTkkpbVltbwrDabLTqXaBRGud6
h6N2eMGf5IBB+qeqcKw2Hbz0ZyyTl+JUrYjw4Jah/eklJ6EGOVC7doHW+d3kKzev
qFedBy4nY6oh1zcncb2O8WLpTd4OK8wQmFxuJgCMJpZFlGUMJefepPfuvB/+sDO0
LpVNsl3VQCIVN13s5G+OK5JI8B3tRhQIolRj/zbNwenWAn4+7V6KEzqmj5S4angQ
zlXTV7SLzirFgvrEIwBQcgy9qvMZ8OiR5QLWcNnN89I+C+OjqS5nKfCb1EPTSpVp
WwIDAQAB
-----END PUBLIC KEY-----";
            // The signature covers the UTF-8 bytes of the payload string exactly as stored, so any
            // change to the text fails verification.
            byte[] data = Encoding.UTF8.GetBytes(token.Payload);
            // An assinatura that is not valid Base64 (or too long for the key) throws here;
            // ConferirToken takes it as not verified.
            byte[] signature = Convert.FromBase64String(token.Assinatura);
            // The PEM holds a public key block, which PemReader returns as an asymmetric key
            // parameter for the cast below.
            object pemObj = new PemReader(new StringReader(publicKeyPem)).ReadObject();
            AsymmetricKeyParameter publicKey = (AsymmetricKeyParameter)pemObj;
            // PSS verification succeeds only if the signer also used SHA-256 and this same salt
            // length of 222.
            PssSigner signer = new PssSigner(new RsaEngine(), new Sha256Digest(), saltLen: 222);
            signer.Init(false, publicKey);
            signer.BlockUpdate(data, 0, data.Length);
            return signer.VerifySignature(signature);
        }

        /// <summary>
        /// Stops the listener when the object is finalized. The stop is not awaited.
        /// </summary>
        ~TokenRepo()
        {
            listener?.StopAsync();
        }

    }
}
