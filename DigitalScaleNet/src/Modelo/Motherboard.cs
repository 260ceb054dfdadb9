/*
 * Firestore-mapped motherboard details: serial number, manufacturer and product id, under
 * snake_case field names.
 */
using Google.Cloud.Firestore;

namespace DigitalScaleNet.Modelo
{
    [FirestoreData]
    class Motherboard
    {
        [FirestoreProperty("serial_number")]
        public string SerialNumber { get; set; }

        [FirestoreProperty("fabricante")]
        public string Fabricante { get; set; }

        [FirestoreProperty("product_id")]
        public string ProductId { get; set; }
    }
}
