using Android.Content;

namespace CheckListBuilder.ItemClass
{
    /// <summary>
    /// LABEL row: only its descriptions, no input; its Stato stays as set.
    /// </summary>
    public class LABELLayoutClass : ControlloLayoutClass
    {
        public LABELLayoutClass(Context context, int id) : base(context, id)
        {
            AggiungiAzioni();
        }
    }
}
