using System;
using System.Globalization;
using Android.Content;
using Android.Text;

namespace CheckListBuilder.ItemClass
{
    /// <summary>
    /// DATA_CONTROL row: a date, typed as yyyy-MM-dd or dd/MM/yyyy and kept in Note as yyyy-MM-dd,
    /// which Convert.ToDateTime reads back under any culture. A text that is no date leaves Note
    /// empty.
    /// </summary>
    public class DataLayoutClass : ControlloLayoutClass
    {
        private static readonly string[] Formati = { "yyyy-MM-dd", "d/M/yyyy" };

        public DataLayoutClass(Context context, int id) : base(context, id)
        {
            CreaCampoTesto(InputTypes.ClassDatetime | InputTypes.DatetimeVariationDate);
            AggiungiAzioni();
        }

        protected override void TestoCambiato(string testo)
        {
            DateTime data;
            bool valida = DateTime.TryParseExact(testo, Formati, CultureInfo.InvariantCulture, DateTimeStyles.None, out data);
            _Note = valida ? data.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : "";
            _Stato = valida ? "EVASO" : "NON CONTROLLATO";
            CambiaValore();
        }
    }
}
