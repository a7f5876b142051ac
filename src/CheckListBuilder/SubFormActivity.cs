using Android.App;
using Android.OS;
using CheckListBuilder.Classi;

namespace CheckListBuilder
{
    /// <summary>
    /// Draws a subform into rlHostSubForm: GlobalClass.cklDatasetSubForm, or cklDatasetSubForm2
    /// for a subform opened from a subform. Confirm and back read its views into its records and
    /// close it.
    /// </summary>
    public class SubFormActivity : CheckListActivity
    {
        // The Intent's extra that is "2" for a subform opened from a subform.
        public const string LivelloSubForm = "LivelloSubForm";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            CreaSchermata(Resource.Id.rlHostSubForm, "Conferma", (sender, e) => Conferma());
            cklDataset = Intent.GetStringExtra(LivelloSubForm) == "2" ? GlobalClass.cklDatasetSubForm2 : GlobalClass.cklDatasetSubForm;
            GlobalClass.DisegnaInterfaccia(cklDataset, rlContenuto, this);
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
