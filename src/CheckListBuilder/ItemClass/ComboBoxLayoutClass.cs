/*
 * Builds one radio button per RecordCombo entry inside a single RadioGroup, so picking one clears
 * the others. A click stores that entry's text and marks the row EVASO, and MostraValori re-checks
 * the button whose text equals ValoreCombo.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Widget;

namespace CheckListBuilder.ItemClass
{
    /// <summary>
    /// COMBO row: one of RecordCombo, kept in ValoreCombo; EVASO once chosen.
    /// </summary>
    public class ComboBoxLayoutClass : ControlloLayoutClass
    {
        private readonly List<RadioButton> scelte = new List<RadioButton>();

        public ComboBoxLayoutClass(Context context, int id, List<string> recordCombo, Activity act) : base(context, id)
        {
            RadioGroup gruppo = AggiungiGruppo();
            foreach (string valore in recordCombo)
            {
                // valore is the foreach variable, so each lambda keeps its own entry rather than
                // the last one.
                scelte.Add(AggiungiScelta(gruppo, new RadioButton(context), valore, () =>
                {
                    _ValoreCombo = valore;
                    _Stato = "EVASO";
                }));
            }
            AggiungiAzioni();
        }

        protected override void MostraValori()
        {
            foreach (RadioButton scelta in scelte)
            {
                scelta.Checked = scelta.Text == ValoreCombo;
            }
        }
    }
}
