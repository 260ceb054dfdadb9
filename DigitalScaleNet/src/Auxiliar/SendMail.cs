/*
 * Builds and sends one mail message through System.Net.Mail, using settings held in properties.
 * Callers set From, Para and the server fields, then call Enviar for a blocking send or
 * EnviarAssincrono for a background one. If building the message or starting the send fails,
 * either call returns false and leaves the exception message in Erro. Address lists and attachment
 * paths are strings split on ';'. In the asynchronous case the outcome arrives later through the
 * SendCompleted event, which hands over the Erro text.
 */
using System;
using System.Net;
using System.Net.Mail;

namespace DigitalScaleNet.Auxiliar
{
    public class SendMail
    {
        /// <summary>
        /// Shares its name with the System.Net.Mail delegate, which is why the SMTP handler below
        /// is wired with the fully qualified type.
        /// </summary>
        public delegate void SendCompletedEventHandler(string Erro);

        string lStrFrom;
        string lStrPara;
        string lStrAssunto;
        string lStrCorpo;
        string lStrSmtp;
        string lStrUsuario;
        string lStrSenha;
        string lStrAnexos = ""; //Toda vez que ele for instanciado tem que zerar
        bool lBlnEnableSsl;
        int lIntPortaSmtp;
        /// <summary>
        /// Credentials are attached by default; set AutenticarServidor to false to connect without
        /// them.
        /// </summary>
        bool lBlnAutServidor = true;
        string lStrDisplayName;
        string lStrCc;
        string lstrCCo;
        bool lBlnBodyHtml = false;
        string lStrErro = "";//Toda vez que ele for instanciado tem que zerar

        /// <summary>
        /// Raised after an asynchronous send, carrying the error text, which is empty on success.
        /// </summary>
        public event SendCompletedEventHandler SendCompleted;

        public bool BodyHtml
        {
            get { return lBlnBodyHtml; }
            set { lBlnBodyHtml = value; }
        }

        public bool AutenticarServidor
        {
            get { return lBlnAutServidor; }
            set { lBlnAutServidor = value; }
        }

        public string DisplayName
        {
            get { return lStrDisplayName; }
            set { lStrDisplayName = value; }
        }

        public int PortaSmtp
        {
            get { return lIntPortaSmtp; }
            set { lIntPortaSmtp = value; }
        }

        /// <summary>
        /// Envia o email sendo assincrono (Depois de chamada o sistema continua e o envio é executado em segundo plano)
        /// </summary>
        /// <returns></returns>
        public bool EnviarAssincrono()
        {
            return Enviar(true);
        }
        public bool Enviar()
        {
            return Enviar(false);
        }

        public string Erro
        {
            get { return lStrErro; }
        }

