using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using CheckListBuilder.Classi;
using ValmeVan;

namespace CheckListBuilder.ItemClass
{
    /// <summary>
    /// What every row view shares: a vertical LinearLayout showing the two descriptions (with a
    /// mark when Obbligatorio), the values it is given, and the duplicate and delete actions. Each
    /// change made by the user sets the row's own values and raises OnChangeValue, whose handler in
    /// GlobalClass re-applies the rules of the container.
    /// </summary>
    public class ControlloLayoutClass : LinearLayout
    {
        protected string _Stato = "NON CONTROLLATO";
        protected string _Note = "";
        protected string _ValoreCombo = "";
        protected int _Livello;
        protected string _Foto = "";
        protected EditText txtInput;

        private readonly TextView lblDescrizioneGrande;
        private readonly TextView lblDescrizionePiccola;
        private string _DescrizionePiccola = "";
        private bool _Obbligatorio;
        private string _AttesaRisposta = "";
        // True while the values given to the row are being shown, so that no change is raised.
        private bool inMostra;

        public ControlloLayoutClass(Context context, int id) : base(context)
        {
            Id = id;
            Orientation = Orientation.Vertical;
            lblDescrizioneGrande = new TextView(context);
            lblDescrizionePiccola = new TextView(context);
            AddView(lblDescrizioneGrande);
            AddView(lblDescrizionePiccola);
            MostraDescrizionePiccola();
        }

        public event ItemEventHandler OnChangeValue;

        public string NomeControllo { get; set; }
        public string IDRiga { get; set; }
        public string FKeyCheckList { get; set; }
        public string TipoControllo { get; set; }
        public string FKeyMacroCategoria { get; set; }
        public int Sequenza { get; set; }
        public List<string> RecordCombo { get; set; }
        public string ControlloAssociato { get; set; }
        public bool Abilitazione { get; set; }
        public int MaxLenght { get; set; }
        public CheckListDataset SubForm { get; set; }
        public ConditionalRecordDataset Condizioni { get; set; }

        public string Stato
        {
            get { return _Stato; }
            set { _Stato = value; Mostra(); }
        }

        public string Note
        {
            get { return _Note; }
            set { _Note = value; Mostra(); }
        }

        public string ValoreCombo
        {
            get { return _ValoreCombo; }
            set { _ValoreCombo = value; Mostra(); }
        }

        public int Livello
        {
            get { return _Livello; }
            set { _Livello = value; Mostra(); }
        }

        public string Foto
        {
            get { return _Foto; }
            set { _Foto = value; Mostra(); }
        }

        public string DescrizioneGrande
        {
            get { return lblDescrizioneGrande.Text; }
            set { lblDescrizioneGrande.Text = value; }
        }

        public string DescrizionePiccola
        {
            get { return _DescrizionePiccola; }
            set { _DescrizionePiccola = value; MostraDescrizionePiccola(); }
        }

        public bool Obbligatorio
        {
            get { return _Obbligatorio; }
            set { _Obbligatorio = value; MostraDescrizionePiccola(); }
        }

        // The answer awaited, shown as the hint of the row's text input.
        public string AttesaRisposta
        {
            get { return _AttesaRisposta; }
            set
            {
                _AttesaRisposta = value;
                if (txtInput != null)
                {
                    txtInput.Hint = value;
                }
            }
        }

        private void MostraDescrizionePiccola()
        {
            lblDescrizionePiccola.Text = ((_DescrizionePiccola ?? "") + (_Obbligatorio ? " (obbligatorio)" : "")).Trim();
            lblDescrizionePiccola.Visibility = lblDescrizionePiccola.Text.Length > 0 ? ViewStates.Visible : ViewStates.Gone;
        }

        protected void Mostra()
        {
            inMostra = true;
            MostraValori();
            inMostra = false;
        }

        // Shows the row's values in its inputs; by default the note in the text input.
        protected virtual void MostraValori()
        {
            if (txtInput != null)
            {
                txtInput.Text = _Note;
            }
        }

