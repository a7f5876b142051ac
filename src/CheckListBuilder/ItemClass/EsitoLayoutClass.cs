using Android.Content;
using Android.Text;
using Android.Widget;

namespace CheckListBuilder.ItemClass
{
    /// <summary>
    /// What YES_NO and YES_NO_LEVEL share: OK (EVASO) or not OK (PROBLEMA), and a free note kept in
    /// Note that leaves Stato as it is.
    /// </summary>
    public abstract class EsitoLayoutClass : ControlloLayoutClass
    {
        private readonly RadioButton rbOk;
        private readonly RadioButton rbKo;

        protected EsitoLayoutClass(Context context, int id) : base(context, id)
        {
            RadioGroup gruppo = AggiungiGruppo();
            rbOk = AggiungiScelta(gruppo, new RadioButton(context), "OK", () => _Stato = "EVASO");
            rbKo = AggiungiScelta(gruppo, new RadioButton(context), "NON OK", () => _Stato = "PROBLEMA");
            CreaCampoTesto(InputTypes.ClassText);
        }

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
