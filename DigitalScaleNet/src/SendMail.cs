using System;
using System.Net.Mail;
using System.Text;
using System.ComponentModel;
using System.Net;

namespace DigitalScaleNet
{
    
    public class SendMail
    {
        private string lStrFrom;
        private string lStrPara;
        private string lStrAssunto;
        private string lStrCorpo;
        private string lStrSmtp;
        private string lStrUsuario;
        private string lStrSenha;
        private bool   lBlnEnableSsl;
        private int    lIntPortaSmtp;
        private string lStrDisplayName;
        private string lStrToken;
        private string lStrCc;
        private string lstrCCo;
        private bool lBlnBodyHtml;
       
        private string lStrAnexos = "";
        private bool   lBlnAutServidor = true;

        public delegate void SendCompletedEventHandler(string Erro);
        public event SendCompletedEventHandler SendCompleted;

        private string lStrErro = "";

        public bool BodyHtml
        {
            get {return lBlnBodyHtml;}
            set {lBlnBodyHtml = value;}
        }

        /// <summary>
        /// Diz se o servidor é necessário autenticar o 
        /// email/login/senha antes de enviar a mensagem
        /// </summary>
        public bool AutenticarServidor
        {
            get
            {
                return lBlnAutServidor;
            }
            set
            {
                lBlnAutServidor = value;
            }
        }
        /// <summary>
        /// Nome que aparecerá no cabeçalho da mensagem
        /// </summary>
        public string DisplayName
        {
            get
            {
                return lStrDisplayName;
            }
            set
            {
                lStrDisplayName = value;
            }
        }

        /// <summary>
        /// Porta do servidor SMTP
        /// </summary>
        public int PortaSmtp
        {
            get
            {
                return lIntPortaSmtp;
            }
            set
            {
                lIntPortaSmtp = value;
            }
        }

        /// <summary>
        /// Prepara o envio do e-mail (modo assincrono)
        /// </summary>
        public bool EnviarAssincrono()
        {
            return Enviar(true);

        }

        /// <summary>
        /// Prepara o envio do e-mail (modo síncrono)
        /// </summary>
        public bool Enviar()
        {
            return Enviar(false);
        }

        /// <summary>
        /// Retorna a mensagem de erro já tratada
        /// </summary>
        public string Erro
        {
            get
            {
                return lStrErro;
            }
        }

        /// <summary>
        /// Envia o e-mail 
        /// </summary>
        /// <param name="aBlnAssincrono">Se não for síncrono então assíncrono</param>
        public bool Enviar(bool aBlnAssincrono)
        {
            MailMessage mmsg = new MailMessage();
            string[] lStrDestinatarios = lStrPara.Split(';');
            string[] lStrAnexo = null;

            // Limpando a lista de erros
            lStrErro = "";

            // Se o "nome contraído" estiver vazio, substituir pelo próprio remetente
            if (string.IsNullOrEmpty(lStrDisplayName))
            {
                lStrDisplayName = lStrFrom;
            }

            // Adiciona o remetente da mensagem e o nome que aparece no header
            mmsg.From = new MailAddress(lStrFrom, lStrDisplayName);

            // Adicionando destinatários
            try
            {
                for (int i = 0; i < lStrDestinatarios.Length; i++)
                {
                    mmsg.To.Add(lStrDestinatarios[i]);
                }
                if (!string.IsNullOrEmpty(lStrCc))
                {
                    foreach (string lStrEndereco in lStrCc.Split(';'))
                    {
                        mmsg.CC.Add(lStrEndereco);
                    }
                }
                if (!string.IsNullOrEmpty(lstrCCo))
                {
                    foreach (string lStrEndereco in lstrCCo.Split(';'))
                    {
                        mmsg.Bcc.Add(lStrEndereco);
                    }
                }
            }
            catch (Exception ex)
            {
                lStrErro = ex.Message;
                return false;
            }

            // Assunto da mensagem
            mmsg.Subject = lStrAssunto;

            // Codificação do assunto
            mmsg.SubjectEncoding = Encoding.Default;

            // dizna se o corpo é html
            mmsg.IsBodyHtml = lBlnBodyHtml;

            // Seentando a codificação da mensagem
            mmsg.BodyEncoding = Encoding.Default;

            // Corpo da mensagem
            mmsg.Body = lStrCorpo;

            try{
                // Adicionando os anexos
                if (!string.IsNullOrEmpty(lStrAnexos))
                {
                    lStrAnexo = lStrAnexos.Split(';');
                    for (int i = 0; i < lStrAnexo.Length; i++)
                    {
                        mmsg.Attachments.Add(new Attachment(lStrAnexo[i]));
                    }
                
                }

                // Montando os dados do servidor SMTP
                SmtpClient cliente = new SmtpClient();
                cliente.Host = lStrSmtp;

                // A porta do servidor
                cliente.Port = lIntPortaSmtp;
                try
                {

                    // A autenticação (padrão: false)
                    cliente.UseDefaultCredentials = false;

                    if (lBlnAutServidor)
                    {
                        // Informando o usuário e senha da conta
                        cliente.Credentials = new System.Net.NetworkCredential(lStrUsuario, lStrSenha);
                    }

                    cliente.EnableSsl = lBlnEnableSsl;

                    if (aBlnAssincrono)
                    {
                        // Enviando a mensagem
                        cliente.SendCompleted += new System.Net.Mail.SendCompletedEventHandler(OnSendCompleted);
                        cliente.SendAsync(mmsg, mmsg);
                    }
                    else
                    {
                        // Enviando a mensagem
                        cliente.Send(mmsg);
                    }
                    
                }
                catch (Exception ex)
                {
                    lStrErro = ex.Message;
                    return false;
                }
             }
             catch (Exception ex)
             {
                 lStrErro = ex.Message;
                 return false;
             }

             return true;

        }

