using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using CheckListBuilder.Classi;
using CheckListBuilder.ItemClass;
using Newtonsoft.Json;
using SkiaSharp;
using Xunit;
using ZXing;
using ZXing.Rendering;

namespace CheckListBuilder.Tests
{
    public class RigheTest : Schermo
    {
        private MainActivity main;

        public RigheTest()
        {
            SalvaImpostazioni();
            main = Avvia(Modello);
        }

        private RecordDettaglioClass Record(string nome)
        {
            // Single throws unless exactly one record carries the name.
            return main.cklDataset.CheckListDetails.Single(r => r.NomeControllo == nome);
        }

        private string Immagine(string nome, byte[] dati)
        {
            // The file goes into Documenti so that Camera.TakePicture finds it. A missing file
            // would read as a cancelled shot.
            string percorso = Path.Combine(Documenti, nome);
            File.WriteAllBytes(percorso, dati);
            return percorso;
        }

        [Fact]
        public void OgniRispostaArrivaAlSuoRecordNelFileSalvato()
        {
            // The date is typed day/month/year, and the saved Note is expected as "2026-12-13".
            Scrivi(Riga<DataLayoutClass>("dataRevisione"), "13/12/2026");
            Tocca(Riga<SI_NOLayoutClass>("snDanni"), "SI");
            Scrivi(Riga<TextLayoutClass>("txtDanni"), "Graffio");
            // The path must be set before the tap, because TakePicture reads NextPicture and
            // clears it.
            Camera.NextPicture = Immagine("foto.jpg", new byte[] { 1, 2, 3 });
            Tocca(Riga<FotoLayoutClass>("fotoDanni"), "Scatta foto");
            Tocca(Riga<YesNoCheckLayoutClass>("ynLuci"), "NON OK");
            Scrivi(Riga<YesNoCheckLayoutClass>("ynLuci"), "Stop rotto");
            Tocca(Riga<YesNoCheckLayoutLevelClass>("ynlPneumatici"), "OK");
            Tocca(Riga<YesNoCheckLayoutLevelClass>("ynlPneumatici"), "Livello 2");
            Tocca(Riga<ComboBoxLayoutClass>("cmbCarburante"), "Metà");
            Tocca(Riga<MultiSelectLayoutClass>("msDotazioni"), "Triangolo");
            Tocca(Riga<MultiSelectLayoutClass>("msDotazioni"), "Estintore");
            Scrivi(Riga<BarcodeLayoutClass>("bcTelaio"), "VIN123");
            RispondiObbligatori();
            Tocca(Radice(), "Salva");

            // The checklist is saved in Documenti under its ID_Documento plus ".json".
            CheckListDataset salvata = JsonConvert.DeserializeObject<CheckListDataset>(File.ReadAllText(Path.Combine(Documenti, main.cklDataset.ID_Documento + ".json")));
            Func<string, RecordDettaglioClass> riga = nome => salvata.CheckListDetails.Single(r => r.NomeControllo == nome);
            Assert.Equal(("AB123CD", "EVASO"), (riga("txtTarga").Note, riga("txtTarga").Stato));
            Assert.Equal("125000", riga("numKm").Note);
            Assert.Equal(("2026-12-13", "EVASO"), (riga("dataRevisione").Note, riga("dataRevisione").Stato));
            Assert.Equal(("SI", "EVASO"), (riga("snDanni").Note, riga("snDanni").Stato));
            Assert.Equal("Graffio", riga("txtDanni").Note);
            // The Base64 of the bytes 1, 2, 3 is "AQID" (000000 010000 001000 000011), so the
            // photo holds exactly the picture taken.
            Assert.Equal(("AQID", "EVASO"), (riga("fotoDanni").Foto, riga("fotoDanni").Stato));
            // A NON OK answer with a note is expected to give the state PROBLEMA.
            Assert.Equal(("Stop rotto", "PROBLEMA"), (riga("ynLuci").Note, riga("ynLuci").Stato));
            Assert.Equal((2, "EVASO"), (riga("ynlPneumatici").Livello, riga("ynlPneumatici").Stato));
            Assert.Equal(("Metà", "EVASO"), (riga("cmbCarburante").ValoreCombo, riga("cmbCarburante").Stato));
            // The multi-select stores its choices in tap order, joined by ';'.
            Assert.Equal(("Triangolo;Estintore", "EVASO"), (riga("msDotazioni").ValoreCombo, riga("msDotazioni").Stato));
            Assert.Equal(("VIN123", "EVASO"), (riga("bcTelaio").Note, riga("bcTelaio").Stato));
            Assert.Equal("EVASO", riga("firmaIspettore").Stato);
            Assert.Equal("800", riga("sfCarico").SubForm.CheckListDetails.Single(r => r.NomeControllo == "sfPeso").Note);
            // The subform keeps its answer "800", while the sfCarico row itself stays NON
            // CONTROLLATO.
            Assert.Equal("NON CONTROLLATO", riga("sfCarico").Stato);
            // The toast reports PROBLEMA, matching the state of ynLuci.
            Assert.Contains("Toast: CheckList salvata (PROBLEMA)", Uscita);
        }