        protected void CambiaValore()
        {
            CustomEventArgs e = new CustomEventArgs();
            e.CheckList = DatasetContenitore();
            e.ContainerLayout = Parent as LinearLayout;
            OnChangeValue?.Invoke(this, e);
        }

        // The dataset drawn in the row's container, from the activity that hosts it.
        protected CheckListDataset DatasetContenitore()
        {
            CheckListActivity schermata = Context as CheckListActivity;
            return schermata != null ? schermata.cklDataset : null;
        }

        protected void CreaCampoTesto(InputTypes tipo)
        {
            txtInput = new EditText(Context);
            txtInput.InputType = tipo;
            txtInput.TextChanged += (sender, e) =>
            {
                if (!inMostra)
                {
                    TestoCambiato(txtInput.Text);
                }
            };
            AddView(txtInput);
        }

        // The text typed: at most MaxLenght characters when that is set, kept in Note.
        protected virtual void TestoCambiato(string testo)
        {
            if (MaxLenght > 0 && testo.Length > MaxLenght)
            {
                txtInput.Text = testo.Substring(0, MaxLenght);
                return;
            }
            _Note = testo;
            _Stato = testo.Length > 0 ? "EVASO" : "NON CONTROLLATO";
            CambiaValore();
        }

        protected RadioGroup AggiungiGruppo()
        {
            RadioGroup gruppo = new RadioGroup(Context);
            AddView(gruppo);
            return gruppo;
        }

        // A choice of the user: it runs azione, which sets the row's values, then raises the change.
        protected T AggiungiScelta<T>(ViewGroup gruppo, T scelta, string testo, Action azione) where T : CompoundButton
        {
            scelta.Text = testo;
            scelta.Click += (sender, e) =>
            {
                azione();
                CambiaValore();
            };
            gruppo.AddView(scelta);
            return scelta;
        }

        protected Button AggiungiPulsante(string testo, Action azione)
        {
            Button pulsante = new Button(Context);
            pulsante.Text = testo;
            pulsante.Click += (sender, e) => azione();
            AddView(pulsante);
            return pulsante;
        }

        protected void AggiungiAzioni()
        {
            AggiungiPulsante("Duplica", () => Duplica(false));
            AggiungiPulsante("Duplica con valori", () => Duplica(true));
            AggiungiPulsante("Elimina", Elimina);
        }

        protected EditValueComponent ValoriCorrenti()
        {
            EditValueComponent valori = new EditValueComponent();
            valori.Note = Note;
            valori.ValoreCombo = ValoreCombo;
            valori.Livello = Livello;
            valori.Stato = Stato;
            return valori;
        }

        private void Duplica(bool riportaValoriPadre)
        {
            LinearLayout contenitore = (LinearLayout)Parent;
            GlobalClass.DuplicaControllo(DatasetContenitore(), IDRiga, contenitore, (Activity)Context, contenitore.IndexOfChild(this) + 1, riportaValoriPadre, ValoriCorrenti());
        }

        // Only rows made on the device can be deleted, not those of the template.
        private void Elimina()
        {
            CheckListDataset cklDataset = DatasetContenitore();
            RecordDettaglioClass record = cklDataset.CheckListDetails.Find(r => r.IDRiga == IDRiga);
            LinearLayout contenitore = (LinearLayout)Parent;
            if (record != null && record.isNewFromMobile)
            {
                GlobalClass.EliminaControllo(cklDataset, IDRiga, contenitore, (Activity)Context, contenitore.IndexOfChild(this));
            }
            else
            {
                Toast.MakeText(Context, "Si possono eliminare solo i controlli aggiunti", ToastLength.Long).Show();
            }
        }

        // The picture kept in Foto (Base64), as a bitmap to show.
        protected Bitmap Immagine()
        {
            if (string.IsNullOrEmpty(_Foto))
            {
                return null;
            }
            byte[] dati = Convert.FromBase64String(_Foto);
            return BitmapFactory.DecodeByteArray(dati, 0, dati.Length);
        }
    }
}
