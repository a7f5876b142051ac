/*
 * Serializable model of a conditional rule. The dataset names the document and detail row it
 * belongs to, holds a list of row ids and the Azione to apply, and keeps its terms in Condizioni.
 * Each ConditionalRecordClassDefinition compares two sides with a comparison operator and carries
 * a logical operator for joining it to other terms. Each side has an object value, a component
 * name and a Proprietà.
 */
using System;
using System.Collections.Generic;

namespace ValmeVan
{
    [Serializable]
   public class ConditionalRecordDataset
    {
        public string  FK_ID_Documento { get; set; }
        public string  DescrizioneChecklist { get; set; }
        public string FK_ID_CheckListDetails { get; set; }
        public string EspressioneCondizione { get; set; }
        public string EspressioneComposta { get; set; }
        public string EspressioneScritta { get; set; }
        public string TipoCheckListCondizionato { get; set; }
        public string IdRigaCheckListCondizionata { get; set; }
        public List<string> El_IdRigheCheckListCondizionate { get; set; }
        /// <summary>
        /// Condizioni and El_IdRigheCheckListCondizionate are not initialised and stay null until
        /// assigned.
        /// </summary>
        public List<ConditionalRecordClassDefinition> Condizioni { get; set; }
        public Azioni Azione { get; set; }
        

    }

    [Serializable]
    public class ConditionalRecordClassDefinition
    {
        public TipoDati TipoDiDato { get; set; }
        public object ValoreAssoluto1 { get; set; }
        public object ValoreAssoluto2 { get; set; }
        public string NomeComponente1 { get; set; }
        public string NomeComponente2 { get; set; }
        public Proprietà P1 { get; set; }
        public Proprietà P2 { get; set; }
        public OperatoriConfronto OperatoreDiConfronto { get; set; }
        public OperatoriLogici OperatoreLogico { get; set; }
    }
   /// <summary>
   /// Every enum here puts NULL first, at value 0, so a field that is never assigned reads as NULL.
   /// </summary>
   public enum Azioni
    {
        NULL,
        VISIBILITA_ON,
        VISIBILITA_OFF,
        ABILITAZIONE_ON,
        ABILITAZIONE_OFF,
        INVIA_POSTA,
        SETTA_POSIZIONE
       
    }
    public enum  Proprietà
    {
        NULL,
        VALORE,
        NOTE,
        STATO,
        LIVELLO
        
    }
    public enum TipoDati
    {
        NULL,
        STRINGA,
        INTERO,
        DECIMALE,
        DATA,
        BOLEANO
    }
    public enum OperatoriLogici
    {
        NULL,
        AND_,
        AND_ALSO,
        OR_,
        OR_ELSE

    }

    public enum OperatoriConfronto
    {
        NULL,
        MAGGIORE,
        MAGGIORE_UGUALE,
        MINORE,
        MINORE_UGUALE,
        UGUALE,
        DIVERSO,
        CONTIENE

    }

    
}
