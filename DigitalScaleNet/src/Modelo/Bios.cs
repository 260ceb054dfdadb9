/*
 * Firestore-mapped BIOS details: serial number, manufacturer and caption, stored under the
 * snake_case field names shown.
 */
using Google.Cloud.Firestore;


namespace DigitalScaleNet.Modelo
{
    [FirestoreData]
    class Bios
    {
        [FirestoreProperty("serial_number")]
        public string SerialNumber { get; set; }

        [FirestoreProperty("fabricante")]
        public string Fabricante { get; set; }

        [FirestoreProperty("caption")]
        public string Caption { get; set; }
    }
}
