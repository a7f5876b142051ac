/*
 * Plain checklist header record with identity, type, number, creation and change data, and
 * employee and article keys.
 */
using System;

namespace CheckListBuilder.Classi.db
{
    public class CheckList
    {
        public CheckList()
        {

        }

        public string IdDocumento { get; set; }
        public string DescrizioneCheckList { get; set; }
        public string TipoCheckList { get; set; }
        public string RealePrecodificata { get; set; }
        public int Numero { get; set; }
        public DateTime Data { get; set; }
        public string CreatoDa { get; set; }
        public string UtenteUltimaModifica { get; set; }
        /// <summary>
        /// The last-change, send and receive dates and MacchinaFunzionante are nullable and may be
        /// unset. Data is not nullable and defaults to DateTime.MinValue.
        /// </summary>
        public DateTime? DataUltimaModifica { get; set; }
        public string FkeyDipendente { get; set; }
        public DateTime? DataInvio { get; set; }
        public DateTime? DataRicezione { get; set; }
        public string FkeyArticolo { get; set; }
        public bool? MacchinaFunzionante { get; set; }
    }
}
