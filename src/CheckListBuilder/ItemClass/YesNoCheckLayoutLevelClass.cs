using System.Collections.Generic;
using Android.Content;
using Android.Text;
using Android.Widget;

namespace CheckListBuilder.ItemClass
{
    /// <summary>
    /// YES_NO_LEVEL row: as YES_NO, and a level chosen from 0 (the first) to 2, kept in Livello.
    /// </summary>
    public class YesNoCheckLayoutLevelClass : ControlloLayoutClass
    {
        private readonly RadioButton rbOk;
        private readonly RadioButton rbKo;
        private readonly List<RadioButton> rbLivelli = new List<RadioButton>();

        public YesNoCheckLayoutLevelClass(Context context, int id) : base(context, id)
        {
            RadioGroup gruppo = AggiungiGruppo();
            rbOk = AggiungiScelta(gruppo, new RadioButton(context), "OK", () => _Stato = "EVASO");
            rbKo = AggiungiScelta(gruppo, new RadioButton(context), "NON OK", () => _Stato = "PROBLEMA");
            RadioGroup livelli = AggiungiGruppo();
            for (int i = 0; i < 3; i++)
            {
                int livello = i;
                rbLivelli.Add(AggiungiScelta(livelli, new RadioButton(context), "Livello " + livello, () => _Livello = livello));
            }
            CreaCampoTesto(InputTypes.ClassText);
            AggiungiAzioni();
        }

        // The note leaves Stato as it is.
        protected override void TestoCambiato(string testo)
        {
            _Note = testo;
            CambiaValore();
        }

        protected override void MostraValori()
        {
            base.MostraValori();
            rbOk.Checked = Stato == "EVASO";
            rbKo.Checked = Stato == "PROBLEMA";
            for (int i = 0; i < rbLivelli.Count; i++)
            {
                rbLivelli[i].Checked = Livello == i;
            }
        }
    }
}
