using Android.App;
using Android.Content;
using Android.Text;
using ZXing.Mobile;

namespace CheckListBuilder.ItemClass
{
    /// <summary>
    /// BARCODE row: a code typed, or scanned with the barcode scanner, kept in Note.
    /// </summary>
    public class BarcodeLayoutClass : ControlloLayoutClass
    {
        public BarcodeLayoutClass(Context context, int id, Application application) : base(context, id)
        {
            MobileBarcodeScanner.Initialize(application);
            CreaCampoTesto(InputTypes.ClassText);
            AggiungiPulsante("Scansiona", Scansiona);
            AggiungiAzioni();
        }

        // The scanned code goes into the text input, as if typed.
        private async void Scansiona()
        {
            ZXing.Result risultato = await new MobileBarcodeScanner().Scan();
            if (risultato != null)
            {
                txtInput.Text = risultato.Text;
            }
        }
    }
}