        [Fact]
        public void UnaRispostaMostraONascondeUnaRigaEAbilitaLaFoto()
        {
            Tocca(Riga<SI_NOLayoutClass>("snDanni"), "SI");
            Assert.Equal(ViewStates.Visible, Riga<TextLayoutClass>("txtDanni").Visibility);
            Assert.True(Riga<FotoLayoutClass>("fotoDanni").Enabled);

            Tocca(Riga<SI_NOLayoutClass>("snDanni"), "NO");
            Assert.Equal(ViewStates.Gone, Riga<TextLayoutClass>("txtDanni").Visibility);
            Assert.False(Record("txtDanni").Visibilità);
            // Once snDanni is NO, the photo row is disabled, so the tap below must leave it
            // without a photo.
            Assert.False(Riga<FotoLayoutClass>("fotoDanni").Enabled);
            Camera.NextPicture = Immagine("foto.jpg", new byte[] { 1 });
            Tocca(Riga<FotoLayoutClass>("fotoDanni"), "Scatta foto");
            Assert.Equal(("", "NON CONTROLLATO"), (Riga<FotoLayoutClass>("fotoDanni").Foto ?? "", Riga<FotoLayoutClass>("fotoDanni").Stato));
            // The picture was never taken, and NextPicture is static. Without this line it would
            // stay set for the next TakePicture.
            Camera.NextPicture = null;

            Assert.Equal(ViewStates.Gone, Riga<LABELLayoutClass>("lblManutenzione").Visibility);
            Scrivi(Riga<NumLayoutClass>("numKm"), "150000");
            // Typing 150000 km is expected to make the hidden maintenance label visible.
            Assert.Equal(ViewStates.Visible, Riga<LABELLayoutClass>("lblManutenzione").Visibility);
        }

        [Fact]
        public void LeRigheSiDuplicanoVuoteOConIValoriESiEliminanoSoloLeCopie()
        {
            LinearLayout rlHost = main.FindViewById<LinearLayout>(Resource.Id.rlHost);
            YesNoCheckLayoutLevelClass pneumatici = Riga<YesNoCheckLayoutLevelClass>("ynlPneumatici");
            Tocca(pneumatici, "NON OK");
            Tocca(pneumatici, "Livello 2");
            int indice = rlHost.IndexOfChild(pneumatici);

            Tocca(pneumatici, "Duplica");
            // Duplica inserts an empty copy directly after the original.
            YesNoCheckLayoutLevelClass vuota = (YesNoCheckLayoutLevelClass)rlHost.GetChildAt(indice + 1);
            Assert.Equal(("NON CONTROLLATO", 0), (vuota.Stato, vuota.Livello));
            Tocca(pneumatici, "Duplica con valori");
            // Duplica con valori also inserts at indice + 1, which pushes the empty copy one place
            // down.
            YesNoCheckLayoutLevelClass copia = (YesNoCheckLayoutLevelClass)rlHost.GetChildAt(indice + 1);
            Assert.Equal(("PROBLEMA", 2), (copia.Stato, copia.Livello));
            // 17 records means the model's 15 plus the two copies. After one deletion, 16 are
            // left.
            Assert.Equal(17, main.cklDataset.CheckListDetails.Count);
            // The copy is placed in the sequence right after the original.
            Assert.Equal(Record("ynlPneumatici").Sequenza + 1, main.cklDataset.CheckListDetails.Single(r => r.IDRiga == copia.IDRiga).Sequenza);

            Tocca(copia, "Elimina");
            // Deleting the original is refused with a toast, so only the copy disappears.
            Tocca(pneumatici, "Elimina");
            Assert.Equal(-1, rlHost.IndexOfChild(copia));
            Assert.Same(pneumatici, Riga<YesNoCheckLayoutLevelClass>("ynlPneumatici"));
            Assert.Equal(16, main.cklDataset.CheckListDetails.Count);
            Assert.Contains("Toast: Si possono eliminare solo i controlli aggiunti", Uscita);

            // snDanni is set to SI first, which enables the photo row.
            Tocca(Riga<SI_NOLayoutClass>("snDanni"), "SI");
            FotoLayoutClass foto = Riga<FotoLayoutClass>("fotoDanni");
            Camera.NextPicture = Immagine("foto.jpg", new byte[] { 1, 2, 3 });
            Tocca(foto, "Altra foto");
            // Altra foto adds a new photo row right after fotoDanni, holding the picture just
            // taken.
            FotoLayoutClass altra = (FotoLayoutClass)rlHost.GetChildAt(rlHost.IndexOfChild(foto) + 1);
            Assert.Equal(("AQID", "EVASO"), (altra.Foto, altra.Stato));
            Tocca(Radice(), "Salva");
            Assert.Equal("AQID", main.cklDataset.CheckListDetails.Single(r => r.IDRiga == altra.IDRiga).Foto);
        }

