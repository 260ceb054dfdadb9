/*
 * Records version strings for Firestore: a main-program version, a digitizer version and a nested
 * object with a type and firmware. EventoBal stores it under versao, with the nested object as its
 * own map under sealingbox.
 */
using Google.Cloud.Firestore;

namespace DigitalScaleNet.Modelo
{
    [FirestoreData]
    class VersaoSealingBox
    {
        [FirestoreProperty("tipo")]
        public string Tipo { get; set; }

        [FirestoreProperty("firmware")]
        public string Firmware { get; set; }
    }

    [FirestoreData]
    class Versao
    {
        [FirestoreProperty("fennerix")]
        public string Fennerix { get; set; }

        [FirestoreProperty("sealingbox")]
        public VersaoSealingBox SealingBox { get; set; }

        [FirestoreProperty("digitalizador")]
        public string Digitalizador { get; set; }
    }
}