        /// <summary>
        /// Builds the message and then sends it. The Para split and the From address are built
        /// outside any try, so a null Para or an invalid From throws to the caller instead of
        /// setting Erro.
        /// </summary>
        public bool Enviar(bool aBlnAssincrono )
        {
            MailMessage oMessage = new MailMessage();

            string[] lLstStrAPara = lStrPara.Split(';');
            string[] lLstStrAnexos = null;
            
            // Cleared on every call, so Erro and the async event reflect only this send.
            lStrErro = "";

            // The fallback is written into the field, so later calls keep using From as the
            // display name until DisplayName is set again.
            if (String.IsNullOrEmpty(lStrDisplayName))
                lStrDisplayName = lStrFrom;

            oMessage.From = new MailAddress(lStrFrom, lStrDisplayName);

            try
            {
                // Each ';' piece must be a valid address. A trailing ';' leaves an empty last
                // piece, which makes To.Add throw and the method return false.
                for (int i = 0; i < lLstStrAPara.Length; i++)
                {
                    //Adiciona os destinatários
                    oMessage.To.Add(lLstStrAPara[i]);
                }

                //Adiciona as cópias e cópias ocultas
                if (!String.IsNullOrEmpty(lStrCc))
                    foreach (string lStrItemCc in lStrCc.Split(';'))
                        oMessage.CC.Add(lStrItemCc);

                if (!String.IsNullOrEmpty(lstrCCo))
                    foreach (string lStrItemCCo in lstrCCo.Split(';'))
                        oMessage.Bcc.Add(lStrItemCCo);
            }
            catch (Exception err)
            {

                lStrErro = err.Message;
                return false;
            }

            //Assunto
            oMessage.Subject = lStrAssunto;
            oMessage.SubjectEncoding = System.Text.Encoding.Default;

            //Corpo da mensagem
            oMessage.IsBodyHtml = lBlnBodyHtml;
            oMessage.BodyEncoding = System.Text.Encoding.Default;
            oMessage.Body = lStrCorpo;

            //Adiciona os anexos
            try
            {

                //Cria os anexos
                if (!String.IsNullOrEmpty(lStrAnexos))
                {
                    // Each piece is a file path. A file that cannot be opened makes the Attachment
                    // constructor throw, and the outer catch returns false.
                    lLstStrAnexos = lStrAnexos.Split(';');
                    for (int i = 0; i < lLstStrAnexos.Length; i++)
                    {
                        oMessage.Attachments.Add(new Attachment(lLstStrAnexos[i]));
                    }
                }
                //Guarda as configurações de SMTP


                SmtpClient srv = new SmtpClient();
                srv.Host = lStrSmtp;
                srv.Port = lIntPortaSmtp;

                //Autentica e envia a mensagem

                //SMTP com autenticação
                try
                {
                    // Default Windows credentials are switched off, so when AutenticarServidor is
                    // false the connection carries no credentials.
                    srv.UseDefaultCredentials = false;

                    if (lBlnAutServidor)
                        srv.Credentials = new NetworkCredential(lStrUsuario, lStrSenha);

                    srv.EnableSsl = lBlnEnableSsl;

                    if (aBlnAssincrono)
                    {
                        // A new SmtpClient and handler are set up on every call, and the message
                        // itself is passed as the user token. The method returns true as soon as
                        // the send has started, not when it finishes.
                        srv.SendCompleted += new System.Net.Mail.SendCompletedEventHandler(OnSendCompleted);
                        srv.SendAsync(oMessage, oMessage);
                    }
                    else
                    {
                        // Blocks until the server accepts the message or an exception is thrown.
                        srv.Send(oMessage);
                    }

                }
                catch (Exception err)
                {
                    // Covers failures while configuring the client or sending.
                    lStrErro = err.Message;
                    return false;
                }
            }
            catch (Exception err)
            {
                // Covers failures from attachments and client creation.
                lStrErro = err.Message;
                return false;
            }

            return true;
        }

        private void OnSendCompleted(Object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // On failure, stores the full exception text rather than only its message. On success,
            // Erro keeps the empty value set when the send began, and that is what subscribers
            // receive.
            if (e.Error != null)
                lStrErro = e.Error.ToString();

            if (SendCompleted != null)
                SendCompleted(lStrErro);
        }
        //----------Funções-----------

        public bool EnableSsl
        {
            set { lBlnEnableSsl = value; }
            get { return lBlnEnableSsl; }
        }

        public string Senha
        {
            set { lStrSenha = value; }
            get { return lStrSenha; }
        }

        public string Usuario
        {
            set { lStrUsuario = value; }
            get { return lStrUsuario; }
        }

        public string ServidorSmtp
        {
            set { lStrSmtp = value; }
            get { return lStrSmtp; }
        }

        public string Anexos
        {
            set { lStrAnexos = value; }
            get { return lStrAnexos; }
        }

        public string Corpo
        {
            set { lStrCorpo = value; }
            get { return lStrCorpo; }
        }

        public string Assunto
        {
            set { lStrAssunto = value; }
            get { return lStrAssunto; }
        }

        public string Para
        {
            set { lStrPara = value; }
            get { return lStrPara; }
        }

        public string CC
        {
            set { lStrCc = value; }
            get { return lStrCc; }
        }

        public string CCo
        {
            set { lstrCCo = value; }
            get { return lstrCCo; }
        }

        public string From
        {
            set { lStrFrom = value; }
            get { return lStrFrom; }
        }
    }
}
