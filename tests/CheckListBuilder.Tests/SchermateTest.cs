/*
 * UI tests that launch MainActivity from a template path and drive its screens through the base
 * class helpers: Avvia starts an activity, Riga finds a row by tag, Tocca taps a view by its text,
 * and Scrivi types into a field. Each test starts in its own empty home folder. Results are read
 * from the foreground activity, its dataset, the Documents folder and toast lines captured from
 * the console (Uscita). The settings file decides whether the launch lands on the checklist or on
 * the settings form.
 */
using System.IO;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using CheckListBuilder.Classi;
using CheckListBuilder.ItemClass;
using Newtonsoft.Json;
using Xunit;

namespace CheckListBuilder.Tests
{
    public class SchermateTest : Schermo
    {
        [Fact]
        public void AvvioDisegnaIlModelloComeNuovaCheckListDellUtente()
        {
            // Writing the settings first makes MainActivity open the template at once. Without it
            // the settings form comes first, as the second test shows.
            SalvaImpostazioni();
            MainActivity main = Avvia(Modello);

            Assert.Same(main, Device.Foreground);
            // The user ID is the third field of the settings line.
            Assert.Equal("MR01", main.cklDataset.FKeyDipendente);
            // The document gets its own ID, and every detail row is re-keyed to that ID.
            Assert.NotEqual("MODELLO", main.cklDataset.ID_Documento);
            Assert.All(main.cklDataset.CheckListDetails, r => Assert.Equal(main.cklDataset.ID_Documento, r.FKeyCheckList));
            // The count of 15 follows from examples/modello.json, so changing the template changes
            // this number.
            Assert.Equal(15, main.FindViewById<LinearLayout>(Resource.Id.rlHost).ChildCount);
            Assert.Equal(ViewStates.Gone, Riga<TextLayoutClass>("txtDanni").Visibility);

            // A missing template gives a toast, not an exception.
            Avvia(Path.Combine(Documenti, "manca.json"));
            Assert.Contains("Toast: Lettura modello ...", Uscita);

            // A rule naming a row that the screen doesn't have hides the row it rules.
            string senzaRiga = Path.Combine(Documenti, "senzaRiga.json");
            // The rule's component is renamed by plain text replacement, so the template must keep
            // this exact spacing for the substitution to happen.
            File.WriteAllText(senzaRiga, File.ReadAllText(Modello).Replace("\"NomeComponente1\": \"snDanni\"", "\"NomeComponente1\": \"snManca\""));
            Avvia(senzaRiga);
            Assert.DoesNotContain("Toast: Disegno Interfaccia", Uscita);
            Assert.Equal(ViewStates.Gone, Riga<TextLayoutClass>("txtDanni").Visibility);
        }

        [Fact]
        public void LeImpostazioniVoglionoOgniCampoPrimaDelModello()
        {
            // With no settings file, the settings form is in front while the returned MainActivity
            // waits behind it.
            MainActivity main = Avvia(Modello);
            Assert.IsType<ImpostazioniActivity>(Device.Foreground);
            // The first five children of the form's root are its fields, in the same order the
            // file stores them.
            LinearLayout campi = (LinearLayout)Radice();
            // The empty fifth value trips the all-fields-required check.
            string[] valori = { "Mario", "Rossi", "MR01", "/", "" };
            for (int i = 0; i < valori.Length; i++)
            {
                Device.Type((EditText)campi.GetChildAt(i), valori[i]);
            }
            Tocca(campi, "Salva impostazioni");
            Assert.Contains("Toast: Tutti i campi sono obbligatori", Uscita);
            Assert.IsType<ImpostazioniActivity>(Device.Foreground);

            Device.Type((EditText)campi.GetChildAt(4), "segreta");
            Tocca(campi, "Salva impostazioni");
            // Saving brings back the same MainActivity instance, now with the user ID applied.
            Assert.Same(main, Device.Foreground);
            Assert.Equal("MR01", GlobalClass.IDUtente);
            Assert.Equal("MR01", main.cklDataset.FKeyDipendente);
            // The fields are joined with pipes in input order, which is the format
            // SalvaImpostazioni writes.
            Assert.Equal("Mario|Rossi|MR01|/|segreta", File.ReadAllText(Path.Combine(Documenti, "Impostazioni.txt")).Trim());
            // Only the owner may read or write the settings file.
            Assert.Equal(UnixFileMode.UserRead | UnixFileMode.UserWrite, File.GetUnixFileMode(Path.Combine(Documenti, "Impostazioni.txt")));
        }

