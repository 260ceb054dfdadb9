/*
 * Maps a processor's speed in GHz and its maker to Firestore fields. The speed may be null.
 */
using Google.Cloud.Firestore;

namespace DigitalScaleNet.Modelo
{
    [FirestoreData]
    class Cpu
    {
        [FirestoreProperty("speed_ghz")]
        public double? Speed { get; set; }
        [FirestoreProperty("fabricante")]
        public string Fabricante { get; set; }
    }
}
