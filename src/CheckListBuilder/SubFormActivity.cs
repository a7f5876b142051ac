using System;
using Android.App;
using Android.OS;
using Android.Widget;
using CheckListBuilder.Classi;
using CheckListBuilder.ItemClass;

namespace CheckListBuilder
{
    /// <summary>
    /// Draws a subform into rlHostSubForm: GlobalClass.cklDatasetSubForm, or cklDatasetSubForm2
    /// for a subform opened from a subform. Confirm and back read its views into its records and
    /// close it.
    /// </summary>
    public class SubFormActivity : Activity
    {
        // The Intent's extra that is "2" for a subform opened from a subform.
        public const string LivelloSubForm = "LivelloSubForm";

        public CheckListDataset cklDataset = null;
        private LinearLayout rlHostSubForm;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            LinearLayout principale = new LinearLayout(this);
            principale.Orientation = Orientation.Vertical;
            rlHostSubForm = new LinearLayout(this);
            rlHostSubForm.Id = Resource.Id.rlHostSubForm;
            rlHostSubForm.Orientation = Orientation.Vertical;
            Button btnConferma = new Button(this);
            btnConferma.Text = "Conferma";
            btnConferma.Click += (sender, e) => Conferma();
            principale.AddView(rlHostSubForm);
            principale.AddView(btnConferma);
            SetContentView(principale);

            cklDataset = Intent.GetStringExtra(LivelloSubForm) == "2" ? GlobalClass.cklDatasetSubForm2 : GlobalClass.cklDatasetSubForm;
            GlobalClass.DisegnaInterfaccia(cklDataset, rlHostSubForm, this);
        }

        protected override void OnResume()
        {
            base.OnResume();
            SubFormLayoutClass.AggiornaSubFormAperti(rlHostSubForm);
        }

        public override void OnBackPressed()
        {
            Conferma();
        }

        private void Conferma()
        {
            GlobalClass.UpdateRecord(cklDataset, this);
            Finish();
        }
    }
}
