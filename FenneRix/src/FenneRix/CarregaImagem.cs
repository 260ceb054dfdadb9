/*
 * Loads an image or icon from a file whose bytes are stored inverted: each byte is flipped with
 * bitwise NOT into a memory buffer, and the buffer is decoded as either Imagem or Icone depending
 * on the requested kind. Any exception yields false.
 */
using System;
using System.Drawing;
using System.IO;

namespace FenneRix
{
    public class CarregaImagem
    {
        Image oImg;
        public Image Imagem
        {
            get { return oImg; }
        }
        Icon oIcon;
        public Icon Icone
        {
            get { return oIcon; }
        }
        public enum TipoImagem
        {
            Imagem,
            Icone
        }
        public bool CarregaImagen(string aStrPath, TipoImagem aIntTipoImagem)
        {
            FileStream oStream = null;
            BinaryReader oReader = null;
            BinaryWriter oWriter = null;

            long vLngInicio = 0;
            byte vBytByte = 0;

            MemoryStream oMStream = new MemoryStream();
            try
            {
                oStream = new FileStream(aStrPath, FileMode.Open, FileAccess.Read);
                oReader = new BinaryReader(oStream);
                oWriter = new BinaryWriter(oMStream);

                vLngInicio = 0;

                // Reads exactly oStream.Length bytes, one per pass; for example 0x0F is written as
                // 0xF0 and 0xFF as 0x00.
                while (vLngInicio < oStream.Length)
                {
                    vBytByte = oReader.ReadByte();
                    vBytByte = (byte)~vBytByte;
                    oWriter.Write(vBytByte);
                    vLngInicio = vLngInicio + 1;
                }

                oWriter.Flush();
                // Rewinds the buffer so the Icon constructor reads from the first byte.
                oMStream.Position = 0;

                switch (aIntTipoImagem)
                {
                    case TipoImagem.Imagem:
                        // Decodes from a separate copy because closing oWriter below also closes
                        // oMStream, while an Image decoded from a stream keeps needing that
                        // stream.
                        this.oImg = Image.FromStream(new MemoryStream(oMStream.ToArray()));
                        break;
                    case TipoImagem.Icone:
                        this.oIcon = new Icon(oMStream);
                        break;
                }

                oReader.Close();
                oStream.Close();
                oWriter.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
