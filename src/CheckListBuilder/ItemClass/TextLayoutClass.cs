using Android.Content;
using Android.Text;

namespace CheckListBuilder.ItemClass
{
    /// <summary>
    /// TEXT_CONTROL row: a text, at most MaxLenght characters when that is set, kept in Note.
    /// </summary>
    public class TextLayoutClass : ControlloLayoutClass
    {
        public TextLayoutClass(Context context, int id) : base(context, id)
        {
            CreaCampoTesto(InputTypes.ClassText);
            AggiungiAzioni();
        }
    }
}
