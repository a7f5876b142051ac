using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using CheckListBuilder;
using CheckListBuilder.ItemClass;
using Xunit;

// GlobalClass and the stand-in device are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CheckListBuilder.Tests
{
    /// <summary>
    /// Each test gets its own HOME (so its own MyDocuments) and the console's output, and starts
    /// MainActivity on the stand-in device as the launcher does.
    /// </summary>
    public abstract class Schermo : IDisposable
    {
        protected static readonly string Modello = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../examples/modello.json"));
        private readonly string home = Directory.CreateTempSubdirectory().FullName;
        private readonly TextWriter consoleOriginale = Console.Out;
        private readonly StringWriter console = new StringWriter();

        protected Schermo()
        {
            Environment.SetEnvironmentVariable("HOME", home);
            Console.SetOut(console);
        }

        protected string Documenti => Path.Combine(home, "Documents");
        protected string Uscita => console.ToString();

        public void Dispose()
        {
            Console.SetOut(consoleOriginale);
            Directory.Delete(home, true);
        }

        protected static void SalvaImpostazioni()
        {
            Directory.CreateDirectory(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Documents"));
            File.WriteAllText(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Documents", "Impostazioni.txt"), "Mario|Rossi|MR01|/|segreta\n");
        }

        protected static MainActivity Avvia(string percorso)
        {
            Intent intent = new Intent(Device.Application, typeof(MainActivity));
            intent.PutExtra("PercorsoCompletoFile", percorso);
            return (MainActivity)Device.Start(intent);
        }

        // The row view tagged nome, in the foreground activity.
        protected static T Riga<T>(string nome) where T : View
        {
            return (T)Device.Foreground.FindViewById<LinearLayout>(Device.Foreground is SubFormActivity ? Resource.Id.rlHostSubForm : Resource.Id.rlHost).FindViewWithTag(nome);
        }

        // The first view of type T under radice whose text is testo (any text when null).
        protected static T Vista<T>(View radice, string testo = null) where T : View
        {
            if (radice is T && (testo == null || (radice as TextView)?.Text == testo))
            {
                return (T)radice;
            }
            ViewGroup gruppo = radice as ViewGroup;
            for (int i = 0; gruppo != null && i < gruppo.ChildCount; i++)
            {
                T trovata = Vista<T>(gruppo.GetChildAt(i), testo);
                if (trovata != null)
                {
                    return trovata;
                }
            }
            return null;
        }

        protected static void Tocca(View riga, string testo)
        {
            Device.Tap(Vista<TextView>(riga, testo));
        }

        protected static void Scrivi(View riga, string testo)
        {
            Device.Type(Vista<EditText>(riga), testo);
        }

        // The root of the foreground activity's views, which has no id.
        protected static View Radice()
        {
            return Device.Foreground.FindViewById<View>(View.NoId);
        }

        // The rows that the save needs: plate, km, the signature, the cargo subform's weight and
        // its nested subform's straps.
        protected static void RispondiObbligatori()
        {
            Scrivi(Riga<TextLayoutClass>("txtTarga"), "AB123CD");
            Scrivi(Riga<NumLayoutClass>("numKm"), "125000");
            Device.Draw(Vista<ImageView>(Riga<FirmaLayoutClass>("firmaIspettore")), (10, 10), (200, 100), (390, 20));
            Tocca(Riga<SubFormLayoutClass>("sfCarico"), "Apri");
            Scrivi(Riga<NumLayoutClass>("sfPeso"), "800");
            Tocca(Riga<SubFormLayoutClass>("sfAncoraggi"), "Apri");
            Tocca(Riga<YesNoCheckLayoutClass>("sfaCinghie"), "OK");
            Tocca(Radice(), "Conferma");
            Tocca(Radice(), "Conferma");
        }
    }
}
