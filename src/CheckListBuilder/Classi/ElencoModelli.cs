/*
 * Serializable list of entries, each with a file name, full path, checklist description and type,
 * and an int image resource id.
 */
using System;
using System.Collections.Generic;

namespace CheckListBuilder.Classi
{
        [Serializable]
        public class ElencoModelli
        {

            public List<RecordElenco> Record { get; set; }

            /// <summary>
            /// Record is created empty so callers can add entries at once.
            /// </summary>
            public ElencoModelli()
            {
                Record = new List<RecordElenco>();
            }
        }


    [Serializable]
    public class RecordElenco
    {

        public string NomeFile { get; set; }
        public string DescrizioneCheckList { get; set; }
        public string TipoCheckList { get; set; }
        public string PercorsoCompletoFile { get; set; }
        public int ImageResourceId { get; set; }

    }

}
