using System;
using Android.App;
using Android.Widget;
using CheckListBuilder.Classi;
using CheckListBuilder.ItemClass;

namespace CheckListBuilder
{
    /// <summary>
    /// What MainActivity and SubFormActivity share: a checklist drawn into a LinearLayout with the
    /// given id, above one button. Back in the foreground, the rows whose subform was open take its
    /// status.
    /// </summary>
    public abstract class CheckListActivity : Activity
    {
        public CheckListDataset cklDataset = null;
        protected LinearLayout rlContenuto;

        protected void CreaSchermata(int idContenuto, string testoPulsante, EventHandler azione)
        {
            LinearLayout principale = new LinearLayout(this);
            principale.Orientation = Orientation.Vertical;
            rlContenuto = new LinearLayout(this);
            rlContenuto.Id = idContenuto;
            rlContenuto.Orientation = Orientation.Vertical;
            Button pulsante = new Button(this);
            pulsante.Text = testoPulsante;
            pulsante.Click += azione;
            principale.AddView(rlContenuto);
            principale.AddView(pulsante);
            SetContentView(principale);
        }

        protected override void OnResume()
        {
            base.OnResume();
            SubFormLayoutClass.AggiornaSubFormAperti(rlContenuto);
        }
    }
}
