/*
 * Records touch points per stroke and, when a finger lifts, repaints every stroke from scratch
 * onto a fresh white 400x200 SkiaSharp bitmap, so Foto holds the whole signature rather than only
 * the last stroke. The PNG is stored as Base64; Mostra then decodes it back through Immagine into
 * the ImageView before CambiaValore raises the change.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using SkiaSharp;

namespace CheckListBuilder.ItemClass
{
    /// <summary>
    /// FIRMA row: a signature drawn with touches on its pad. At the end of each stroke SkiaSharp
    /// draws all the strokes into a PNG, kept in Foto as Base64; EVASO once signed. While the enable
    /// rules keep the row disabled, the pad takes no stroke.
    /// </summary>
    public class FirmaLayoutClass : ControlloLayoutClass
    {
        private const int Larghezza = 400;
        private const int Altezza = 200;

        private readonly ImageView imgFirma;
        /// <summary>
        /// One list of points per stroke: a Down starts a new list, and every later Move or Up
        /// appends to the last one.
        /// </summary>
        private readonly List<List<SKPoint>> tratti = new List<List<SKPoint>>();

        public FirmaLayoutClass(Context context, int id) : base(context, id)
        {
            imgFirma = new ImageView(context);
            imgFirma.Touch += ImgFirma_Touch;
            AddView(imgFirma);
            AggiungiAzioni();
        }

        /// <summary>
        /// Setting Enabled on a LinearLayout does not change its children, so the pad's own flag is
        /// set too.
        /// </summary>
        public override bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                base.Enabled = value;
                imgFirma.Enabled = value;
            }
        }

        private void ImgFirma_Touch(object sender, TouchEventArgs e)
        {
            if (e.Event.Action == MotionEventActions.Down)
            {
                tratti.Add(new List<SKPoint>());
            }
            tratti[tratti.Count - 1].Add(new SKPoint(e.Event.GetX(), e.Event.GetY()));
            if (e.Event.Action == MotionEventActions.Up)
            {
                _Foto = DisegnaFirma();
                _Stato = "EVASO";
                // Mostra runs MostraValori with inMostra set; here it only shows the new bitmap.
                Mostra();
                CambiaValore();
            }
        }

        private string DisegnaFirma()
        {
            using (SKBitmap bitmap = new SKBitmap(Larghezza, Altezza))
            using (SKCanvas canvas = new SKCanvas(bitmap))
            using (SKPaint penna = new SKPaint())
            {
                penna.Color = SKColors.Black;
                penna.StrokeWidth = 3;
                penna.Style = SKPaintStyle.Stroke;
                penna.IsAntialias = true;
                canvas.Clear(SKColors.White);
                foreach (List<SKPoint> tratto in tratti)
                {
                    // Polygon mode joins consecutive points with line segments, so each stroke
                    // comes out as one continuous line.
                    canvas.DrawPoints(SKPointMode.Polygon, tratto.ToArray(), penna);
                }
                using (SKData png = bitmap.Encode(SKEncodedImageFormat.Png, 100))
                {
                    return Convert.ToBase64String(png.ToArray());
                }
            }
        }

        protected override void MostraValori()
        {
            imgFirma.SetImageBitmap(Immagine());
        }
    }
}
