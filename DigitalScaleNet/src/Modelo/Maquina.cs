/*
 * Describes a host computer for Firestore. It holds an id, memory, operating system, nested
 * processor, motherboard, BIOS and CPU objects, MAC address, computer name and disk serial.
 */
using Google.Cloud.Firestore;

namespace DigitalScaleNet.Modelo
{
    [FirestoreData]
    class Maquina
    {
        [FirestoreProperty("maquina_id")]
        public string MaquinaId { get; set; }

        /// <summary>
        /// Only MaquinaId has a public setter. The hardware fields can be assigned only from code
        /// inside this assembly.
        /// </summary>
        [FirestoreProperty("memoria")]
        public string Memoria { get; internal set; }

        [FirestoreProperty("sistema_operacional")]
        public string SistemaOperacional { get; internal set; }

        [FirestoreProperty("processor")]
        public Processador Processador { get; internal set; }

        [FirestoreProperty("motherboard")]
        public Motherboard MotherBoard { get; internal set; }

        [FirestoreProperty("bios")]
        public Bios Bios { get; internal set; }

        [FirestoreProperty("cpu")]
        public Cpu Cpu { get; internal set; }

        [FirestoreProperty("mac_address")]
        public string MacAddress { get; internal set; }

        [FirestoreProperty("computer_name")]
        public string ComputerName { get; internal set; }

        [FirestoreProperty("hdd_serial_number")]
        public string HddSerialNumber { get; internal set; }

    }
}
