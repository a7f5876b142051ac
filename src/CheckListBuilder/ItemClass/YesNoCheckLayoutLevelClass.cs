/*
 * Adds a second RadioGroup, with buttons for levels 0 to 2, under the OK/NON OK group and the note
 * that EsitoLayoutClass provides. A click stores that button's index in _Livello, and MostraValori
 * checks the button whose index equals Livello.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Widget;

namespace CheckListBuilder.ItemClass
{
    /// <summary>
    /// YES_NO_LEVEL row: as YES_NO, and a level chosen from 0 (the first) to 2, kept in Livello.
    /// </summary>
    public class YesNoCheckLayoutLevelClass : EsitoLayoutClass
    {
        private readonly List<RadioButton> rbLivelli = new List<RadioButton>();

        public YesNoCheckLayoutLevelClass(Context context, int id) : base(context, id)
        {
            RadioGroup livelli = AggiungiGruppo();
            for (int i = 0; i < 3; i++)
            {
                // A fresh copy on each pass, so each lambda stores its own index rather than the
                // loop variable's final value of 3.
                int livello = i;
                rbLivelli.Add(AggiungiScelta(livelli, new RadioButton(context), "Livello " + livello, () => _Livello = livello));
            }
            AggiungiAzioni();
        }

        protected override void MostraValori()
        {
            base.MostraValori();
            for (int i = 0; i < rbLivelli.Count; i++)
            {
                rbLivelli[i].Checked = Livello == i;
            }
        }
    }
}