        [Fact]
        public void ICampiDiTestoTengonoSoloQuantoIlLoroTipoAmmette()
        {
            NumLayoutClass km = Riga<NumLayoutClass>("numKm");
            Scrivi(km, "dodici");
            Assert.Equal(("", "NON CONTROLLATO"), (km.Note, km.Stato));
            Scrivi(km, "12a5");
            // Only the digits of "12a5" are kept, giving "125". "dodici" keeps nothing and the row
            // stays unanswered.
            Assert.Equal(("125", "EVASO"), (km.Note, km.Stato));

            TextLayoutClass targa = Riga<TextLayoutClass>("txtTarga");
            Scrivi(targa, "AB123CDEFG");
            // The plate is cut to its first seven characters.
            Assert.Equal("AB123CD", targa.Note);

            DataLayoutClass data = Riga<DataLayoutClass>("dataRevisione");
            Scrivi(data, "31/02/2026");
            // 31 February is not a date, so the field is emptied.
            Assert.Equal(("", "NON CONTROLLATO"), (data.Note, data.Stato));
        }

        [Fact]
        public void LaFirmaDisegnataDiventaUnPng()
        {
            FirmaLayoutClass firma = Riga<FirmaLayoutClass>("firmaIspettore");
            ImageView blocco = Vista<ImageView>(firma);
            Device.Draw(blocco, (10, 10), (390, 190));
            // The signature is not accepted while txtTarga is still empty.
            Assert.Equal("NON CONTROLLATO", firma.Stato);

            Scrivi(Riga<TextLayoutClass>("txtTarga"), "AB123CD");
            Device.Draw(blocco, (10, 10), (390, 190));
            // The two strokes are the diagonals of the 400×200 pad and cross at (200, 100), so
            // that pixel is inked, while (200, 20) lies far from both lines and stays white.
            Device.Draw(blocco, (10, 190), (390, 10));
            Assert.Equal("EVASO", firma.Stato);
            using SKBitmap png = SKBitmap.Decode(Convert.FromBase64String(firma.Foto));
            Assert.Equal((400, 200), (png.Width, png.Height));
            Assert.Equal(SKColors.White, png.GetPixel(200, 20));
            Assert.NotEqual(SKColors.White, png.GetPixel(200, 100));
        }

        [Fact]
        public void UnCodiceScansionatoVaNelCampo()
        {
            BarcodeWriterPixelData scrittore = new BarcodeWriterPixelData { Format = BarcodeFormat.CODE_128 };
            scrittore.Options.Width = 300;
            scrittore.Options.Height = 100;
            PixelData pixel = scrittore.Write("VIN-0042");
            using SKBitmap bitmap = new SKBitmap(new SKImageInfo(pixel.Width, pixel.Height, SKColorType.Bgra8888));
            System.Runtime.InteropServices.Marshal.Copy(pixel.Pixels, 0, bitmap.GetPixels(), pixel.Pixels.Length);
            Camera.NextPicture = Immagine("codice.png", bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray());

            BarcodeLayoutClass telaio = Riga<BarcodeLayoutClass>("bcTelaio");
            Tocca(telaio, "Scansiona");
            // The scanned text becomes the row's Note and marks the row EVASO.
            Assert.Equal(("VIN-0042", "EVASO"), (telaio.Note, telaio.Stato));
        }
    }
}
