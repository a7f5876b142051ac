/*
 * Reads the saved settings into GlobalClass on create and, when no user ID is saved, opens the
 * settings screen on top. The template is loaded in OnResume rather than OnCreate, so the load
 * runs again when the settings screen closes, and the null check on cklDataset keeps it to one
 * successful load. Saving first pushes the on-screen values into the dataset with UpdateRecord and
 * stops while visible required rows are empty. Otherwise it writes the dataset as indented JSON in
 * a file named after its ID_Documento.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Widget;
using CheckListBuilder.Classi;
using Newtonsoft.Json;

namespace CheckListBuilder
{
    /// <summary>
    /// The start: it loads the user settings (opening the settings screen first when none are
    /// saved), makes the template named by the Intent's PercorsoCompletoFile a new checklist, draws
    /// it into rlHost and saves it as JSON in MyDocuments.
    /// </summary>
    public class MainActivity : CheckListActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            CreaSchermata(Resource.Id.rlHost, "Salva", BtnSalva_Click);

            ImpostazioniClass.Impostazioni imp = new ImpostazioniClass().GetImpostazioni();
            GlobalClass.NomeUtente = imp.Nome;
            GlobalClass.CognomeUtente = imp.Cognome;
            GlobalClass.IDUtente = imp.IDUtente;
            GlobalClass.root = imp.root;
            GlobalClass.Psw = imp.Psw;
            // The new checklist is stamped with IDUtente, so the settings come first.
            if (string.IsNullOrEmpty(GlobalClass.IDUtente))
            {
                StartActivity(typeof(ImpostazioniActivity));
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // A failed read or parse throws before cklDataset is set, so it stays null and the
            // next resume tries again.
            if (cklDataset == null && !string.IsNullOrEmpty(GlobalClass.IDUtente))
            {
                CaricaModello(Intent.GetStringExtra("PercorsoCompletoFile"));
            }
        }

        private void CaricaModello(string percorso)
        {
            try
            {
                CheckListDataset modello = JsonConvert.DeserializeObject<CheckListDataset>(File.ReadAllText(percorso));
                GlobalClass.InizializzaNuovaCheckListDaModello(modello);
                cklDataset = modello;
                GlobalClass.DisegnaInterfaccia(cklDataset, rlContenuto, this);
            }
            catch (Exception err)
            {
                Toast.MakeText(this, "Lettura modello ..." + err.Message, ToastLength.Long).Show();
            }
        }

        private void BtnSalva_Click(object sender, EventArgs e)
        {
            if (cklDataset == null)
            {
                return;
            }
            // Must come before CheckObbligatori, so that the check sees what is currently on
            // screen.
            GlobalClass.UpdateRecord(cklDataset, this);
            if (GlobalClass.CheckObbligatori(cklDataset))
            {
                // Lists only rows that are both flagged ErroreObbligatorio and visible, joined
                // like "A, B".
                string mancanti = string.Join(", ", cklDataset.CheckListDetails.Where(x => x.ErroreObbligatorio && x.Visibilità).Select(x => x.DescrizioneGrande));
                Toast.MakeText(this, "Controlli obbligatori non compilati: " + mancanti, ToastLength.Long).Show();
                return;
            }
            // File.WriteAllText replaces any existing file, so saving again with the same
            // ID_Documento updates the same file.
            string percorso = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), cklDataset.ID_Documento + ".json");
            File.WriteAllText(percorso, JsonConvert.SerializeObject(cklDataset, Formatting.Indented));
            Toast.MakeText(this, "CheckList salvata (" + GlobalClass.GetStato(cklDataset) + "): " + percorso, ToastLength.Long).Show();
        }
    }
}
