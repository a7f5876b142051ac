/*
 * Two radio buttons in one group write SI or NO into Note and mark the row EVASO. MostraValori
 * checks whichever button matches Note, so any other Note leaves both unchecked.
 */
using Android.Content;
using Android.Widget;

namespace CheckListBuilder.ItemClass
{
    /// <summary>
    /// SI_NO row: SI or NO, kept in Note; EVASO once chosen.
    /// </summary>
    public class SI_NOLayoutClass : ControlloLayoutClass
    {
        private readonly RadioButton rbSi;
        private readonly RadioButton rbNo;

        public SI_NOLayoutClass(Context context, int id) : base(context, id)
        {
            RadioGroup gruppo = AggiungiGruppo();
            rbSi = AggiungiScelta(gruppo, new RadioButton(context), "SI", () => Scegli("SI"));
            rbNo = AggiungiScelta(gruppo, new RadioButton(context), "NO", () => Scegli("NO"));
            AggiungiAzioni();
        }

        /// <summary>
        /// Runs inside the click handler that AggiungiScelta sets up, before CambiaValore, so the
        /// change is raised with the new values.
        /// </summary>
        private void Scegli(string risposta)
        {
            _Note = risposta;
            _Stato = "EVASO";
        }

        protected override void MostraValori()
        {
            rbSi.Checked = Note == "SI";
            rbNo.Checked = Note == "NO";
        }
    }
}
