/*
 * Builds the settings form in code, with no layout resource: five hinted text inputs stacked above
 * a save button. The save handler hands all five texts to ImpostazioniClass.Set_Impostazioni. Only
 * when that returns true does it copy them into the static GlobalClass fields and close the
 * screen, so the rest of the app sees the new values at once without reading them back.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using CheckListBuilder.Classi;

namespace CheckListBuilder
{
    /// <summary>
    /// The settings screen: Nome, Cognome, IDUtente, root and Psw, saved through ImpostazioniClass
    /// and set in GlobalClass. Every field is needed.
    /// </summary>
    public class ImpostazioniActivity : Activity
    {
        /// <summary>
        /// Kept as fields so the save handler can read the texts; the order of the AggiungiCampo
        /// calls in OnCreate sets their order on screen.
        /// </summary>
        private EditText txtNome;
        private EditText txtCognome;
        private EditText txtIDUtente;
        private EditText txtRoot;
        private EditText txtPsw;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            LinearLayout principale = new LinearLayout(this);
            principale.Orientation = Orientation.Vertical;
            txtNome = AggiungiCampo(principale, "Nome");
            txtCognome = AggiungiCampo(principale, "Cognome");
            txtIDUtente = AggiungiCampo(principale, "ID utente");
            txtRoot = AggiungiCampo(principale, "Root");
            txtPsw = AggiungiCampo(principale, "Password");
            Button btnSalva = new Button(this);
            btnSalva.Text = "Salva impostazioni";
            btnSalva.Click += BtnSalva_Click;
            principale.AddView(btnSalva);
            SetContentView(principale);
        }

        private EditText AggiungiCampo(LinearLayout principale, string suggerimento)
        {
            EditText campo = new EditText(this);
            campo.Hint = suggerimento;
            principale.AddView(campo);
            return campo;
        }

        private void BtnSalva_Click(object sender, EventArgs e)
        {
            // On false nothing is copied into GlobalClass and the screen stays open, so the user
            // can fill in the missing fields and try again.
            if (!new ImpostazioniClass().Set_Impostazioni(txtNome.Text, txtCognome.Text, txtIDUtente.Text, txtRoot.Text, txtPsw.Text))
            {
                Toast.MakeText(this, "Tutti i campi sono obbligatori", ToastLength.Long).Show();
                return;
            }
            // GlobalClass is set only after a successful save; MainActivity.OnResume looks at
            // GlobalClass.IDUtente to decide whether to load its template once this screen closes.
            GlobalClass.NomeUtente = txtNome.Text;
            GlobalClass.CognomeUtente = txtCognome.Text;
            GlobalClass.IDUtente = txtIDUtente.Text;
            GlobalClass.root = txtRoot.Text;
            GlobalClass.Psw = txtPsw.Text;
            Finish();
        }
    }
}
