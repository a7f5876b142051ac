using Android.Content;

namespace CheckListBuilder.ItemClass
{
    /// <summary>
    /// YES_NO row: OK (EVASO) or not OK (PROBLEMA), and a free note kept in Note.
    /// </summary>
    public class YesNoCheckLayoutClass : EsitoLayoutClass
    {
        public YesNoCheckLayoutClass(Context context, int id) : base(context, id)
        {
            AggiungiAzioni();
        }
    }
}
