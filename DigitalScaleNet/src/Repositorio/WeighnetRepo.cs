/*
 * Connects the app to Firebase Authentication and Cloud Firestore, then reads and writes scale,
 * group, company, event and licence-request documents. IniciarAsync picks the decrypted settings
 * for the current environment, signs in, and builds the FirestoreDb that every query method uses
 * through the shared db field. The firebaseAuthLink set at sign-in is the state that ties them
 * together: InstanciarBanco turns it into a per-call bearer token, and ReinstanciarSeNecessario
 * refreshes it and rebuilds db near expiry. Query methods other than SavarEventosBalAsync and
 * RenovarToken assume db already exists.
 */
using DeviceId;
using DigitalScaleNet.Auxiliar;
using DigitalScaleNet.Constantes;
using DigitalScaleNet.Modelo;
using Fncbase;
using Firebase.Auth;
using Google.Api.Gax;
using Google.Cloud.Firestore;
using Google.Cloud.Firestore.V1;
using Grpc.Core;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DigitalScaleNet.Repositorio
{
    class WeighnetRepo
    {
        internal const int versaoDoBanco = 1;
        /// <summary>
        /// Read from settings only in debug builds and false otherwise. When true, RenovarToken
        /// overwrites the MAC address on the shared machine record before it sends a renewal.
        /// </summary>
        public bool RenovacaoStaging { get; set; }

        private FirebaseAuthProvider firebaseAuthProvider;
        private FirestoreDb db;
        public FirestoreDb Db { get => db; }
        /// <summary>
        /// Null until a sign-in succeeds. After that, UsuarioLogado reports true and
        /// LogarSeNecessario skips signing in, even if the token inside has expired.
        /// </summary>
        private FirebaseAuthLink firebaseAuthLink;
        private Usuario usuario;
        internal Usuario Usuario { get => usuario; set => usuario = value; }

        /// <summary>
        /// Filled by IniciarAsync from decrypted settings. wtesk1 and wtesk2 are passed as sign-in
        /// email and password, wtskia as the auth config key, and wtskib as the Firestore project
        /// id.
        /// </summary>
        private string wtesk1;
        private string wtesk2;
        private string wtskia;
        private string wtskib;
        private Maquina maquina;


        private Empresa empresa;
        internal Empresa Empresa { get => empresa; set => empresa = value; }

        public WeighnetRepo()
        {
        }

        internal async Task<bool> IniciarAsync(bool login = true)
        {
            // Staging and dev share one set of settings and everything else uses the other set, so
            // the credentials and project follow the build environment.
            if (Ambiente.IsStg || Ambiente.IsDev )
            {
                wtskia = DigitalScale.DecriptarW(Properties.Settings.Default.Wtski);
                wtskib = DigitalScale.DecriptarW(Properties.Settings.Default.Wtski3);
                wtesk1 = DigitalScale.DecriptarW(Properties.Settings.Default.Wtesk1s);
                wtesk2 = DigitalScale.DecriptarW(Properties.Settings.Default.Wtesk2s);
            }
            else
            {
                wtskia = DigitalScale.DecriptarW(Properties.Settings.Default.Wtski2);
                wtskib = DigitalScale.DecriptarW(Properties.Settings.Default.Wtski4);
                wtesk1 = DigitalScale.DecriptarW(Properties.Settings.Default.Wtesk1);
                wtesk2 = DigitalScale.DecriptarW(Properties.Settings.Default.Wtesk2);
            }

            if (Ambiente.IsDebug)
            {

                RenovacaoStaging = Properties.Settings.Default.RenovacaoStaging;

            }

            // With login false, only the decrypted values are loaded: no sign-in and no db, so the
            // caller must log in and build the database later.
            if (!login)
                return true;

            // Runs the sign-in and client build on a thread-pool thread. If sign-in fails,
            // InstanciarBanco is skipped and the result is false.
            return await Task.Run<bool>(async () =>
            {
                bool c = await this.FazerLoginAsync(wtesk1, wtesk2);
                if (c)
                    c = InstanciarBanco();
                return c;

            });
        }
        /// <summary>
        /// Collects hardware details and stores them in V.maquina, which RenovarToken sends later.
        /// Any exception returns null and leaves V.maquina unchanged.
        /// </summary>
        internal static Maquina LerMachineInfo()
        {
            try
            {
                // The device id is built from the processor id, motherboard serial and system
                // drive serial, so changing any of that hardware gives a different MaquinaId.
                string devid = new DeviceIdBuilder()
                .OnWindows(windows => windows
                    .AddProcessorId()
                    .AddProcessorId()
                    .AddMotherboardSerialNumber()
                    .AddSystemDriveSerialNumber()
                    ).ToString().Trim();
                string devMAC = new DeviceId.Windows.Wmi.Components.WmiMacAddressDeviceIdComponent(true, true).GetValue();
                DeviceId.Windows.Wmi.Components.WmiSystemDriveSerialNumberDeviceIdComponent hSerial = new DeviceId.Windows.Wmi.Components.WmiSystemDriveSerialNumberDeviceIdComponent();
                string hSerialV = hSerial.GetValue();
                Maquina m = new Maquina()
                {
                    MaquinaId = devid,
                    Memoria = MachineInfo.GetPhysicalMemory(),
                    Processador = new Processador()
                    {
                        Id = MachineInfo.GetProcessorId(),
                        Info = MachineInfo.GetProcessorInformation()
                    },
                    MotherBoard = new Motherboard()
                    {
                        Fabricante = MachineInfo.GetBoardMaker(),
                        SerialNumber = MachineInfo.GetMotherboardSN(),
                        ProductId = MachineInfo.GetBoardProductId()
                    },
                    Bios = new Bios()
                    {
                        Fabricante = MachineInfo.GetBIOSmaker(),
                        SerialNumber = MachineInfo.GetBIOSserNo(),
                        Caption = MachineInfo.GetBIOScaption()
                    },
                    Cpu = new Cpu()
                    {
                        Fabricante = MachineInfo.GetCPUManufacturer(),
                        Speed = MachineInfo.GetCpuSpeedInGHz()
                    },
                    MacAddress = devMAC,
                    ComputerName = MachineInfo.GetComputerName(),
                    HddSerialNumber = hSerialV,
                    SistemaOperacional = MachineInfo.GetOSInformation()
                };
                V.maquina = m;
                return m;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Builds db synchronously and reports false on any exception. A true result only means the
        /// client object was created, since no request is sent here.
        /// </summary>
        internal bool InstanciarBanco()
        {
            string projectid = wtskib;
            try
            {
                // The interceptor captures this local copy. A refresh inside it updates the copy,
                // not the firebaseAuthLink field. It must run after a successful login, because a
                // null link would fail on the first request.
                FirebaseAuthLink f =this .firebaseAuthLink;
                
                if (!Ambiente.IsDev)
                {
                    // Each gRPC call passes through this interceptor, which attaches the signed-in
                    // user's Firebase ID token. Firestore requests are therefore authorised as
                    // that user and not by ambient Google credentials.
                    CallCredentials callCredentials = CallCredentials.FromInterceptor(async (context, metadata) =>
                    {
                        if (f.IsExpired())
                        {
                            f = await f.GetFreshAuthAsync();
                        }

                        if (!string.IsNullOrEmpty(f.FirebaseToken))
                        {
                            // Clearing first leaves exactly one authorization header per call.
                            // When the token is empty, the headers are left untouched.
                            metadata.Clear();
                            metadata.Add("authorization", "Bearer " + f.FirebaseToken);
                        }
                    });

                    ChannelCredentials channelCredentials = ChannelCredentials.Create(new SslCredentials(), callCredentials);

                    FirestoreClientImpl firestoreClient = new FirestoreClientImpl(
                        new Firestore.FirestoreClient(new Channel("firestore.googleapis.com", channelCredentials)),
                        FirestoreSettings.GetDefault(),
                        logger: null
                    );

                    this.db = FirestoreDb.Create(projectid, firestoreClient);
                }
                else
                {

                    // This branch only runs when IsDev is true, so the condition always picks
                    // EmulatorOnly and the client connects to the local Firestore emulator.
                    FirestoreDbBuilder builder = new FirestoreDbBuilder
                    {
                        ProjectId = projectid,
                        EmulatorDetection= Ambiente.IsDev ? EmulatorDetection.EmulatorOnly : EmulatorDetection.None
                    };
                    this.db = builder.Build();
                }
                return true;
            }

            catch (Exception )
            {
                return false;
            }


        }
        public async Task<bool> FazerLogin()
        {
            return await this.FazerLoginAsync(wtesk1, wtesk2);

        }
        /// <summary>
        /// Each call creates a fresh auth provider. On failure, firebaseAuthProvider has already
        /// been replaced, but firebaseAuthLink and usuario keep their earlier values.
        /// </summary>
        internal async Task<bool> FazerLoginAsync(string email, string senha, bool exibir = false)
        {
            try
            {
                firebaseAuthProvider = new FirebaseAuthProvider(new FirebaseConfig(wtskia));

                if (Ambiente.IsDev)
                {
                    // In dev, authentication goes to the local emulator on port 9099 rather than
                    // the live service.
                    firebaseAuthProvider.UseAuthEmulator("http://localhost:9099");
                }
                firebaseAuthLink = await firebaseAuthProvider.SignInWithEmailAndPasswordAsync(email, senha);

                Claims claims = null;

                // Custom claims arrive as a JSON string and are parsed with the shared V.jss
                // settings. Without claims, Usuario.Claims stays null.
                if (firebaseAuthLink.User.CustomClaims != null)
                {
                    claims = JsonConvert.DeserializeObject<Claims>(firebaseAuthLink.User.CustomClaims, V.jss);
                }



                // The password is kept in memory on the Usuario, which RenovarToken later sends
                // inside the licence request.
                usuario = new Modelo.Usuario()
                {
                    UsuarioId = firebaseAuthLink.User.LocalId,
                    Nome = firebaseAuthLink.User.DisplayName,
                    Email = firebaseAuthLink.User.Email,

                    Verificado = firebaseAuthLink.User.IsEmailVerified,
                    Claims = claims,
                    Senha = senha

                };

                return true;
            }
            catch (FirebaseAuthException err)
            {
                // Only authentication errors can be shown to the user, and only when exibir is
                // set. Any other exception returns false silently.
                if (exibir)
                    MessageBox.Show(string.Format("Não foi possível fazer login\n{0}", err.Reason), "Fennerix", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            catch (Exception)
            {

                return false;
            }
        }
        /// <summary>
        /// Async twin of InstanciarBanco. It returns nothing, and on any exception db keeps
        /// whatever value it had before.
        /// </summary>
        public async Task InstanciarBancoAsync()
        {

            string projectid = wtskib;


            try
            {
                if (!Ambiente.IsDev)
                {
                    FirebaseAuthLink f = this.firebaseAuthLink;

                    // Same interceptor as in InstanciarBanco, with the same project id, wtskib. This
                    // method returns early on the non-dev path, so the emulator builder below only
                    // runs in dev.
                    CallCredentials callCredentials = CallCredentials.FromInterceptor(async (context, metadata) =>
                    {
                        if (f.IsExpired())
                        {
                            f = await f.GetFreshAuthAsync();
                        }

                        if (!string.IsNullOrEmpty(f.FirebaseToken))
                        {
                            metadata.Clear();
                            metadata.Add("authorization", "Bearer " + f.FirebaseToken);
                        }
                    });

                    ChannelCredentials channelCredentials = ChannelCredentials.Create(new SslCredentials(), callCredentials);

                    FirestoreClientImpl firestoreClient = new FirestoreClientImpl(
                        new Firestore.FirestoreClient(new Channel("firestore.googleapis.com", channelCredentials)),
                        FirestoreSettings.GetDefault(),
                        logger: null
                    );

                    this.db = await FirestoreDb.CreateAsync(projectid, firestoreClient);
                    return;
                }

                AppContext.TryGetSwitch("System.Net.Http.SocketsHttpHandler.Http2UnencryptedSupport", out bool http2UnencryptedSupport);

                FirestoreDbBuilder builder = new FirestoreDbBuilder
                {
                    ProjectId = projectid,
                    EmulatorDetection = EmulatorDetection.EmulatorOnly
                };

                // BuildAsync with EmulatorOnly depends on the emulator host being set in the
                // environment. Otherwise the builder throws and the catch leaves db unchanged.
                this.db = await builder.BuildAsync();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Returns all scales of one partner, optionally narrowed to one group. The two weighnet
        /// ids only label each scale by where it is saved.
        /// </summary>
        public async Task<List<Balanca>> GetBalancasAsync(string parceiroId, string weighnetIdSb, string weighnetId, string grupoId = null)
        {
            List<Balanca> balancas = new();
            Query query = this.db.Collection("balancas").WhereEqualTo("parceiro.parceiro_id", (object)parceiroId);

            if (grupoId != null)
                query = query.WhereEqualTo("grupo.grupo_id", (object)grupoId);

            foreach (var doc in await query.GetSnapshotAsync())
            {
                Balanca converted = doc.ConvertTo<Balanca>();
                // The local PC id is tested first, so a scale whose id matches both gets "Salvo
                // neste PC".
                if (converted.WeighnetId == weighnetId)
                {
                    converted.Obs = "Salvo neste PC";
                }
                else if (converted.WeighnetId == weighnetIdSb)
                {
                    converted.Obs = "Salvo na Sealing Box";
                }
                balancas.Add(converted);
            }
            // Descending on Obs puts "Salvo neste PC" first, because after "Salvo n" the letter
            // 'e' sorts above 'a'. "Salvo na Sealing Box" comes next, and unlabelled scales with a
            // null Obs come last. Ties are then broken by scale name and company name. Every scale
            // needs a non-null Empresa, or the sort throws.
            balancas = balancas.OrderByDescending((Func<Balanca, string>)(o => o.Obs)).ThenBy((Func<Balanca, string>)(o => o.Nome)).ThenBy((Func<Balanca, string>)(o => o.Empresa.Nome)).ToList();
            return balancas;
        }

        public async Task<List<Grupo>> GetGruposAsync(string parceiroId)
        {
            List<Grupo> grupos = new();
            foreach (var doc in await db.Collection("grupos").WhereEqualTo("parceiro.parceiro_id", (object)parceiroId).GetSnapshotAsync())
            {

                Grupo converted = doc.ConvertTo<Grupo>();


                grupos.Add(converted);
            }
            // A group with a null Nome compares as equal to any other group, so its position among
            // the rest is not fixed.
            grupos.Sort((x, y) => x.Nome?.CompareTo(y.Nome) ?? 0);
            return grupos;
        }
        public async Task<bool> SavarEventosBalAsync(EventoBal eventoBal)
        {
            // Signs in and rebuilds db if needed before writing. If that still leaves db null,
            // nothing is written.
            await this.ReinstanciarSeNecessario(false);
            if (this.db == null)
                return false;
            try
            {
                // Document() creates a new auto id locally. Storing it in EventoId before SetAsync
                // makes the saved document carry its own id.
                DocumentReference document = this.db.Collection("eventos").Document();
                eventoBal.EventoId = document.Id;
                await document.SetAsync(eventoBal);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Unlike SavarEventosBalAsync, this does not sign in or rebuild first. It writes a fixed
        /// anonymous event to test the connection.
        /// </summary>
        public async Task<bool> TesteSavarEventosAsync()
        {
            if (this.db == null)
                return false;
            try
            {
                DocumentReference document = this.db.Collection("eventos").Document();
                var eventoBal = new
                {
                    balangaId = "balanca01",
                    eventoId = document.Id,
                };
                await document.SetAsync(eventoBal);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Ensures a signed-in user and a usable db. With forcar true, the token refresh and the
        /// early return are both skipped and db is always rebuilt.
        /// </summary>
        internal async Task ReinstanciarSeNecessario(bool forcar = false)
        {
            if (!await LogarSeNecessario())
                return;
            if (!forcar && this.firebaseAuthLink.IsExpired())
            {
                try
                {
                    // A failed refresh is ignored, and the check below still runs with the old
                    // link.
                    this.firebaseAuthLink = await this.firebaseAuthLink.GetFreshAuthAsync();
                }
                catch (Exception)
                {
                }
            }
            // db is kept while the clock is within token lifetime plus 120 seconds. For example, a
            // link created at 10:00:00 with ExpiresIn 3600 keeps the existing db until 11:02:00
            // and rebuilds it after that.
            if (!forcar &&
                    DateTime.Now <= this.firebaseAuthLink.Created.AddSeconds(this.firebaseAuthLink.ExpiresIn + 120))
            {
                if (this.db != null)
                    return;
            }
            // Rebuilding reads the firebaseAuthLink field, so a refreshed link from above is used
            // by the new interceptor.
            InstanciarBanco();
        }
        internal bool UsuarioLogado()
        {
            if (firebaseAuthLink == null)
                return false;
            return true;
        }

        /// <summary>
        /// Signs in only when no link exists yet, and only after the bundled library files pass the
        /// hash check. A failed check or login returns false.
        /// </summary>
        private async Task<bool> LogarSeNecessario()
        {

            if (this.firebaseAuthLink == null)
            {
                if (!VerificarHash())
                    return false;
                if (!await this.FazerLoginAsync(wtesk1, wtesk2))
                    return false;
                return true;
            }
            return true;
        }
        /// <summary>
        /// Caches the company in the empresa field only when the document exists. A missing
        /// document or an error returns null and leaves the cached value as it was.
        /// </summary>
        internal async Task<Empresa> GetEmpresa(string empresaId)
        {
            try
            {
                var docRef = await this.db.Collection("empresas").Document(empresaId).GetSnapshotAsync();

                if (docRef.Exists)
                {
                    Empresa e = docRef.ConvertTo<Empresa>();
                    this.empresa = e;
                    return e;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Needs firebaseAuthProvider, which only FazerLoginAsync creates, so a login attempt must
        /// come first. Errors go back to the caller rather than returning false.
        /// </summary>
        internal async Task<bool> RessetarSenhaAsync(string email)
        {
            try
            {
                await this.firebaseAuthProvider.SendPasswordResetEmailAsync(email);
                return true;
            }
            catch (Exception err)
            {
                throw err;
            }

        }

        /// <summary>
        /// Compares the MD5 of each listed DLL in the startup folder with a fixed value.
        /// </summary>
        internal static bool VerificarHash()
        {
            String slocal = Application.StartupPath;
            ArqHash[] harqs = new ArqHash[]
            {
                    new ArqHash(slocal+"\\BouncyCastle.Crypto.dll", "0cf454b6ed4d9e46bc40306421e4b800"),
                    new ArqHash(slocal+"\\Firebase.Auth.dll", "b7bcbf515ed3e074d41ff33910a98ac2"),
                    new ArqHash(slocal+"\\DeviceId.dll", "9dc24a27a5f00768ae19c308e6b96be9"),
                    new ArqHash(slocal+"\\DeviceId.Windows.dll", "99d219c3cb692b232255ce7ed7ed7948"),
                    new ArqHash(slocal+"\\DeviceId.Windows.Wmi.dll", "1087e3aac39b8d3fd713d87a7cb9f275")

            };
            // The first mismatch stops the loop and fails the whole check. A missing file has no
            // MD5, so it fails the check too.
            foreach (var i in harqs)
            {
                string hash = Funcs.CalculateMD5(i.nome);
                if (i.hash != hash)
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Creates a new request document with an auto id and writes that id into the request
        /// before saving. On failure it shows the error and returns null.
        /// </summary>
        internal async Task<string> SolicitarLicencaAsync(Requisicao requisicao)
        {
            try
            {
                DocumentReference doc = this.db.Collection("req_softkey").Document();
                requisicao.ReqSoftkeyId = doc.Id;
                await doc.SetAsync(requisicao);
                return doc.Id;
            }
            catch (Exception er)
            {
                MessageBox.Show(string.Format("Erro ao solicitar licença {0}", er));
                return null;
            }
        }
        /// <summary>
        /// Writes into the existing request document named by ReqSoftkeyId. MergeAll updates the
        /// fields sent and keeps the other fields already stored.
        /// </summary>
        internal async Task<string> ReativarLicencaAsync(Requisicao requisicao)
        {
            try
            {
                DocumentReference doc = this.db.Collection("req_softkey").Document(requisicao.ReqSoftkeyId);
                requisicao.ReqSoftkeyId = doc.Id;
                await doc.SetAsync(requisicao, SetOptions.MergeAll);
                return doc.Id;
            }
            catch (Exception er)
            {
                MessageBox.Show(string.Format("Erro ao reativar licença {0}", er));
                return null;
            }
        }
        /// <summary>
        /// Sends a renewal only when a token exists, its Ma flag is set, the renewal time has
        /// passed and sign-in succeeds. Any of these failing returns without writing.
        /// </summary>
        internal async Task RenovarToken(DigitalScale lDados, SoftkeyToken softkeyToken)
        {
            if (softkeyToken == null)
                return;
            if (!softkeyToken.Ma)
                return;
            if (DateTime.Now < softkeyToken.PodeRenovarEm)
                return;
            if (!await LogarSeNecessario())
                return;
            try
            {
                await this.ReinstanciarSeNecessario();
                DocumentReference doc = this.db.Collection("req_softkey").Document(softkeyToken.ReqSoftkeyId);
                if (RenovacaoStaging)
                {
                    V.maquina.MacAddress = "15:26";

                }
                // Merges a fresh request into the token's existing request document, carrying the
                // current machine record, user and scale data from lDados.
                await doc.SetAsync(
                    new Requisicao()
                    {
                        SoftkeyId = softkeyToken.SoftkeyId,
                        Parceiro = softkeyToken.Parceiro,
                        WeighnetId = softkeyToken.SoftkeyId,
                        ReqSoftkeyId = softkeyToken.ReqSoftkeyId,
                        Maquina = V.maquina,
                        DataDaMaquina = Timestamp.GetCurrentTimestamp(),
                        Usuario = usuario,
                        VincularMaquina = false,
                        CelQtde = lDados.celQtde,
                        Capacidade = lDados.capacidade,
                        CasasDecimais = lDados.casasDecimais,
                        Incremento = lDados.incremento,
                        NumeroDeSerie = lDados.numeroDeSerie,
                        HashSb = lDados.hashSb,
                        VersaoFennerix = lDados.versaoFennerix,
                        TipoAd = lDados.tipoAd.ToString()
                    }, SetOptions.MergeAll);
                // Sets the next allowed renewal three minutes from now, so a success at 10:00
                // makes every call before 10:03 return early. After a failure this is skipped, so
                // the next call tries again straight away.
                softkeyToken.PodeRenovarEm = DateTime.Now.AddMinutes(3);
            }
            catch (Exception)
            {

                return;
            }
        }
    }
}