        [Fact]
        public void IlSalvataggioAttendeGliObbligatoriPoiScriveLaCheckList()
        {
            SalvaImpostazioni();
            MainActivity main = Avvia(Modello);
            Button salva = Vista<Button>(Radice(), "Salva");

            Device.Tap(salva);
            // The list of missing rows also names rows inside subforms.
            Assert.Contains("Toast: Controlli obbligatori non compilati: Targa, Chilometri percorsi, Controllo del carico, Firma dell'ispettore", Uscita);
            // A refused save writes nothing beside the settings file.
            Assert.Equal(new[] { "Impostazioni.txt" }, Directory.GetFiles(Documenti).Select(Path.GetFileName));

            RispondiObbligatori();
            Device.Tap(salva);
            // The checklist is saved as its document ID plus .json in Documents.
            string file = Path.Combine(Documenti, main.cklDataset.ID_Documento + ".json");
            Assert.Contains("Toast: CheckList salvata (NON CONTROLLATO): " + file, Uscita);
            CheckListDataset salvata = JsonConvert.DeserializeObject<CheckListDataset>(File.ReadAllText(file));
            Assert.Equal("MR01", salvata.FKeyDipendente);
            Assert.Equal("AB123CD", salvata.CheckListDetails.Single(r => r.NomeControllo == "txtTarga").Note);
        }

        [Fact]
        public void IlSottomoduloPrendeIValoriCollegatiLeSueRegoleEDaIlSuoStato()
        {
            SalvaImpostazioni();
            Avvia(Modello);
            // The plate is typed in the main screen before the subform opens, to prove linked
            // values are copied in.
            Scrivi(Riga<TextLayoutClass>("txtTarga"), "AB123CD");
            Tocca(Riga<SubFormLayoutClass>("sfCarico"), "Apri");

            Assert.IsType<SubFormActivity>(Device.Foreground);
            Assert.Equal("AB123CD", Vista<EditText>(Riga<TextLayoutClass>("sfTarga")).Text);
            Assert.Equal(ViewStates.Gone, Riga<TextLayoutClass>("sfImballo").Visibility);
            // Answering SI on sfFragile reveals sfImballo.
            Tocca(Riga<SI_NOLayoutClass>("sfFragile"), "SI");
            Assert.Equal(ViewStates.Visible, Riga<TextLayoutClass>("sfImballo").Visibility);

            Activity carico = Device.Foreground;
            Tocca(Riga<SubFormLayoutClass>("sfAncoraggi"), "Apri");
            // The nested subform edits the dataset held in GlobalClass.cklDatasetSubForm2.
            Assert.Same(GlobalClass.cklDatasetSubForm2, ((SubFormActivity)Device.Foreground).cklDataset);
            Tocca(Riga<YesNoCheckLayoutClass>("sfaCinghie"), "NON OK");
            Device.Foreground.OnBackPressed();
            Assert.Same(carico, Device.Foreground);
            // A NON OK answer in the nested subform marks its parent row PROBLEMA.
            Assert.Equal("PROBLEMA", Riga<SubFormLayoutClass>("sfAncoraggi").Stato);

            Device.Foreground.OnBackPressed();
            Assert.IsType<MainActivity>(Device.Foreground);
            // Going back again carries the PROBLEMA state up to the main screen's row.
            Assert.Equal("PROBLEMA", Riga<SubFormLayoutClass>("sfCarico").Stato);
        }
    }
}
