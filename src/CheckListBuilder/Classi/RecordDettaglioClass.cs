/*
 * Serializable data model for a checklist: CheckListDataset is a document header holding its
 * detail rows, and each RecordDettaglioClass row carries its control type, texts, state, combo
 * options and flags. A row can point to another CheckListDataset through SubForm, so checklists
 * nest into a tree. A row can also point to a ConditionalRecordDataset that holds its conditional
 * rule.
 */
using System;
using System.Collections.Generic;
using ValmeVan;

namespace CheckListBuilder.Classi
{
    [Serializable]
    public class RecordDettaglioClass
    {
        public string IDRiga { get; set; }
        public string FKeyCheckList { get; set; }
        public string TipoControllo { get; set; }
        public string Stato { get; set; }
        public string DescrizioneGrande { get; set; }

        public string DescrizionePiccola { get; set; }

        public string Note { get; set; }

        public int Livello { get; set; }

        public string FKeyMacroCategoria { get; set; }

        public int Sequenza { get; set; }

        /// <summary>
        /// Not initialised, so it is null until filled, like the other reference properties here.
        /// </summary>
        public List<string> RecordCombo { get; set; }

        public string Foto { get; set; }

        public string ValoreCombo { get; set; }

        /// <summary>
        /// Nested checklist for this row; it is null when not set, and nesting can go to any depth.
        /// </summary>
        public CheckListDataset SubForm { get; set; }

        public ConditionalRecordDataset Condizione { get; set; }

        public string NomeControllo { get; set; }

        public Boolean Visibilità { get; set; }
        public Boolean Abilitazione { get; set; }
        public Boolean Obbligatorio { get; set; }
        public Boolean ErroreObbligatorio { get; set; }
        public string ControlloAssociato { get; set; }

        public Boolean isNewFromMobile { get; set; }

        public string AttesaRisposta { get; set; }

        public int MaxLenght { get; set; }

        public string MappingRit { get; set; }

        public string MappingFL { get; set; }

        public int IndiceCriticita { get; set; }


    }

    [Serializable]
    public class CheckListDataset
    {
        public string ID_Documento { get; set; }

        public string FKeyDipendente { get; set; }

        public string TipoCheckList { get; set; }

        public string DescrizioneCheckList { get; set; }

        /// <summary>
        /// A public field rather than a property, never initialised here, so it stays null until
        /// assigned.
        /// </summary>
        public List<RecordDettaglioClass> CheckListDetails;

        public DateTime DataRicezione { get; set; }

        public string InvioEmail { get; set; }
        public string TestoManualeOggetto1 { get; set; }
        public string NomeControlloOggetto1 { get; set; }
        public string TestoManualeOggetto2 { get; set; }
        public string NomeControlloOggetto2 { get; set; }

        public bool ISRit { get; set; }

        public bool ISFl { get; set; }

        public bool ISProvvisoria { get; set; }


    }
}
