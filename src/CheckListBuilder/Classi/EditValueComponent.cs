/*
 * Mutable holder for one edited value: note, combo value, state and level. The string backing
 * fields start as empty strings, so their getters return "" rather than null until set; Livello
 * starts at 0.
 */
namespace CheckListBuilder.Classi
{
    public class EditValueComponent
    {
        private string _Note = "";
        private int _Livello;
        private string _ValoreCombo = "";
        private string _Stato = "";
        public string Note
        {
            get { return _Note; }
            set { _Note = value; }
        }

        public string ValoreCombo
        {
            get { return _ValoreCombo; }
            set { _ValoreCombo = value; }
        }

        public int Livello
        {
            get { return _Livello; }
            set { _Livello = value; }
        }

        public string Stato
        {
            get { return _Stato; }
            set { _Stato = value; }
        }



    }
}
