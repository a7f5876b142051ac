using Android.Content;
using Android.Text;

namespace CheckListBuilder.ItemClass
{
    /// <summary>
    /// NUM_CONTROL row: a number only, through Android's number input, kept in Note.
    /// </summary>
    public class NumLayoutClass : ControlloLayoutClass
    {
        public NumLayoutClass(Context context, int id) : base(context, id)
        {
            CreaCampoTesto(InputTypes.ClassNumber);
            AggiungiAzioni();
        }
    }
}
