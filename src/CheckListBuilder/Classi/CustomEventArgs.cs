/*
 * Event arguments for ItemEventHandler, carrying a checklist dataset and an Android LinearLayout;
 * both properties are null until the code raising the event sets them.
 */
using System;
using CheckListBuilder.Classi;
using CheckListBuilder;
using CheckListBuilder.Classi.db;
using Android.Widget;
using Android.Views;
using Android.Graphics;
using Android.Content;
using ValmeVan;



namespace CheckListBuilder.Classi
{
    public delegate void ItemEventHandler(object sender, CustomEventArgs e);
   
   public class CustomEventArgs : EventArgs
   {
       public CheckListDataset CheckList { get; set; }
        public LinearLayout ContainerLayout { get; set; }
     

   }
}
