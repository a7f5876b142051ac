/*
 * Adds one CheckBox per RecordCombo entry straight into the row, so the choices are independent.
 * After each click, Scegli rebuilds ValoreCombo from the checked boxes in list order, and
 * MostraValori splits it on ";" to re-check the boxes whose text appears in it.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Widget;

namespace CheckListBuilder.ItemClass
{
    /// <summary>
    /// MULTI_SELECT row: any of RecordCombo, kept in ValoreCombo joined by ";"; EVASO when one or
    /// more are chosen.
    /// </summary>
    public class MultiSelectLayoutClass : ControlloLayoutClass
    {
        private readonly List<CheckBox> scelte = new List<CheckBox>();

        public MultiSelectLayoutClass(Context context, int id, List<string> recordCombo, Activity act) : base(context, id)
        {
            foreach (string valore in recordCombo)
            {
                scelte.Add(AggiungiScelta(this, new CheckBox(context), valore, Scegli));
            }
            AggiungiAzioni();
        }

        private void Scegli()
        {
            // Example: with boxes A, B and C, and A and C checked, ValoreCombo becomes "A;C". With
            // none checked it is empty and the row goes back to NON CONTROLLATO.
            _ValoreCombo = string.Join(";", scelte.Where(c => c.Checked).Select(c => c.Text));
            _Stato = _ValoreCombo.Length > 0 ? "EVASO" : "NON CONTROLLATO";
        }

        protected override void MostraValori()
        {
            string[] valori = (ValoreCombo ?? "").Split(';');
            foreach (CheckBox scelta in scelte)
            {
                scelta.Checked = valori.Contains(scelta.Text);
            }
        }
    }
}
