using Android.App;
using Android.Content;
using Android.Widget;
using CheckListBuilder.Classi;

namespace CheckListBuilder.ItemClass
{
    /// <summary>
    /// SUB_FORM row: opens its subform in SubFormActivity, with the master's records brought up to
    /// date and the linked values copied in. Back from it, the row takes the subform's status.
    /// </summary>
    public class SubFormLayoutClass : ControlloLayoutClass
    {
        private readonly TextView lblStato;
        private bool aperto;

        public SubFormLayoutClass(Context context, int id, CheckListDataset subForm) : base(context, id)
        {
            SubForm = subForm;
            lblStato = new TextView(context);
            AddView(lblStato);
            AggiungiPulsante("Apri", Apri);
            AggiungiAzioni();
        }

        private void Apri()
        {
            CheckListDataset master = DatasetContenitore();
            GlobalClass.UpdateRecord(master, (Activity)Context);
            GlobalClass.SetValueComponentiAssociati(SubForm, master);
            Intent intent = new Intent(Context, typeof(SubFormActivity));
            if (Context is SubFormActivity)
            {
                GlobalClass.cklDatasetSubForm2 = SubForm;
                intent.PutExtra(SubFormActivity.LivelloSubForm, "2");
            }
            else
            {
                GlobalClass.cklDatasetSubForm = SubForm;
            }
            aperto = true;
            Context.StartActivity(intent);
        }

        /// <summary>
        /// Called by the activity hosting contenitore when it is in the foreground again: the rows
        /// whose subform was open take its status and raise the change.
        /// </summary>
        static public void AggiornaSubFormAperti(LinearLayout contenitore)
        {
            for (int i = 0; i < contenitore.ChildCount; i++)
            {
                SubFormLayoutClass riga = contenitore.GetChildAt(i) as SubFormLayoutClass;
                if (riga != null && riga.aperto)
                {
                    riga.aperto = false;
                    riga.Stato = GlobalClass.GetStato(riga.SubForm);
                    riga.CambiaValore();
                }
            }
        }

        protected override void MostraValori()
        {
            lblStato.Text = "Stato: " + Stato;
        }
    }
}
