using System;
using Android.App;
using Android.Content;
using Android.Widget;
using CheckListBuilder.Classi;

namespace CheckListBuilder.ItemClass
{
    /// <summary>
    /// FOTO row: a photo from the camera, kept in Foto as Base64; EVASO once taken. "Altra foto"
    /// adds a photo row after this one and takes its picture. While the enable rules keep the row
    /// disabled, neither takes a picture.
    /// </summary>
    public class FotoLayoutClass : ControlloLayoutClass
    {
        private readonly ImageView imgFoto;
        private readonly Button btnScatta;
        private readonly Button btnAltraFoto;

        public FotoLayoutClass(Context context, int id) : base(context, id)
        {
            imgFoto = new ImageView(context);
            AddView(imgFoto);
            btnScatta = AggiungiPulsante("Scatta foto", ScattaFoto);
            btnAltraFoto = AggiungiPulsante("Altra foto", AltraFoto);
            AggiungiAzioni();
        }

        public override bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                base.Enabled = value;
                btnScatta.Enabled = value;
                btnAltraFoto.Enabled = value;
            }
        }

        public void ScattaFoto()
        {
            byte[] foto = Camera.TakePicture();
            if (foto != null)
            {
                _Foto = Convert.ToBase64String(foto);
                _Stato = "EVASO";
                Mostra();
                CambiaValore();
            }
        }

        private void AltraFoto()
        {
            LinearLayout contenitore = (LinearLayout)Parent;
            int id = GlobalClass.DuplicaFoto(DatasetContenitore(), IDRiga, contenitore, (Activity)Context, contenitore.IndexOfChild(this) + 1, false, ValoriCorrenti());
            contenitore.FindViewById<FotoLayoutClass>(id).ScattaFoto();
        }

        protected override void MostraValori()
        {
            imgFoto.SetImageBitmap(Immagine());
        }
    }
}