        private void OnSendCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null) {
                lStrErro = e.Error.ToString();
            }

            if ((SendCompleted != null))
            {
                SendCompleted(lStrErro);
            }
        }

        /// <summary>
        /// Se o servidor usar autenticação via TLS
        /// </summary>
        public bool EnableSsl
        {
            get
            {
                return lBlnEnableSsl;
            }
            set
            {
                lBlnEnableSsl = value;
            }
        }


        /// <summary>
        /// Senha da conta que enviará o e-mail (remetente)
        /// </summary>
        public string Senha
        {
            get
            {
                return lStrSenha;
            }
            set
            {
                lStrSenha = value;
            }

        }

        /// <summary>
        /// Usuário da conta que enviará o e-mail (remetente)
        /// </summary>
        public string Usuario
        {
            get
            {
                return lStrUsuario;
            }
            set
            {
                lStrUsuario = value;

            }
        }
        
        /// <summary>
        /// Endereço do servidor SMTP
        /// </summary>
        public string ServidorSmtp
        {
            get
            {
                return lStrSmtp;
            }
            set
            {
                lStrSmtp = value;

            }
        }
        /// <summary>
        /// Vários anexos, separados por ponto e vírgula
        /// </summary>
        public string Anexos
        {
            get
            {
                return lStrAnexos;
            }
            set
            {
                lStrAnexos = value;
            }
        }

        /// <summary>
        /// Corpo/Mensagem do texto
        /// </summary>
        public string Corpo
        {
            get
            {
                return lStrCorpo;
            }
            set
            {
                lStrCorpo = value;
            }
        }

        /// <summary>
        /// Assunto da mensagem
        /// </summary>
        public string Assunto
        {
            get
            {
                return lStrAssunto;
            }
            set
            {
                lStrAssunto = value;
            }
        }
       
        /// <summary>
        /// Destinatários do E-mail, separados por ponto e vírgula
        /// </summary>
        public string Para
        {
            get
            {
                return lStrPara;
            }
            set
            {
                lStrPara = value;
            }
        }

        /// <summary>
        /// Copia do Email
        /// </summary>
        public string CC
        {
            get
            {
                return lStrCc;
            }
            set
            {
                lStrCc = value;
            }
        }

        /// <summary>
        /// Copia do Email oculta (copia/cópia oculta)
        /// </summary>
        public string CCo
        {
            get
            {
                return lstrCCo;
            }
            set
            {
                lstrCCo = value;
            }
        }

       
        public string From
        {
            get
            {
                return lStrFrom;
            }
            set
            {
                lStrFrom = value;
            }
        }


    }
    
}
