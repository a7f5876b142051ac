using Android.Content;
using Android.Text;
using Android.Widget;

namespace CheckListBuilder.ItemClass
{
    /// <summary>
    /// YES_NO row: OK (EVASO) or not OK (PROBLEMA), and a free note kept in Note.
    /// </summary>
    public class YesNoCheckLayoutClass : ControlloLayoutClass
    {
        private readonly RadioButton rbOk;
        private readonly RadioButton rbKo;

        public YesNoCheckLayoutClass(Context context, int id) : base(context, id)
        {
            RadioGroup gruppo = AggiungiGruppo();
            rbOk = AggiungiScelta(gruppo, new RadioButton(context), "OK", () => _Stato = "EVASO");
            rbKo = AggiungiScelta(gruppo, new RadioButton(context), "NON OK", () => _Stato = "PROBLEMA");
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
        }
    }
}
