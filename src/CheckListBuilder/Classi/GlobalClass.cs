/*
 * Static helpers that turn a checklist dataset into a column of typed Android input views, keep
 * the dataset and those views in step, and judge whether the checklist is complete.
 * DisegnaInterfaccia builds one view per detail row in Sequenza order, tags each view with the
 * row's NomeControllo and hooks its change event. DuplicaControllo, DuplicaFoto and
 * EliminaControllo later insert or remove single rows and views and renumber Sequenza.
 * UpdateRecord reads answers back by tag and flags unanswered mandatory rows, which
 * CheckObbligatori and GetStato then summarise. Condition-driven visibility is applied to views on
 * every change and to sub form records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Widget;
using CheckListBuilder.ItemClass;
using Android.App;
using ValmeVan;
using Android.Views;
using SkiaSharp;

namespace CheckListBuilder.Classi
{
    /// <summary>
    /// Holds no instance state. Every field is static, so a value set by one caller stays visible
    /// to every other caller for the life of the process. Nothing here synchronises access between
    /// threads, so readers and writers on different threads see whatever was last written.
    /// </summary>
    public static class GlobalClass
    {
        /// <summary>
        /// The session strings start as empty strings rather than null, so string operations on
        /// them need no null check before something assigns them.
        /// </summary>
        static public string NomeUtente = "";
        static public string CognomeUtente = "";
        /// <summary>
        /// InizializzaNuovaCheckListDaModello copies this value into FKeyDipendente of the
        /// checklist and of each sub form it visits. It therefore has to be assigned before that
        /// method runs; otherwise every new checklist carries the empty string as its employee key.
        /// </summary>
        static public string IDUtente = "";
        static public string root = "";
        static public string Psw = "";

        // The checklist server that CheckListWebRequest calls (its path is /api/CheckLists/Get).
        static public string IndirizzoServer = "https://checklist-server.example:44337";

        static public string IDCheckList = "";

        static public string VersioneApp = "";

        /// <summary>
        /// Both sub form slots start null, so any reader must allow for null until one is assigned.
        /// </summary>
        static public CheckListDataset cklDatasetSubForm = null;
        static public CheckListDataset cklDatasetSubForm2 = null;

        /// <summary>
        /// Starts null, so code that reads it must handle null until it is assigned.
        /// </summary>
        static public ElencoModelli FileElencoModelli = null;

        /// <summary>
        /// Initialised to an empty list rather than null, so callers can enumerate it or add to it
        /// straight away without a null check.
        /// </summary>
        static public List<string> ListaCKAbilitate = new List<string>();

        /// <summary>
        /// Turns a template dataset into a new checklist in place by stamping a document ID, the
        /// current user and today's date, then giving every row a fresh GUID and pointing it at its
        /// owning document. Sub forms are walked two levels deep: a row's SubForm, then the SubForm
        /// of that sub form's rows. Each of those levels gets its own GUID document ID, and rows of
        /// any deeper sub form keep their template values. The dataset passed in is modified
        /// directly; nothing is returned.
        /// </summary>
        static public void InizializzaNuovaCheckListDaModello(CheckListDataset cklDataset)
        {
            // The top-level ID is the local time written as day, month, four-digit year, hour in
            // 24-hour form, minutes and seconds: fourteen digits with no separators. It has
            // one-second resolution, so two checklists initialised within the same second get the
            // same ID, and so do their FKeyCheckList links.
            cklDataset.ID_Documento = DateTime.Now.ToString("ddMMyyyyHHmmss");
            cklDataset.FKeyDipendente = IDUtente;
            // DateTime.Today carries midnight as its time part. Both sub form levels below copy
            // this same value, so the whole tree shares one reception date even if the method runs
            // across midnight.
            cklDataset.DataRicezione = DateTime.Today;

            // The loop walks the rows in their current list order. Sequenza is neither read nor
            // changed here, so the order the template gave the rows is kept.
            foreach (RecordDettaglioClass item in cklDataset.CheckListDetails)
            {
                // Each row needs a new IDRiga because a template's IDs would otherwise repeat in
                // every checklist built from it. DuplicaControllo, EliminaControllo, DuplicaFoto
                // and the condition handling all find rows by IDRiga, and they take the first
                // match.
                item.IDRiga = Guid.NewGuid().ToString();
                // Links the row to the ID assigned above, so this step depends on ID_Documento
                // having been set first.
                item.FKeyCheckList = cklDataset.ID_Documento;

                // Casistica di subform

                if (item.SubForm != null)
                {
                    // Sub forms get GUIDs instead of the timestamp format. Two sub forms created
                    // in the same second therefore still have distinct document IDs, unlike two
                    // top-level checklists.
                    item.SubForm.ID_Documento = Guid.NewGuid().ToString();
                    item.SubForm.FKeyDipendente = IDUtente;
                    // The sub form takes the parent's reception date rather than reading the clock
                    // again.
                    item.SubForm.DataRicezione = cklDataset.DataRicezione;

                    foreach (RecordDettaglioClass item1 in item.SubForm.CheckListDetails)
                    {
                        item1.IDRiga = Guid.NewGuid().ToString();
                        // Rows inside a sub form point at the sub form's own ID, not at the
                        // top-level document. Foreign keys therefore follow the nesting: top rows
                        // point to the checklist, and inner rows point to their sub form.
                        item1.FKeyCheckList = item.SubForm.ID_Documento;

                        if (item1.SubForm != null)
                        {
                            // This is the third and last level. A sub form held by a row of a sub
                            // form gets its IDs and user here, and no sub form nested below it is
                            // visited.
                            item1.SubForm.ID_Documento = Guid.NewGuid().ToString();
                            item1.SubForm.FKeyDipendente = IDUtente;
                            item1.SubForm.DataRicezione = cklDataset.DataRicezione;

                            // The innermost rows get new IDs and link to the third-level sub form.
                            // Any SubForm these rows carry is left exactly as it came from the
                            // template.
                            foreach (RecordDettaglioClass item2 in item1.SubForm.CheckListDetails)
                            {
                                item2.IDRiga = Guid.NewGuid().ToString();
                                item2.FKeyCheckList = item1.SubForm.ID_Documento;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Builds the screen for a dataset by appending one custom view per detail row to rlContent
        /// in Sequenza order, then applies the visibility conditions. Each view copies its row's
        /// fields, takes NomeControllo as its Tag (the key UpdateRecord and EliminaControllo later
        /// search by) and subscribes to Component_OnChangeValue. Any exception is shown as a long
        /// toast and not rethrown. Views added before a failure stay in the layout, so the screen
        /// can be partly drawn.
        /// </summary>
        static public void DisegnaInterfaccia(CheckListDataset cklDataset, LinearLayout rlContent, Activity act)
        {
            try
            {if (rlContent != null)
                {
                    // An empty detail list produces a toast instead of views, and the condition
                    // passes below are skipped as well.
                    if (cklDataset.CheckListDetails.Count > 0)
                    {
                        // OrderBy is stable, so rows with equal Sequenza keep their current
                        // relative order. The sorted result is a new List that is assigned back to
                        // the dataset, so later index-based renumbering in DuplicaControllo and
                        // EliminaControllo sees the sorted order. Any code still holding the old
                        // list object does not see the new order.
                        cklDataset.CheckListDetails = cklDataset.CheckListDetails.OrderBy(o => o.Sequenza).ToList();

                        //PER OGNI CONTROLLO LO METTO NEL SUO RELATIVO COMPONENTE
                        for (int i = 0; i < cklDataset.CheckListDetails.Count; i++)
                        {
                            // TipoControllo is matched exactly and case-sensitively, and there is
                            // no default branch. A row with an unlisted or differently cased type
                            // gets no view. UpdateRecord's switch skips the same rows, so such
                            // rows are never read back either.
                            switch (cklDataset.CheckListDetails[i].TipoControllo)
                            {
                                case "MULTI_SELECT":
                                    {
                                        // MULTI_SELECT and COMBO are the only types whose
                                        // constructor receives both RecordCombo and the activity.
                                        // RecordCombo is then assigned again as a property a few
                                        // lines below.
                                        MultiSelectLayoutClass miovariabile = new MultiSelectLayoutClass(rlContent.Context, rlContent.ChildCount + 1, cklDataset.CheckListDetails[i].RecordCombo, act);
                                        miovariabile.NomeControllo = cklDataset.CheckListDetails[i].NomeControllo;
                                        // The Tag is the lookup key for later calls. UpdateRecord
                                        // and EliminaControllo call FindViewWithTag with the row's
                                        // NomeControllo, so NomeControllo has to be unique within
                                        // one layout; otherwise the first view found with that tag
                                        // is the one read or removed.
                                        miovariabile.Tag = miovariabile.NomeControllo;
                                        // Id is computed from ChildCount before AddView runs. On
                                        // an empty layout the views therefore get 1, 2, 3 and so
                                        // on in drawing order. On a layout that already holds four
                                        // children, the next view gets Id 5 and numbering
                                        // continues from there.
                                        miovariabile.Id = rlContent.ChildCount + 1;
                                        miovariabile.IDRiga = cklDataset.CheckListDetails[i].IDRiga;
                                        miovariabile.FKeyCheckList = cklDataset.CheckListDetails[i].FKeyCheckList;
                                        miovariabile.TipoControllo = cklDataset.CheckListDetails[i].TipoControllo;
                                        // A null Stato becomes the empty string before it reaches
                                        // the view. The same null-to-empty rule is applied to both
                                        // descriptions and to Note just below. An empty state is
                                        // not "NON CONTROLLATO", which matters for the mandatory
                                        // checks in UpdateRecord.
                                        miovariabile.Stato = cklDataset.CheckListDetails[i].Stato != null ? cklDataset.CheckListDetails[i].Stato : "";
                                        miovariabile.DescrizioneGrande = cklDataset.CheckListDetails[i].DescrizioneGrande != null ? cklDataset.CheckListDetails[i].DescrizioneGrande : "";
                                        miovariabile.DescrizionePiccola = cklDataset.CheckListDetails[i].DescrizionePiccola != null ? cklDataset.CheckListDetails[i].DescrizionePiccola : "";
                                        miovariabile.Note = cklDataset.CheckListDetails[i].Note != null ? cklDataset.CheckListDetails[i].Note : "";
                                        // Livello is an int and is passed as it is; there is no
                                        // clamping here, unlike the copying in DuplicaControllo.
                                        miovariabile.Livello = cklDataset.CheckListDetails[i].Livello;
                                        miovariabile.FKeyMacroCategoria = cklDataset.CheckListDetails[i].FKeyMacroCategoria;
                                        miovariabile.Sequenza = cklDataset.CheckListDetails[i].Sequenza;
                                        miovariabile.RecordCombo = cklDataset.CheckListDetails[i].RecordCombo;
                                        miovariabile.ValoreCombo = cklDataset.CheckListDetails[i].ValoreCombo;
                                        // Obbligatorio is handed to the view here, but the
                                        // mandatory error itself is computed later from the record
                                        // by UpdateRecord, not by the view.
                                        miovariabile.Obbligatorio = cklDataset.CheckListDetails[i].Obbligatorio;
                                        miovariabile.ControlloAssociato = cklDataset.CheckListDetails[i].ControlloAssociato;
                                        miovariabile.Abilitazione = cklDataset.CheckListDetails[i].Abilitazione;
                                        // AttesaRisposta is copied only when it is non-null and
                                        // non-empty. A null or empty value leaves whatever the
                                        // view already holds.
                                        if (cklDataset.CheckListDetails[i].AttesaRisposta != null && cklDataset.CheckListDetails[i].AttesaRisposta.Length > 0)
                                        {
                                            miovariabile.AttesaRisposta = cklDataset.CheckListDetails[i].AttesaRisposta;
                                        }
                                        // Condizioni is assigned only when the row has a
                                        // condition. A view left without one is always shown by
                                        // SettaStatoComponentiPerCondizioni.
                                        if (cklDataset.CheckListDetails[i].Condizione != null)
                                            miovariabile.Condizioni = cklDataset.CheckListDetails[i].Condizione;
                                        // This subscription makes every value change in the view
                                        // trigger a fresh evaluation of all conditions in the
                                        // layout through Component_OnChangeValue.
                                        miovariabile.OnChangeValue += Component_OnChangeValue;
                                        // AddView without an index appends to the end. For each
                                        // row that has a matching case, the layout order therefore
                                        // follows the sorted list order.
                                        rlContent.AddView(miovariabile);
                                        break;
                                    }
                                // Labels are display-only. Only the descriptive fields, the
                                // category, the sequence, the linked control and the condition are
                                // copied; no note, level, mandatory flag or enablement is copied.
                                case "LABEL":
                                    {
                                        LABELLayoutClass miovariabile = new LABELLayoutClass(rlContent.Context, rlContent.ChildCount + 1);
                                        miovariabile.NomeControllo = cklDataset.CheckListDetails[i].NomeControllo;
                                        miovariabile.Tag = miovariabile.NomeControllo;
                                        miovariabile.Id = rlContent.ChildCount + 1;
                                        miovariabile.IDRiga = cklDataset.CheckListDetails[i].IDRiga;
                                        miovariabile.FKeyCheckList = cklDataset.CheckListDetails[i].FKeyCheckList;
                                        miovariabile.TipoControllo = cklDataset.CheckListDetails[i].TipoControllo;
                                        // The label view's state is always "EVASO", whatever the
                                        // row stores. UpdateRecord has no LABEL case, so this
                                        // value is never written back into the record's own Stato.
                                        miovariabile.Stato = "EVASO";
                                        miovariabile.DescrizioneGrande = cklDataset.CheckListDetails[i].DescrizioneGrande != null ? cklDataset.CheckListDetails[i].DescrizioneGrande : "";
                                        miovariabile.FKeyMacroCategoria = cklDataset.CheckListDetails[i].FKeyMacroCategoria;
                                        miovariabile.Sequenza = cklDataset.CheckListDetails[i].Sequenza;
                                        miovariabile.ControlloAssociato = cklDataset.CheckListDetails[i].ControlloAssociato;
                                        if (cklDataset.CheckListDetails[i].Condizione != null)
                                            miovariabile.Condizioni = cklDataset.CheckListDetails[i].Condizione;

                                        miovariabile.OnChangeValue += Component_OnChangeValue;
                                        rlContent.AddView(miovariabile);
                                        break;
                                    }
                                // SI_NO copies the same fields as the text control except Livello
                                // and MaxLenght.
                                case "SI_NO":
                                    {
                                        SI_NOLayoutClass miovariabile = new SI_NOLayoutClass(rlContent.Context, rlContent.ChildCount + 1);
                                        miovariabile.NomeControllo = cklDataset.CheckListDetails[i].NomeControllo;
                                        miovariabile.Tag = miovariabile.NomeControllo;
                                        miovariabile.Id = rlContent.ChildCount + 1;
                                        miovariabile.IDRiga = cklDataset.CheckListDetails[i].IDRiga;
                                        miovariabile.FKeyCheckList = cklDataset.CheckListDetails[i].FKeyCheckList;
                                        miovariabile.TipoControllo = cklDataset.CheckListDetails[i].TipoControllo;
                                        miovariabile.Stato = cklDataset.CheckListDetails[i].Stato != null ? cklDataset.CheckListDetails[i].Stato : "";
                                        miovariabile.DescrizioneGrande = cklDataset.CheckListDetails[i].DescrizioneGrande != null ? cklDataset.CheckListDetails[i].DescrizioneGrande : "";
                                        miovariabile.DescrizionePiccola = cklDataset.CheckListDetails[i].DescrizionePiccola != null ? cklDataset.CheckListDetails[i].DescrizionePiccola : "";
                                        miovariabile.FKeyMacroCategoria = cklDataset.CheckListDetails[i].FKeyMacroCategoria;
                                        miovariabile.Note = cklDataset.CheckListDetails[i].Note != null ? cklDataset.CheckListDetails[i].Note : "";
                                        miovariabile.Sequenza = cklDataset.CheckListDetails[i].Sequenza;
                                        miovariabile.Obbligatorio = cklDataset.CheckListDetails[i].Obbligatorio;
                                        miovariabile.ControlloAssociato = cklDataset.CheckListDetails[i].ControlloAssociato;
                                        miovariabile.Abilitazione = cklDataset.CheckListDetails[i].Abilitazione;
                                        if (cklDataset.CheckListDetails[i].AttesaRisposta != null && cklDataset.CheckListDetails[i].AttesaRisposta.Length > 0)
                                        {
                                            miovariabile.AttesaRisposta = cklDataset.CheckListDetails[i].AttesaRisposta;
                                        }
                                        if (cklDataset.CheckListDetails[i].Condizione != null)
                                            miovariabile.Condizioni = cklDataset.CheckListDetails[i].Condizione;

                                        miovariabile.OnChangeValue += Component_OnChangeValue;
                                        rlContent.AddView(miovariabile);
                                        break;
                                    }
                                // TEXT_CONTROL and NUM_CONTROL are the only types that pass
                                // MaxLenght from the row to the view; the field name is used as
                                // spelled in the record class.
                                case "TEXT_CONTROL":
                                    {
                                        TextLayoutClass miovariabile = new TextLayoutClass(rlContent.Context, rlContent.ChildCount + 1);
                                        miovariabile.NomeControllo = cklDataset.CheckListDetails[i].NomeControllo;
                                        miovariabile.Tag = miovariabile.NomeControllo;
                                        miovariabile.Id = rlContent.ChildCount + 1;
                                        miovariabile.IDRiga = cklDataset.CheckListDetails[i].IDRiga;
                                        miovariabile.FKeyCheckList = cklDataset.CheckListDetails[i].FKeyCheckList;
                                        miovariabile.TipoControllo = cklDataset.CheckListDetails[i].TipoControllo;
                                        miovariabile.Stato = cklDataset.CheckListDetails[i].Stato != null ? cklDataset.CheckListDetails[i].Stato : "";
                                        miovariabile.DescrizioneGrande = cklDataset.CheckListDetails[i].DescrizioneGrande != null ? cklDataset.CheckListDetails[i].DescrizioneGrande : "";
                                        miovariabile.DescrizionePiccola = cklDataset.CheckListDetails[i].DescrizionePiccola != null ? cklDataset.CheckListDetails[i].DescrizionePiccola : "";
                                        miovariabile.Note = cklDataset.CheckListDetails[i].Note != null ? cklDataset.CheckListDetails[i].Note : "";
                                        miovariabile.Livello = cklDataset.CheckListDetails[i].Livello;
                                        miovariabile.FKeyMacroCategoria = cklDataset.CheckListDetails[i].FKeyMacroCategoria;
                                        miovariabile.Sequenza = cklDataset.CheckListDetails[i].Sequenza;
                                        miovariabile.Obbligatorio = cklDataset.CheckListDetails[i].Obbligatorio;
                                        miovariabile.ControlloAssociato = cklDataset.CheckListDetails[i].ControlloAssociato;
                                        miovariabile.MaxLenght = cklDataset.CheckListDetails[i].MaxLenght;
                                        miovariabile.Abilitazione = cklDataset.CheckListDetails[i].Abilitazione;
                                        if (cklDataset.CheckListDetails[i].AttesaRisposta != null && cklDataset.CheckListDetails[i].AttesaRisposta.Length > 0)
                                        {
                                            miovariabile.AttesaRisposta = cklDataset.CheckListDetails[i].AttesaRisposta;
                                        }
                                        if (cklDataset.CheckListDetails[i].Condizione != null)
                                            miovariabile.Condizioni = cklDataset.CheckListDetails[i].Condizione;

                                        miovariabile.OnChangeValue += Component_OnChangeValue;
                                        rlContent.AddView(miovariabile);
                                        break;
                                    }
                                // Number rows are set up with exactly the same fields, in the same
                                // order, as text rows; only the view class differs.
                                case "NUM_CONTROL":
                                    {
                                        NumLayoutClass miovariabile = new NumLayoutClass(rlContent.Context, rlContent.ChildCount + 1);
                                        miovariabile.NomeControllo = cklDataset.CheckListDetails[i].NomeControllo;
                                        miovariabile.Tag = miovariabile.NomeControllo;
                                        miovariabile.Id = rlContent.ChildCount + 1;
                                        miovariabile.IDRiga = cklDataset.CheckListDetails[i].IDRiga;
                                        miovariabile.FKeyCheckList = cklDataset.CheckListDetails[i].FKeyCheckList;
                                        miovariabile.TipoControllo = cklDataset.CheckListDetails[i].TipoControllo;
                                        miovariabile.Stato = cklDataset.CheckListDetails[i].Stato != null ? cklDataset.CheckListDetails[i].Stato : "";
                                        miovariabile.DescrizioneGrande = cklDataset.CheckListDetails[i].DescrizioneGrande != null ? cklDataset.CheckListDetails[i].DescrizioneGrande : "";
                                        miovariabile.DescrizionePiccola = cklDataset.CheckListDetails[i].DescrizionePiccola != null ? cklDataset.CheckListDetails[i].DescrizionePiccola : "";
                                        miovariabile.Note = cklDataset.CheckListDetails[i].Note != null ? cklDataset.CheckListDetails[i].Note : "";
                                        miovariabile.Livello = cklDataset.CheckListDetails[i].Livello;
                                        miovariabile.FKeyMacroCategoria = cklDataset.CheckListDetails[i].FKeyMacroCategoria;
                                        miovariabile.Sequenza = cklDataset.CheckListDetails[i].Sequenza;
                                        miovariabile.Obbligatorio = cklDataset.CheckListDetails[i].Obbligatorio;
                                        miovariabile.ControlloAssociato = cklDataset.CheckListDetails[i].ControlloAssociato;
                                        miovariabile.MaxLenght = cklDataset.CheckListDetails[i].MaxLenght;
                                        miovariabile.Abilitazione = cklDataset.CheckListDetails[i].Abilitazione;
                                        if (cklDataset.CheckListDetails[i].AttesaRisposta != null && cklDataset.CheckListDetails[i].AttesaRisposta.Length > 0)
                                        {
                                            miovariabile.AttesaRisposta = cklDataset.CheckListDetails[i].AttesaRisposta;
                                        }
                                        if (cklDataset.CheckListDetails[i].Condizione != null)
                                            miovariabile.Condizioni = cklDataset.CheckListDetails[i].Condizione;

                                        miovariabile.OnChangeValue += Component_OnChangeValue;
                                        rlContent.AddView(miovariabile);
                                        break;
                                    }
                                // Date rows copy the same fields as text rows except MaxLenght.
                                case "DATA_CONTROL":
                                    {
                                        DataLayoutClass miovariabile = new DataLayoutClass(rlContent.Context, rlContent.ChildCount + 1);
                                        miovariabile.NomeControllo = cklDataset.CheckListDetails[i].NomeControllo;
                                        miovariabile.Tag = miovariabile.NomeControllo;
                                        miovariabile.Id = rlContent.ChildCount + 1;
                                        miovariabile.IDRiga = cklDataset.CheckListDetails[i].IDRiga;
                                        miovariabile.FKeyCheckList = cklDataset.CheckListDetails[i].FKeyCheckList;
                                        miovariabile.TipoControllo = cklDataset.CheckListDetails[i].TipoControllo;
                                        miovariabile.Stato = cklDataset.CheckListDetails[i].Stato != null ? cklDataset.CheckListDetails[i].Stato : "";
                                        miovariabile.DescrizioneGrande = cklDataset.CheckListDetails[i].DescrizioneGrande != null ? cklDataset.CheckListDetails[i].DescrizioneGrande : "";
                                        miovariabile.DescrizionePiccola = cklDataset.CheckListDetails[i].DescrizionePiccola != null ? cklDataset.CheckListDetails[i].DescrizionePiccola : "";
                                        miovariabile.Note = cklDataset.CheckListDetails[i].Note != null ? cklDataset.CheckListDetails[i].Note : "";
                                        miovariabile.Livello = cklDataset.CheckListDetails[i].Livello;
                                        miovariabile.FKeyMacroCategoria = cklDataset.CheckListDetails[i].FKeyMacroCategoria;
                                        miovariabile.Sequenza = cklDataset.CheckListDetails[i].Sequenza;
                                        miovariabile.Obbligatorio = cklDataset.CheckListDetails[i].Obbligatorio;
                                        miovariabile.ControlloAssociato = cklDataset.CheckListDetails[i].ControlloAssociato;
                                        miovariabile.Abilitazione = cklDataset.CheckListDetails[i].Abilitazione;
                                        if (cklDataset.CheckListDetails[i].AttesaRisposta != null && cklDataset.CheckListDetails[i].AttesaRisposta.Length > 0)
                                        {
                                            miovariabile.AttesaRisposta = cklDataset.CheckListDetails[i].AttesaRisposta;
                                        }
                                        if (cklDataset.CheckListDetails[i].Condizione != null)
                                            miovariabile.Condizioni = cklDataset.CheckListDetails[i].Condizione;

                                        miovariabile.OnChangeValue += Component_OnChangeValue;
                                        rlContent.AddView(miovariabile);
                                        break;
                                    }
                                // YES_NO and YES_NO_LEVEL do not copy AttesaRisposta, unlike text,
                                // number, date, SI_NO, combo and multi-select rows, so these views
                                // keep their own value for it.
                                case "YES_NO":
                                    {
                                        YesNoCheckLayoutClass miovariabile = new YesNoCheckLayoutClass(rlContent.Context, rlContent.ChildCount + 1);
                                        miovariabile.NomeControllo = cklDataset.CheckListDetails[i].NomeControllo;
                                        miovariabile.Tag = miovariabile.NomeControllo;
                                        miovariabile.Id = rlContent.ChildCount + 1;
                                        miovariabile.IDRiga = cklDataset.CheckListDetails[i].IDRiga;
                                        miovariabile.FKeyCheckList = cklDataset.CheckListDetails[i].FKeyCheckList;
                                        miovariabile.TipoControllo = cklDataset.CheckListDetails[i].TipoControllo;
                                        miovariabile.Stato = cklDataset.CheckListDetails[i].Stato != null ? cklDataset.CheckListDetails[i].Stato : "";
                                        miovariabile.DescrizioneGrande = cklDataset.CheckListDetails[i].DescrizioneGrande != null ? cklDataset.CheckListDetails[i].DescrizioneGrande : "";
                                        miovariabile.DescrizionePiccola = cklDataset.CheckListDetails[i].DescrizionePiccola != null ? cklDataset.CheckListDetails[i].DescrizionePiccola : "";
                                        miovariabile.Note = cklDataset.CheckListDetails[i].Note != null ? cklDataset.CheckListDetails[i].Note : "";
                                        miovariabile.Livello = cklDataset.CheckListDetails[i].Livello;
                                        miovariabile.FKeyMacroCategoria = cklDataset.CheckListDetails[i].FKeyMacroCategoria;
                                        miovariabile.Sequenza = cklDataset.CheckListDetails[i].Sequenza;
                                        miovariabile.Obbligatorio = cklDataset.CheckListDetails[i].Obbligatorio;
                                        miovariabile.ControlloAssociato = cklDataset.CheckListDetails[i].ControlloAssociato;
                                        miovariabile.Abilitazione = cklDataset.CheckListDetails[i].Abilitazione;
                                        if (cklDataset.CheckListDetails[i].Condizione != null)
                                            miovariabile.Condizioni = cklDataset.CheckListDetails[i].Condizione;

                                        miovariabile.OnChangeValue += Component_OnChangeValue;
                                        rlContent.AddView(miovariabile);
                                        break;
                                    }
                                // The level view receives Livello from the row. YES_NO_LEVEL is
                                // also the only type for which UpdateRecord reads Livello back
                                // into the record.
                                case "YES_NO_LEVEL":
                                    {
                                        YesNoCheckLayoutLevelClass miovariabile = new YesNoCheckLayoutLevelClass(rlContent.Context, rlContent.ChildCount + 1);
                                        miovariabile.NomeControllo = cklDataset.CheckListDetails[i].NomeControllo;
                                        miovariabile.Tag = miovariabile.NomeControllo;
                                        miovariabile.Id = rlContent.ChildCount + 1;
                                        miovariabile.IDRiga = cklDataset.CheckListDetails[i].IDRiga;
                                        miovariabile.FKeyCheckList = cklDataset.CheckListDetails[i].FKeyCheckList;
                                        miovariabile.TipoControllo = cklDataset.CheckListDetails[i].TipoControllo;
                                        miovariabile.Stato = cklDataset.CheckListDetails[i].Stato != null ? cklDataset.CheckListDetails[i].Stato : "";
                                        miovariabile.DescrizioneGrande = cklDataset.CheckListDetails[i].DescrizioneGrande != null ? cklDataset.CheckListDetails[i].DescrizioneGrande : "";
                                        miovariabile.DescrizionePiccola = cklDataset.CheckListDetails[i].DescrizionePiccola != null ? cklDataset.CheckListDetails[i].DescrizionePiccola : "";
                                        miovariabile.Note = cklDataset.CheckListDetails[i].Note != null ? cklDataset.CheckListDetails[i].Note : "";
                                        miovariabile.Livello = cklDataset.CheckListDetails[i].Livello;
                                        miovariabile.FKeyMacroCategoria = cklDataset.CheckListDetails[i].FKeyMacroCategoria;
                                        miovariabile.Sequenza = cklDataset.CheckListDetails[i].Sequenza;
                                        miovariabile.Obbligatorio = cklDataset.CheckListDetails[i].Obbligatorio;
                                        miovariabile.ControlloAssociato = cklDataset.CheckListDetails[i].ControlloAssociato;
                                        miovariabile.Abilitazione = cklDataset.CheckListDetails[i].Abilitazione;
                                        if (cklDataset.CheckListDetails[i].Condizione != null)
                                            miovariabile.Condizioni = cklDataset.CheckListDetails[i].Condizione;

                                        miovariabile.OnChangeValue += Component_OnChangeValue;
                                        rlContent.AddView(miovariabile);
                                        break;
                                    }
                                // COMBO copies ValoreCombo, the stored selection, alongside the
                                // option list, but does not copy Abilitazione. Together with
                                // MULTI_SELECT, it is read back through ValoreCombo rather than
                                // Note in UpdateRecord.
                                case "COMBO":
                                    {
                                        ComboBoxLayoutClass miovariabile = new ComboBoxLayoutClass(rlContent.Context, rlContent.ChildCount + 1, cklDataset.CheckListDetails[i].RecordCombo, act);
                                        miovariabile.NomeControllo = cklDataset.CheckListDetails[i].NomeControllo;
                                        miovariabile.Tag = miovariabile.NomeControllo;
                                        miovariabile.Id = rlContent.ChildCount + 1;
                                        miovariabile.IDRiga = cklDataset.CheckListDetails[i].IDRiga;
                                        miovariabile.FKeyCheckList = cklDataset.CheckListDetails[i].FKeyCheckList;
                                        miovariabile.TipoControllo = cklDataset.CheckListDetails[i].TipoControllo;
                                        miovariabile.Stato = cklDataset.CheckListDetails[i].Stato != null ? cklDataset.CheckListDetails[i].Stato : "";
                                        miovariabile.DescrizioneGrande = cklDataset.CheckListDetails[i].DescrizioneGrande != null ? cklDataset.CheckListDetails[i].DescrizioneGrande : "";
                                        miovariabile.DescrizionePiccola = cklDataset.CheckListDetails[i].DescrizionePiccola != null ? cklDataset.CheckListDetails[i].DescrizionePiccola : "";
                                        miovariabile.Note = cklDataset.CheckListDetails[i].Note != null ? cklDataset.CheckListDetails[i].Note : "";
                                        miovariabile.Livello = cklDataset.CheckListDetails[i].Livello;
                                        miovariabile.FKeyMacroCategoria = cklDataset.CheckListDetails[i].FKeyMacroCategoria;
                                        miovariabile.Sequenza = cklDataset.CheckListDetails[i].Sequenza;
                                        miovariabile.RecordCombo = cklDataset.CheckListDetails[i].RecordCombo;
                                        miovariabile.ValoreCombo = cklDataset.CheckListDetails[i].ValoreCombo;
                                        miovariabile.Obbligatorio = cklDataset.CheckListDetails[i].Obbligatorio;
                                        miovariabile.ControlloAssociato = cklDataset.CheckListDetails[i].ControlloAssociato;
                                        if (cklDataset.CheckListDetails[i].AttesaRisposta != null && cklDataset.CheckListDetails[i].AttesaRisposta.Length > 0)
                                        {
                                            miovariabile.AttesaRisposta = cklDataset.CheckListDetails[i].AttesaRisposta;
                                        }
                                        if (cklDataset.CheckListDetails[i].Condizione != null)
                                            miovariabile.Condizioni = cklDataset.CheckListDetails[i].Condizione;

                                        miovariabile.OnChangeValue += Component_OnChangeValue;
                                        rlContent.AddView(miovariabile);

                                        break;
                                    }
                                // Photo and signature views carry their content in Foto rather
                                // than Note and get no Abilitazione from the row. Their enablement
                                // changes only through an ABILITAZIONE condition in
                                // SettaStatoComponentiPerCondizioni.
                                case "FOTO":
                                    {
                                        FotoLayoutClass miovariabile = new FotoLayoutClass(rlContent.Context, rlContent.ChildCount + 1);
                                        miovariabile.NomeControllo = cklDataset.CheckListDetails[i].NomeControllo;
                                        miovariabile.Tag = miovariabile.NomeControllo;
                                        miovariabile.Id = rlContent.ChildCount + 1;
                                        miovariabile.IDRiga = cklDataset.CheckListDetails[i].IDRiga;
                                        miovariabile.FKeyCheckList = cklDataset.CheckListDetails[i].FKeyCheckList;
                                        miovariabile.TipoControllo = cklDataset.CheckListDetails[i].TipoControllo;
                                        miovariabile.Stato = cklDataset.CheckListDetails[i].Stato != null ? cklDataset.CheckListDetails[i].Stato : "";
                                        miovariabile.DescrizioneGrande = cklDataset.CheckListDetails[i].DescrizioneGrande != null ? cklDataset.CheckListDetails[i].DescrizioneGrande : "";
                                        miovariabile.DescrizionePiccola = cklDataset.CheckListDetails[i].DescrizionePiccola != null ? cklDataset.CheckListDetails[i].DescrizionePiccola : "";
                                        miovariabile.Note = cklDataset.CheckListDetails[i].Note != null ? cklDataset.CheckListDetails[i].Note : "";
                                        miovariabile.Livello = cklDataset.CheckListDetails[i].Livello;
                                        miovariabile.FKeyMacroCategoria = cklDataset.CheckListDetails[i].FKeyMacroCategoria;
                                        miovariabile.Sequenza = cklDataset.CheckListDetails[i].Sequenza;
                                        // The stored Foto string is handed over as it is; this
                                        // class neither checks nor decodes its content.
                                        miovariabile.Foto = cklDataset.CheckListDetails[i].Foto;
                                        miovariabile.Obbligatorio = cklDataset.CheckListDetails[i].Obbligatorio;
                                        miovariabile.ControlloAssociato = cklDataset.CheckListDetails[i].ControlloAssociato;

                                        if (cklDataset.CheckListDetails[i].Condizione != null)
                                            miovariabile.Condizioni = cklDataset.CheckListDetails[i].Condizione;

                                        miovariabile.OnChangeValue += Component_OnChangeValue;
                                        rlContent.AddView(miovariabile);

                                        break;
                                    }
                                // Signature rows are built with exactly the same fields as photo
                                // rows; only the view class is FirmaLayoutClass.
                                case "FIRMA":
                                    {
                                        FirmaLayoutClass miovariabile = new FirmaLayoutClass(rlContent.Context, rlContent.ChildCount + 1);
                                        miovariabile.NomeControllo = cklDataset.CheckListDetails[i].NomeControllo;
                                        miovariabile.Tag = miovariabile.NomeControllo;
                                        miovariabile.Id = rlContent.ChildCount + 1;
                                        miovariabile.IDRiga = cklDataset.CheckListDetails[i].IDRiga;
                                        miovariabile.FKeyCheckList = cklDataset.CheckListDetails[i].FKeyCheckList;
                                        miovariabile.TipoControllo = cklDataset.CheckListDetails[i].TipoControllo;
                                        miovariabile.Stato = cklDataset.CheckListDetails[i].Stato != null ? cklDataset.CheckListDetails[i].Stato : "";
                                        miovariabile.DescrizioneGrande = cklDataset.CheckListDetails[i].DescrizioneGrande != null ? cklDataset.CheckListDetails[i].DescrizioneGrande : "";
                                        miovariabile.DescrizionePiccola = cklDataset.CheckListDetails[i].DescrizionePiccola != null ? cklDataset.CheckListDetails[i].DescrizionePiccola : "";
                                        miovariabile.Note = cklDataset.CheckListDetails[i].Note != null ? cklDataset.CheckListDetails[i].Note : "";
                                        miovariabile.Livello = cklDataset.CheckListDetails[i].Livello;
                                        miovariabile.FKeyMacroCategoria = cklDataset.CheckListDetails[i].FKeyMacroCategoria;
                                        miovariabile.Sequenza = cklDataset.CheckListDetails[i].Sequenza;
                                        miovariabile.Foto = cklDataset.CheckListDetails[i].Foto;
                                        miovariabile.Obbligatorio = cklDataset.CheckListDetails[i].Obbligatorio;
                                        miovariabile.ControlloAssociato = cklDataset.CheckListDetails[i].ControlloAssociato;

                                        if (cklDataset.CheckListDetails[i].Condizione != null)
                                            miovariabile.Condizioni = cklDataset.CheckListDetails[i].Condizione;

                                        miovariabile.OnChangeValue += Component_OnChangeValue;
                                        rlContent.AddView(miovariabile);

                                        break;
                                    }
                                // The barcode view's constructor receives the activity's
                                // Application object rather than the activity itself. No
                                // AttesaRisposta or Abilitazione is copied for this type.
                                case "BARCODE":
                                    {
                                        BarcodeLayoutClass miovariabile = new BarcodeLayoutClass(rlContent.Context, rlContent.ChildCount + 1, act.Application);
                                        miovariabile.NomeControllo = cklDataset.CheckListDetails[i].NomeControllo;
                                        miovariabile.Tag = miovariabile.NomeControllo;
                                        miovariabile.Id = rlContent.ChildCount + 1;
                                        miovariabile.IDRiga = cklDataset.CheckListDetails[i].IDRiga;
                                        miovariabile.FKeyCheckList = cklDataset.CheckListDetails[i].FKeyCheckList;
                                        miovariabile.TipoControllo = cklDataset.CheckListDetails[i].TipoControllo;
                                        miovariabile.Stato = cklDataset.CheckListDetails[i].Stato != null ? cklDataset.CheckListDetails[i].Stato : "";
                                        miovariabile.DescrizioneGrande = cklDataset.CheckListDetails[i].DescrizioneGrande != null ? cklDataset.CheckListDetails[i].DescrizioneGrande : "";
                                        miovariabile.DescrizionePiccola = cklDataset.CheckListDetails[i].DescrizionePiccola != null ? cklDataset.CheckListDetails[i].DescrizionePiccola : "";
                                        miovariabile.Note = cklDataset.CheckListDetails[i].Note != null ? cklDataset.CheckListDetails[i].Note : "";
                                        miovariabile.Livello = cklDataset.CheckListDetails[i].Livello;
                                        miovariabile.FKeyMacroCategoria = cklDataset.CheckListDetails[i].FKeyMacroCategoria;
                                        miovariabile.Sequenza = cklDataset.CheckListDetails[i].Sequenza;
                                        miovariabile.Obbligatorio = cklDataset.CheckListDetails[i].Obbligatorio;
                                        miovariabile.ControlloAssociato = cklDataset.CheckListDetails[i].ControlloAssociato;
                                        if (cklDataset.CheckListDetails[i].Condizione != null)
                                            miovariabile.Condizioni = cklDataset.CheckListDetails[i].Condizione;

                                        miovariabile.OnChangeValue += Component_OnChangeValue;
                                        rlContent.AddView(miovariabile);

                                        break;
                                    }
                                // The sub form view is built around the row's SubForm dataset. The
                                // row's Note, Livello, ControlloAssociato, Abilitazione and
                                // AttesaRisposta are not passed to it.
                                case "SUB_FORM":
                                    {
                                        SubFormLayoutClass miovariabile = new SubFormLayoutClass(rlContent.Context, rlContent.ChildCount + 1, cklDataset.CheckListDetails[i].SubForm);
                                        miovariabile.NomeControllo = cklDataset.CheckListDetails[i].NomeControllo;
                                        miovariabile.Tag = miovariabile.NomeControllo;
                                        miovariabile.Id = rlContent.ChildCount + 1;
                                        miovariabile.IDRiga = cklDataset.CheckListDetails[i].IDRiga;
                                        miovariabile.FKeyCheckList = cklDataset.CheckListDetails[i].FKeyCheckList;
                                        miovariabile.TipoControllo = cklDataset.CheckListDetails[i].TipoControllo;
                                        miovariabile.Stato = cklDataset.CheckListDetails[i].Stato != null ? cklDataset.CheckListDetails[i].Stato : "";
                                        miovariabile.DescrizioneGrande = cklDataset.CheckListDetails[i].DescrizioneGrande != null ? cklDataset.CheckListDetails[i].DescrizioneGrande : "";
                                        miovariabile.DescrizionePiccola = cklDataset.CheckListDetails[i].DescrizionePiccola != null ? cklDataset.CheckListDetails[i].DescrizionePiccola : "";
                                        miovariabile.FKeyMacroCategoria = cklDataset.CheckListDetails[i].FKeyMacroCategoria;
                                        miovariabile.Sequenza = cklDataset.CheckListDetails[i].Sequenza;
                                        miovariabile.SubForm = cklDataset.CheckListDetails[i].SubForm;
                                        // Obbligatorio set here is later overwritten by
                                        // UpdateRecord, which ties it to whether a visible inner
                                        // row is still unanswered.
                                        miovariabile.Obbligatorio = cklDataset.CheckListDetails[i].Obbligatorio;
                                        if (cklDataset.CheckListDetails[i].Condizione != null)
                                            miovariabile.Condizioni = cklDataset.CheckListDetails[i].Condizione;

                                        miovariabile.OnChangeValue += Component_OnChangeValue;
                                        rlContent.AddView(miovariabile);
                                        break;
                                    }
                            }
                        }

                        #region Setto stato "Condizioni" componenti dopo aver disegnato l'interfaccia in base alla ck
                        // Record-level conditions inside sub forms are settled first. View
                        // conditions for this layout follow, and that pass walks rlContent's
                        // children, so it only sees views that have been added by this point.
                        SettaStatoRecordSUBPerCondizioni(cklDataset);
                        // This runs once after drawing. Afterwards the same evaluation is repeated
                        // on each value change by Component_OnChangeValue, so the initial state
                        // matches what a change would produce.
                        SettaStatoComponentiPerCondizioni(cklDataset, act, rlContent);
                        #endregion
                    }
                    else
                    {
                        // The row count is checked only after rlContent is known to be non-null,
                        // so this toast appears only when there is a layout to draw into.
                        Toast.MakeText(act, "Non ci sono righe " + "di dettaglio ...", ToastLength.Long).Show();
                    }

                }
            }
            catch (Exception err)
            {
                // The exception is swallowed after the toast, so callers receive no error signal.
                // The layout may then hold only the views added before the failure, and condition
                // evaluation may not have run.
                Toast.MakeText(act, "Disegno Interfaccia ..." + err.Message, ToastLength.Long).Show();
            }
        }



        /// <summary>
        /// Inserts a copy of the row whose IDRiga equals idRiga: a new record with a fresh GUID
        /// name and ID and a Sequenza one higher than the source, plus a matching view inserted
        /// into rlContent at indexControl. When values is given, the source row is first updated
        /// with those values. RiportaValoriPadre decides whether the new view shows the source's
        /// answers or blank ones. Later rows are then shifted by one and the record is appended.
        /// Any failure ends in a toast.
        /// </summary>
        static public void DuplicaControllo(CheckListDataset cklDataset, string idRiga, LinearLayout rlContent, Activity act, int indexControl, bool RiportaValoriPadre = false, EditValueComponent values = null)
        {
            try
            {
                // Sorting first lines up list positions with Sequenza. The renumbering loop at the
                // end depends on that alignment.
                cklDataset.CheckListDetails = cklDataset.CheckListDetails.OrderBy(o => o.Sequenza).ToList();
                // An unknown idRiga yields null here. The first use of FormBase then throws, the
                // catch shows the toast, and nothing is added.
                RecordDettaglioClass FormBase = cklDataset.CheckListDetails.Where(x => x.IDRiga == idRiga).FirstOrDefault();

                // The caller's edited values are written into the source record itself, not only
                // into the copy. Both rows therefore carry them afterwards.
                if (values != null)
                {
                    FormBase.Stato = values.Stato;
                    FormBase.Note = values.Note;
                    FormBase.ValoreCombo = values.ValoreCombo;
                    FormBase.Livello = values.Livello;
                }

                // The record is built in full before any view exists, so the view cases below read
                // from nuovoForm rather than from FormBase, except where a constructor needs the
                // source's option list or sub form.
                RecordDettaglioClass nuovoForm = new RecordDettaglioClass();
                // A fresh GUID as NomeControllo gives the new view a unique Tag in the layout, so
                // FindViewWithTag in UpdateRecord and EliminaControllo finds exactly this view.
                nuovoForm.NomeControllo = Guid.NewGuid().ToString();
                nuovoForm.IDRiga = Guid.NewGuid().ToString();
                nuovoForm.FKeyCheckList = FormBase.FKeyCheckList;
                nuovoForm.TipoControllo = FormBase.TipoControllo;
                nuovoForm.Stato = FormBase.Stato;
                nuovoForm.DescrizioneGrande = FormBase.DescrizioneGrande != null ? FormBase.DescrizioneGrande : "";
                nuovoForm.DescrizionePiccola = FormBase.DescrizionePiccola != null ? FormBase.DescrizionePiccola : "";
                nuovoForm.Note = FormBase.Note;
                nuovoForm.Livello = FormBase.Livello;
                nuovoForm.Foto = "";
                nuovoForm.FKeyMacroCategoria = FormBase.FKeyMacroCategoria != null ? FormBase.FKeyMacroCategoria : "";
                // The copy sits directly after its source: for example, a source with Sequenza 4
                // gives the copy Sequenza 5.
                nuovoForm.Sequenza = FormBase.Sequenza + 1;
                nuovoForm.RecordCombo = FormBase.RecordCombo;
                nuovoForm.ValoreCombo = FormBase.ValoreCombo;
                nuovoForm.Obbligatorio = FormBase.Obbligatorio;
                // Copies drop the source's condition, so SettaStatoComponentiPerCondizioni always
                // treats the new view as unconditionally visible. Visibilità is set to true to
                // match.
                nuovoForm.Condizione = null;
                nuovoForm.Visibilità = true;
                // Every copy starts with Abilitazione false and with ControlloAssociato and
                // AttesaRisposta cleared. With an empty ControlloAssociato,
                // SetValueComponentiAssociati never fills this row from a master form.
                nuovoForm.Abilitazione = false;
                nuovoForm.isNewFromMobile = true;
                nuovoForm.ControlloAssociato = "";
                nuovoForm.AttesaRisposta = "";
                nuovoForm.MaxLenght = FormBase.MaxLenght;
                // Any exception raised by these three assignments is swallowed, so the copy goes
                // ahead with whatever of them succeeded.
                try
                {
                    nuovoForm.MappingRit = FormBase.MappingRit;
                    nuovoForm.MappingFL = FormBase.MappingFL;
                    nuovoForm.IndiceCriticita = FormBase.IndiceCriticita;
                }
                catch (Exception) { }

                // The source's type selects the view class. The cases cover the same thirteen
                // types as DisegnaInterfaccia. For any other type the record is still added below,
                // but no view is created.
                switch (FormBase.TipoControllo)
                {
                    case "MULTI_SELECT":
                        {
                            // The option list passed to the constructor comes from the source row.
                            // The copy's RecordCombo is also set to the source's value a few lines
                            // down.
                            MultiSelectLayoutClass miovariabile = new MultiSelectLayoutClass(rlContent.Context, rlContent.ChildCount + 1, FormBase.RecordCombo, act);
                            miovariabile.NomeControllo = nuovoForm.NomeControllo;
                            miovariabile.Tag = miovariabile.NomeControllo;
                            miovariabile.Id = rlContent.ChildCount + 1;
                            miovariabile.IDRiga = nuovoForm.IDRiga;
                            miovariabile.FKeyCheckList = nuovoForm.FKeyCheckList;
                            miovariabile.TipoControllo = nuovoForm.TipoControllo;
                            // With RiportaValoriPadre false, the view starts blank: state "NON
                            // CONTROLLATO", empty note and selection, and level 0. The record
                            // nuovoForm still holds the source's values until UpdateRecord
                            // overwrites Stato and ValoreCombo from the view.
                            if (RiportaValoriPadre == true) miovariabile.Stato = nuovoForm.Stato; else miovariabile.Stato = "NON CONTROLLATO";
                            if (RiportaValoriPadre == true) miovariabile.Note = nuovoForm.Note != null ? nuovoForm.Note : ""; else miovariabile.Note = "";
                            if (RiportaValoriPadre == true) miovariabile.ValoreCombo = nuovoForm.ValoreCombo != null ? nuovoForm.ValoreCombo : ""; else miovariabile.ValoreCombo = "";
                            // Negative levels are clamped to 0 when values are carried over: for
                            // example, -1 becomes 0 while 3 stays 3.
                            if (RiportaValoriPadre == true) miovariabile.Livello = nuovoForm.Livello <= 0 ? 0 : nuovoForm.Livello; else miovariabile.Livello = 0;// Primo
                            miovariabile.DescrizioneGrande = nuovoForm.DescrizioneGrande;
                            miovariabile.DescrizionePiccola = nuovoForm.DescrizionePiccola;
                            miovariabile.FKeyMacroCategoria = nuovoForm.FKeyMacroCategoria;
                            miovariabile.Sequenza = nuovoForm.Sequenza;
                            miovariabile.RecordCombo = nuovoForm.RecordCombo;
                            miovariabile.Obbligatorio = nuovoForm.Obbligatorio;
                            miovariabile.Condizioni = nuovoForm.Condizione;
                            miovariabile.OnChangeValue += Component_OnChangeValue;
                            // AddView with an index inserts at that position instead of appending.
                            // indexControl comes from the caller and is not derived from Sequenza,
                            // so keeping the screen order and Sequenza consistent is up to the
                            // caller.
                            rlContent.AddView(miovariabile, indexControl);
                            break;
                        }
                    case "SUB_FORM":
                        {
                            // The constructor receives the source's SubForm. The SubForm property
                            // is replaced below with a newly built dataset, so the copy's inner
                            // answers are kept in their own rows.
                            SubFormLayoutClass miovariabile = new SubFormLayoutClass(rlContent.Context, rlContent.ChildCount + 1, FormBase.SubForm);
                            miovariabile.NomeControllo = nuovoForm.NomeControllo;
                            miovariabile.Tag = miovariabile.NomeControllo;
                            miovariabile.Id = rlContent.ChildCount + 1;
                            miovariabile.IDRiga = nuovoForm.IDRiga;
                            miovariabile.FKeyCheckList = nuovoForm.FKeyCheckList;
                            miovariabile.TipoControllo = nuovoForm.TipoControllo;
                            // A sub form copy always takes the source's Stato, whatever
                            // RiportaValoriPadre is. Only the inner rows follow the flag.
                            miovariabile.Stato = nuovoForm.Stato;
                            miovariabile.DescrizioneGrande = nuovoForm.DescrizioneGrande;
                            miovariabile.DescrizionePiccola = nuovoForm.DescrizionePiccola;
                            miovariabile.FKeyMacroCategoria = nuovoForm.FKeyMacroCategoria;
                            miovariabile.Sequenza = nuovoForm.Sequenza;
                            miovariabile.Condizioni = nuovoForm.Condizione;
                            // The new inner dataset takes its description from the source sub form
                            // and its employee, type and reception date from the parent dataset,
                            // and gets a new GUID as its document ID.
                            CheckListDataset SubForm = new CheckListDataset();
                            SubForm.ID_Documento = Guid.NewGuid().ToString();
                            SubForm.DescrizioneCheckList = FormBase.SubForm.DescrizioneCheckList;
                            SubForm.FKeyDipendente = cklDataset.FKeyDipendente;
                            SubForm.TipoCheckList = cklDataset.TipoCheckList;
                            SubForm.DataRicezione = cklDataset.DataRicezione;
                            List<RecordDettaglioClass> listDetailSubForm = new List<RecordDettaglioClass>();
                            // Each inner row is rebuilt field by field with new GUIDs and linked
                            // to the new sub form's ID. Inner rows keep the source's Sequenza
                            // because they sit in their own list, where no shifting is needed.
                            foreach (RecordDettaglioClass row in FormBase.SubForm.CheckListDetails)
                            {
                                RecordDettaglioClass nuovoForm2 = new RecordDettaglioClass();
                                nuovoForm2.NomeControllo = Guid.NewGuid().ToString();
                                nuovoForm2.IDRiga = Guid.NewGuid().ToString();
                                // The link uses the ID created a few lines above, so inner rows
                                // never point at the source sub form.
                                nuovoForm2.FKeyCheckList = SubForm.ID_Documento;
                                nuovoForm2.TipoControllo = row.TipoControllo;
                                nuovoForm2.DescrizioneGrande = row.DescrizioneGrande != null ? row.DescrizioneGrande : "";
                                nuovoForm2.DescrizionePiccola = row.DescrizionePiccola != null ? row.DescrizionePiccola : "";
                                // RiportaValoriPadre is applied to each inner row. For example,
                                // with the flag false, an inner row answered "PROBLEMA" starts as
                                // "NON CONTROLLATO" in the copy, with empty note and selection and
                                // level 0.
                                if (RiportaValoriPadre == true) nuovoForm2.Stato = row.Stato; else nuovoForm2.Stato = "NON CONTROLLATO";
                                if (RiportaValoriPadre == true) nuovoForm2.Note = row.Note != null ? row.Note : ""; else nuovoForm2.Note = "";
                                if (RiportaValoriPadre == true) nuovoForm2.ValoreCombo = row.ValoreCombo != null ? row.ValoreCombo : ""; else nuovoForm2.ValoreCombo = "";
                                if (RiportaValoriPadre == true) nuovoForm2.Livello = row.Livello <= 0 ? 0 : row.Livello; else nuovoForm2.Livello = 0;// Primo
                                nuovoForm2.Foto = "";
                                nuovoForm2.FKeyMacroCategoria = row.FKeyMacroCategoria != null ? row.FKeyMacroCategoria : "";
                                // Inner rows are not renumbered, so the copy's inner order matches
                                // the source sub form's order.
                                nuovoForm2.Sequenza = row.Sequenza;
                                nuovoForm2.RecordCombo = row.RecordCombo;
                                nuovoForm2.Obbligatorio = row.Obbligatorio;
                                // Inner rows lose their conditions too, so
                                // SettaStatoRecordSUBPerCondizioni marks each of them visible.
                                nuovoForm2.Condizione = null;
                                nuovoForm2.Visibilità = true;
                                nuovoForm2.Abilitazione = false;
                                nuovoForm2.isNewFromMobile = true;
                                nuovoForm2.ControlloAssociato = "";
                                nuovoForm2.AttesaRisposta = "";
                                nuovoForm2.MaxLenght = row.MaxLenght;
                                try
                                {
                                    nuovoForm2.MappingRit = row.MappingRit;
                                    nuovoForm2.MappingFL = row.MappingFL;
                                    nuovoForm2.IndiceCriticita = row.IndiceCriticita;
                                }
                                catch (Exception) { }
                                listDetailSubForm.Add(nuovoForm2);
                            }
                            SubForm.CheckListDetails = listDetailSubForm;
                            // Only the view receives the new sub form here; nuovoForm is not given
                            // it. UpdateRecord later copies the view's SubForm into the record.
                            miovariabile.SubForm = SubForm;
                            miovariabile.OnChangeValue += Component_OnChangeValue;
                            rlContent.AddView(miovariabile, indexControl);
                            break;
                        }
                    case "LABEL":
                        {
                            // A copied label keeps the rule from DisegnaInterfaccia: its view is
                            // always "EVASO", and it has no condition.
                            LABELLayoutClass miovariabile = new LABELLayoutClass(rlContent.Context, rlContent.ChildCount + 1);
                            miovariabile.NomeControllo = nuovoForm.NomeControllo;
                            miovariabile.Tag = miovariabile.NomeControllo;
                            miovariabile.Id = rlContent.ChildCount + 1;
                            miovariabile.IDRiga = nuovoForm.IDRiga;
                            miovariabile.FKeyCheckList = nuovoForm.FKeyCheckList;
                            miovariabile.TipoControllo = nuovoForm.TipoControllo;
                            miovariabile.Stato = "EVASO";
                            miovariabile.DescrizioneGrande = nuovoForm.DescrizioneGrande;
                            miovariabile.FKeyMacroCategoria = nuovoForm.FKeyMacroCategoria;
                            miovariabile.Sequenza = nuovoForm.Sequenza;
                            miovariabile.Condizioni = null;
                            miovariabile.OnChangeValue += Component_OnChangeValue;
                            rlContent.AddView(miovariabile, indexControl);
                            break;
                        }
                    case "SI_NO":
                        {
                            // For SI_NO the flag governs state, note and level; ValoreCombo is not
                            // handed to this view at all.
                            SI_NOLayoutClass miovariabile = new SI_NOLayoutClass(rlContent.Context, rlContent.ChildCount + 1);
                            miovariabile.NomeControllo = nuovoForm.NomeControllo;
                            miovariabile.Tag = miovariabile.NomeControllo;
                            miovariabile.Id = rlContent.ChildCount + 1;
                            miovariabile.IDRiga = nuovoForm.IDRiga;
                            miovariabile.FKeyCheckList = nuovoForm.FKeyCheckList;
                            miovariabile.TipoControllo = nuovoForm.TipoControllo;
                            if (RiportaValoriPadre == true) miovariabile.Stato = nuovoForm.Stato; else miovariabile.Stato = "NON CONTROLLATO";
                            if (RiportaValoriPadre == true) miovariabile.Note = nuovoForm.Note != null ? nuovoForm.Note : ""; else miovariabile.Note = "";
                            if (RiportaValoriPadre == true) miovariabile.Livello = nuovoForm.Livello <= 0 ? 0 : nuovoForm.Livello; else miovariabile.Livello = 0;// Primo
                            miovariabile.DescrizioneGrande = nuovoForm.DescrizioneGrande;
                            miovariabile.DescrizionePiccola = nuovoForm.DescrizionePiccola;
                            miovariabile.FKeyMacroCategoria = nuovoForm.FKeyMacroCategoria;
                            miovariabile.Sequenza = nuovoForm.Sequenza;
                            miovariabile.Obbligatorio = nuovoForm.Obbligatorio;
                            miovariabile.Condizioni = null;

                            miovariabile.OnChangeValue += Component_OnChangeValue;
                            rlContent.AddView(miovariabile, indexControl);
                            break;
                        }
                    case "TEXT_CONTROL":
                        {
                            // MaxLenght is always taken from the source, regardless of
                            // RiportaValoriPadre, for both text and number copies.
                            TextLayoutClass miovariabile = new TextLayoutClass(rlContent.Context, rlContent.ChildCount + 1);
                            miovariabile.NomeControllo = nuovoForm.NomeControllo;
                            miovariabile.Tag = miovariabile.NomeControllo;
                            miovariabile.Id = rlContent.ChildCount + 1;
                            miovariabile.IDRiga = nuovoForm.IDRiga;
                            miovariabile.FKeyCheckList = nuovoForm.FKeyCheckList;
                            miovariabile.TipoControllo = nuovoForm.TipoControllo;
                            if (RiportaValoriPadre == true) miovariabile.Stato = nuovoForm.Stato; else miovariabile.Stato = "NON CONTROLLATO";
                            if (RiportaValoriPadre == true) miovariabile.Note = nuovoForm.Note != null ? nuovoForm.Note : ""; else miovariabile.Note = "";
                            if (RiportaValoriPadre == true) miovariabile.Livello = nuovoForm.Livello <= 0 ? 0 : nuovoForm.Livello; else miovariabile.Livello = 0;// Primo
                            miovariabile.DescrizioneGrande = nuovoForm.DescrizioneGrande;
                            miovariabile.DescrizionePiccola = nuovoForm.DescrizionePiccola;
                            miovariabile.FKeyMacroCategoria = nuovoForm.FKeyMacroCategoria;
                            miovariabile.Sequenza = nuovoForm.Sequenza;
                            miovariabile.Obbligatorio = nuovoForm.Obbligatorio;
                            miovariabile.MaxLenght = nuovoForm.MaxLenght;
                            miovariabile.Condizioni = null;

                            miovariabile.OnChangeValue += Component_OnChangeValue;
                            rlContent.AddView(miovariabile, indexControl);
                            break;
                        }
                    case "NUM_CONTROL":
                        {
                            // Number copies follow the text rules exactly, including MaxLenght;
                            // only the order of the assignments differs, which does not change the
                            // result.
                            NumLayoutClass miovariabile = new NumLayoutClass(rlContent.Context, rlContent.ChildCount + 1);
                            miovariabile.NomeControllo = nuovoForm.NomeControllo;
                            miovariabile.Tag = miovariabile.NomeControllo;
                            miovariabile.Id = rlContent.ChildCount + 1;
                            miovariabile.IDRiga = nuovoForm.IDRiga;
                            miovariabile.FKeyCheckList = nuovoForm.FKeyCheckList;
                            miovariabile.TipoControllo = nuovoForm.TipoControllo;
                            miovariabile.DescrizioneGrande = nuovoForm.DescrizioneGrande;
                            miovariabile.DescrizionePiccola = nuovoForm.DescrizionePiccola;
                            if (RiportaValoriPadre == true) miovariabile.Stato = nuovoForm.Stato; else miovariabile.Stato = "NON CONTROLLATO";
                            if (RiportaValoriPadre == true) miovariabile.Note = nuovoForm.Note != null ? nuovoForm.Note : ""; else miovariabile.Note = "";
                            if (RiportaValoriPadre == true) miovariabile.Livello = nuovoForm.Livello <= 0 ? 0 : nuovoForm.Livello; else miovariabile.Livello = 0;// Primo
                            miovariabile.FKeyMacroCategoria = nuovoForm.FKeyMacroCategoria;
                            miovariabile.Sequenza = nuovoForm.Sequenza;
                            miovariabile.Obbligatorio = nuovoForm.Obbligatorio;
                            miovariabile.MaxLenght = nuovoForm.MaxLenght;
                            miovariabile.Condizioni = null;

                            miovariabile.OnChangeValue += Component_OnChangeValue;
                            rlContent.AddView(miovariabile, indexControl);
                            break;
                        }
                    case "DATA_CONTROL":
                        {
                            // Date copies follow the same flag rule for state, note and level, and
                            // receive no MaxLenght.
                            DataLayoutClass miovariabile = new DataLayoutClass(rlContent.Context, rlContent.ChildCount + 1);
                            miovariabile.NomeControllo = nuovoForm.NomeControllo;
                            miovariabile.Tag = miovariabile.NomeControllo;
                            miovariabile.Id = rlContent.ChildCount + 1;
                            miovariabile.IDRiga = nuovoForm.IDRiga;
                            miovariabile.FKeyCheckList = nuovoForm.FKeyCheckList;
                            miovariabile.TipoControllo = nuovoForm.TipoControllo;
                            miovariabile.DescrizioneGrande = nuovoForm.DescrizioneGrande;
                            miovariabile.DescrizionePiccola = nuovoForm.DescrizionePiccola;
                            if (RiportaValoriPadre == true) miovariabile.Stato = nuovoForm.Stato; else miovariabile.Stato = "NON CONTROLLATO";
                            if (RiportaValoriPadre == true) miovariabile.Note = nuovoForm.Note != null ? nuovoForm.Note : ""; else miovariabile.Note = "";
                            if (RiportaValoriPadre == true) miovariabile.Livello = nuovoForm.Livello <= 0 ? 0 : nuovoForm.Livello; else miovariabile.Livello = 0;// Primo
                            miovariabile.FKeyMacroCategoria = nuovoForm.FKeyMacroCategoria;
                            miovariabile.Sequenza = nuovoForm.Sequenza;
                            miovariabile.Obbligatorio = nuovoForm.Obbligatorio;
                            miovariabile.Condizioni = null;

                            miovariabile.OnChangeValue += Component_OnChangeValue;
                            rlContent.AddView(miovariabile, indexControl);
                            break;
                        }
                    case "YES_NO":
                        {
                            // A YES_NO copy obeys RiportaValoriPadre for state, note and level,
                            // like the other input types.
                            YesNoCheckLayoutClass miovariabile = new YesNoCheckLayoutClass(rlContent.Context, rlContent.ChildCount + 1);
                            miovariabile.NomeControllo = nuovoForm.NomeControllo;
                            miovariabile.Tag = miovariabile.NomeControllo;
                            miovariabile.Id = rlContent.ChildCount + 1;
                            miovariabile.IDRiga = nuovoForm.IDRiga;
                            miovariabile.FKeyCheckList = nuovoForm.FKeyCheckList;
                            miovariabile.TipoControllo = nuovoForm.TipoControllo;
                            miovariabile.DescrizioneGrande = nuovoForm.DescrizioneGrande;
                            miovariabile.DescrizionePiccola = nuovoForm.DescrizionePiccola;
                            if (RiportaValoriPadre == true) miovariabile.Stato = nuovoForm.Stato; else miovariabile.Stato = "NON CONTROLLATO";
                            if (RiportaValoriPadre == true) miovariabile.Note = nuovoForm.Note != null ? nuovoForm.Note : ""; else miovariabile.Note = "";
                            if (RiportaValoriPadre == true) miovariabile.Livello = nuovoForm.Livello <= 0 ? 0 : nuovoForm.Livello; else miovariabile.Livello = 0;// Primo
                            miovariabile.FKeyMacroCategoria = nuovoForm.FKeyMacroCategoria;
                            miovariabile.Sequenza = nuovoForm.Sequenza;
                            miovariabile.Obbligatorio = nuovoForm.Obbligatorio;
                            miovariabile.Condizioni = null;

                            miovariabile.OnChangeValue += Component_OnChangeValue;
                            rlContent.AddView(miovariabile, indexControl);
                            break;
                        }
                    case "YES_NO_LEVEL":
                        {
                            YesNoCheckLayoutLevelClass miovariabile = new YesNoCheckLayoutLevelClass(rlContent.Context, rlContent.ChildCount + 1);
                            miovariabile.NomeControllo = nuovoForm.NomeControllo;
                            miovariabile.Tag = miovariabile.NomeControllo;
                            miovariabile.Id = rlContent.ChildCount + 1;
                            miovariabile.IDRiga = nuovoForm.IDRiga;
                            miovariabile.FKeyCheckList = nuovoForm.FKeyCheckList;
                            miovariabile.TipoControllo = nuovoForm.TipoControllo;
                            miovariabile.DescrizioneGrande = nuovoForm.DescrizioneGrande;
                            miovariabile.DescrizionePiccola = nuovoForm.DescrizionePiccola;
                            if (RiportaValoriPadre == true) miovariabile.Stato = nuovoForm.Stato; else miovariabile.Stato = "NON CONTROLLATO";
                            if (RiportaValoriPadre == true) miovariabile.Note = nuovoForm.Note != null ? nuovoForm.Note : ""; else miovariabile.Note = "";
                            if (RiportaValoriPadre == true) miovariabile.Livello = nuovoForm.Livello <= 0 ? 0 : nuovoForm.Livello; else miovariabile.Livello = 0;// Primo
                            miovariabile.FKeyMacroCategoria = nuovoForm.FKeyMacroCategoria;
                            miovariabile.Sequenza = nuovoForm.Sequenza;
                            miovariabile.Obbligatorio = nuovoForm.Obbligatorio;
                            // Condizione on nuovoForm was set to null above, so this assignment
                            // has the same effect as the explicit null used by the other cases.
                            miovariabile.Condizioni = nuovoForm.Condizione;
                            miovariabile.OnChangeValue += Component_OnChangeValue;
                            rlContent.AddView(miovariabile, indexControl);
                            break;
                        }
                    case "COMBO":
                        {
                            // The combo's option list again comes from the source row. The
                            // selected value follows RiportaValoriPadre, so with the flag false
                            // the copy shows no selection.
                            ComboBoxLayoutClass miovariabile = new ComboBoxLayoutClass(rlContent.Context, rlContent.ChildCount + 1, FormBase.RecordCombo, act);
                            miovariabile.NomeControllo = nuovoForm.NomeControllo;
                            miovariabile.Tag = miovariabile.NomeControllo;
                            miovariabile.Id = rlContent.ChildCount + 1;
                            miovariabile.IDRiga = nuovoForm.IDRiga;
                            miovariabile.FKeyCheckList = nuovoForm.FKeyCheckList;
                            miovariabile.TipoControllo = nuovoForm.TipoControllo;
                            miovariabile.DescrizioneGrande = nuovoForm.DescrizioneGrande;
                            miovariabile.DescrizionePiccola = nuovoForm.DescrizionePiccola;
                            if (RiportaValoriPadre == true) miovariabile.Stato = nuovoForm.Stato; else miovariabile.Stato = "NON CONTROLLATO";
                            if (RiportaValoriPadre == true) miovariabile.Note = nuovoForm.Note != null ? nuovoForm.Note : ""; else miovariabile.Note = "";
                            if (RiportaValoriPadre == true) miovariabile.ValoreCombo = nuovoForm.ValoreCombo != null ? nuovoForm.ValoreCombo : ""; else miovariabile.ValoreCombo = "";
                            if (RiportaValoriPadre == true) miovariabile.Livello = nuovoForm.Livello <= 0 ? 0 : nuovoForm.Livello; else miovariabile.Livello = 0;// Primo
                            miovariabile.FKeyMacroCategoria = nuovoForm.FKeyMacroCategoria;
                            miovariabile.Sequenza = nuovoForm.Sequenza;
                            miovariabile.RecordCombo = nuovoForm.RecordCombo;
                            miovariabile.Obbligatorio = nuovoForm.Obbligatorio;
                            miovariabile.Condizioni = null;

                            miovariabile.OnChangeValue += Component_OnChangeValue;
                            rlContent.AddView(miovariabile, indexControl);
                            break;
                        }
                    case "FOTO":
                        {
                            // Photo copies ignore RiportaValoriPadre. State, note and level are
                            // always reset, and Foto is the empty string set on nuovoForm, so a
                            // copy never carries the source's picture.
                            FotoLayoutClass miovariabile = new FotoLayoutClass(rlContent.Context, rlContent.ChildCount + 1);
                            miovariabile.NomeControllo = nuovoForm.NomeControllo;
                            miovariabile.Tag = miovariabile.NomeControllo;
                            miovariabile.Id = rlContent.ChildCount + 1;
                            miovariabile.IDRiga = nuovoForm.IDRiga;
                            miovariabile.FKeyCheckList = nuovoForm.FKeyCheckList;
                            miovariabile.TipoControllo = nuovoForm.TipoControllo;
                            miovariabile.Stato = "NON CONTROLLATO";
                            miovariabile.DescrizioneGrande = nuovoForm.DescrizioneGrande;
                            miovariabile.DescrizionePiccola = nuovoForm.DescrizionePiccola;
                            miovariabile.Note = "";
                            miovariabile.Livello = 0;// Primo
                            miovariabile.FKeyMacroCategoria = nuovoForm.FKeyMacroCategoria;
                            miovariabile.Sequenza = nuovoForm.Sequenza;
                            miovariabile.Foto = nuovoForm.Foto;
                            miovariabile.Obbligatorio = nuovoForm.Obbligatorio;
                            miovariabile.Condizioni = null;

                            miovariabile.OnChangeValue += Component_OnChangeValue;
                            rlContent.AddView(miovariabile, indexControl);
                            break;
                        }
                    case "FIRMA":
                        {
                            // Signature copies follow the photo rules: they always start blank,
                            // whatever RiportaValoriPadre says.
                            FirmaLayoutClass miovariabile = new FirmaLayoutClass(rlContent.Context, rlContent.ChildCount + 1);
                            miovariabile.NomeControllo = nuovoForm.NomeControllo;
                            miovariabile.Tag = miovariabile.NomeControllo;
                            miovariabile.Id = rlContent.ChildCount + 1;
                            miovariabile.IDRiga = nuovoForm.IDRiga;
                            miovariabile.FKeyCheckList = nuovoForm.FKeyCheckList;
                            miovariabile.TipoControllo = nuovoForm.TipoControllo;
                            miovariabile.Stato = "NON CONTROLLATO";
                            miovariabile.DescrizioneGrande = nuovoForm.DescrizioneGrande;
                            miovariabile.DescrizionePiccola = nuovoForm.DescrizionePiccola;
                            miovariabile.Note = "";
                            miovariabile.Livello = 0;// Primo
                            miovariabile.FKeyMacroCategoria = nuovoForm.FKeyMacroCategoria;
                            miovariabile.Sequenza = nuovoForm.Sequenza;
                            miovariabile.Foto = nuovoForm.Foto;
                            miovariabile.Obbligatorio = nuovoForm.Obbligatorio;
                            miovariabile.Condizioni = null;

                            miovariabile.OnChangeValue += Component_OnChangeValue;
                            rlContent.AddView(miovariabile, indexControl);
                            break;
                        }
                    case "BARCODE":
                        {
                            // Barcode copies use the Application object like in DisegnaInterfaccia
                            // and follow the flag for state, note and level.
                            BarcodeLayoutClass miovariabile = new BarcodeLayoutClass(rlContent.Context, rlContent.ChildCount + 1, act.Application);
                            miovariabile.NomeControllo = nuovoForm.NomeControllo;
                            miovariabile.Tag = miovariabile.NomeControllo;
                            miovariabile.Id = rlContent.ChildCount + 1;
                            miovariabile.IDRiga = nuovoForm.IDRiga;
                            miovariabile.FKeyCheckList = nuovoForm.FKeyCheckList;
                            miovariabile.TipoControllo = nuovoForm.TipoControllo;
                            if (RiportaValoriPadre == true) miovariabile.Stato = nuovoForm.Stato; else miovariabile.Stato = "NON CONTROLLATO";
                            if (RiportaValoriPadre == true) miovariabile.Note = nuovoForm.Note != null ? nuovoForm.Note : ""; else miovariabile.Note = "";
                            if (RiportaValoriPadre == true) miovariabile.Livello = nuovoForm.Livello <= 0 ? 0 : nuovoForm.Livello; else miovariabile.Livello = 0;// Primo
                            miovariabile.DescrizioneGrande = nuovoForm.DescrizioneGrande;
                            miovariabile.DescrizionePiccola = nuovoForm.DescrizionePiccola;
                            miovariabile.FKeyMacroCategoria = nuovoForm.FKeyMacroCategoria;
                            miovariabile.Sequenza = nuovoForm.Sequenza;
                            miovariabile.Obbligatorio = nuovoForm.Obbligatorio;
                            miovariabile.Condizioni = null;

                            miovariabile.OnChangeValue += Component_OnChangeValue;
                            rlContent.AddView(miovariabile, indexControl);
                            break;
                        }
                }

                // This loop assumes Sequenza runs 1..n with no gaps, so that position y holds
                // Sequenza y+1. Example: rows 1,2,3,4 and source Sequenza 2 give a copy with
                // Sequenza 3; y starts at 2, turning 3 and 4 into 4 and 5. With the copy added,
                // the values are 1,2,4,5,3, which sort to 1..5.
                for (int y = nuovoForm.Sequenza - 1; y < cklDataset.CheckListDetails.Count; y++)
                {
                    cklDataset.CheckListDetails[y].Sequenza = cklDataset.CheckListDetails[y].Sequenza + 1;
                }
                // The new record is appended at the end of the list, out of Sequenza order. Each
                // method here sorts the list again before it relies on positions.
                cklDataset.CheckListDetails.Add(nuovoForm);
            }
            catch (Exception err)
            {
                // As in DisegnaInterfaccia, the error is only shown in a toast. Work done before
                // the failure, such as writing values into the source or inserting the view, is
                // not undone.
                Toast.MakeText(act, "Aggiunta controllo ..." + err.Message, ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Removes the row whose IDRiga equals idRiga together with its view, found through the
        /// row's NomeControllo tag, and then closes the gap in Sequenza. Failures, including an
        /// unknown idRiga, end in a toast.
        /// </summary>
        static public void EliminaControllo(CheckListDataset cklDataset, string idRiga, LinearLayout rlContent, Activity act, int indexControl, bool RiportaValoriPadre = false, EditValueComponent values = null)
        {
            try
            {
                // Sorting aligns list positions with Sequenza for the renumbering loop below.
                cklDataset.CheckListDetails = cklDataset.CheckListDetails.OrderBy(o => o.Sequenza).ToList();
                RecordDettaglioClass FormBase = cklDataset.CheckListDetails.Where(x => x.IDRiga == idRiga).FirstOrDefault();
                // The view is found by the row's NomeControllo tag, the same key
                // DisegnaInterfaccia and DuplicaControllo assign, so only a view built by these
                // methods is found this way.
                View myView = rlContent.FindViewWithTag(FormBase.NomeControllo);
                rlContent.RemoveView(myView);
                // This loop relies on the same 1..n numbering as in DuplicaControllo. Example:
                // rows 1..5 and removing Sequenza 3; y starts at 3, so the rows at positions 3 and
                // 4 go from 4 and 5 to 3 and 4, giving 1,2,3,4 after the removal.
                for (int y = FormBase.Sequenza; y < cklDataset.CheckListDetails.Count; y++)
                {
                    cklDataset.CheckListDetails[y].Sequenza = cklDataset.CheckListDetails[y].Sequenza - 1;
                }
                // The removal comes after renumbering. Removing first would shift the positions
                // the loop uses by one.
                cklDataset.CheckListDetails.Remove(FormBase);
            }
            catch (Exception err)
            {
                // The toast reports the failure with the same wording as the insertion methods.
                // Steps completed before the exception, such as removing the view, are not
                // reversed.
                Toast.MakeText(act, "Aggiunta controllo ..." + err.Message, ToastLength.Long).Show();
            }
        }
        /// <summary>
        /// Photo-specific copy of a row. It builds the new record the same way DuplicaControllo
        /// does, always inserts a blank FotoLayoutClass at indexControl, shifts later rows and
        /// returns the new view's Id. The view is a photo view whatever the source's TipoControllo,
        /// while the record keeps the source's type. There is no try/catch, so an unknown idRiga or
        /// a failing insert throws to the caller.
        /// </summary>
        static public int DuplicaFoto(CheckListDataset cklDataset, string idRiga, LinearLayout rlContent, Activity act, int indexControl, bool RiportaValoriPadre = false, EditValueComponent values = null)
        {
            // Sorting aligns positions with Sequenza, as the shifting loop at the end requires.
            cklDataset.CheckListDetails = cklDataset.CheckListDetails.OrderBy(o => o.Sequenza).ToList();
            RecordDettaglioClass FormBase = cklDataset.CheckListDetails.Where(x => x.IDRiga == idRiga).FirstOrDefault();

            // The edited values are written into the source record first. Here they cover state,
            // note and selection but not Livello, unlike DuplicaControllo.
            if (values != null)
            {
                FormBase.Stato = values.Stato;
                FormBase.Note = values.Note;
                FormBase.ValoreCombo = values.ValoreCombo;
                FormBase.Stato = values.Stato;
            }

            RecordDettaglioClass nuovoForm = new RecordDettaglioClass();
            nuovoForm.NomeControllo = Guid.NewGuid().ToString();
            nuovoForm.IDRiga = Guid.NewGuid().ToString();
            nuovoForm.FKeyCheckList = FormBase.FKeyCheckList;
            nuovoForm.TipoControllo = FormBase.TipoControllo;
            nuovoForm.Stato = FormBase.Stato;
            nuovoForm.DescrizioneGrande = FormBase.DescrizioneGrande != null ? FormBase.DescrizioneGrande : "";
            nuovoForm.DescrizionePiccola = FormBase.DescrizionePiccola != null ? FormBase.DescrizionePiccola : "";
            nuovoForm.Note = FormBase.Note;
            nuovoForm.Livello = FormBase.Livello;
            nuovoForm.Foto = "";
            nuovoForm.FKeyMacroCategoria = FormBase.FKeyMacroCategoria != null ? FormBase.FKeyMacroCategoria : "";
            // The copy goes directly after its source, so a source at Sequenza 6 gives Sequenza 7.
            nuovoForm.Sequenza = FormBase.Sequenza + 1;
            nuovoForm.RecordCombo = FormBase.RecordCombo;
            nuovoForm.ValoreCombo = FormBase.ValoreCombo;
            nuovoForm.Obbligatorio = FormBase.Obbligatorio;
            nuovoForm.Condizione = null;
            nuovoForm.Visibilità = true;
            nuovoForm.Abilitazione = false;
            nuovoForm.isNewFromMobile = true;
            nuovoForm.ControlloAssociato = "";
            nuovoForm.AttesaRisposta = "";
            nuovoForm.MaxLenght = FormBase.MaxLenght;
            try
            {
                nuovoForm.MappingRit = FormBase.MappingRit;
                nuovoForm.MappingFL = FormBase.MappingFL;
                nuovoForm.IndiceCriticita = FormBase.IndiceCriticita;
            }
            catch (Exception) { }

            // The view's constructor and Id both use ChildCount + 1 taken before insertion, the
            // same convention as the other builders.
            FotoLayoutClass miovariabile = new FotoLayoutClass(rlContent.Context, rlContent.ChildCount + 1);
            miovariabile.NomeControllo = nuovoForm.NomeControllo;
            miovariabile.Tag = miovariabile.NomeControllo;
            miovariabile.Id = rlContent.ChildCount + 1;
            miovariabile.IDRiga = nuovoForm.IDRiga;
            miovariabile.FKeyCheckList = nuovoForm.FKeyCheckList;
            miovariabile.TipoControllo = nuovoForm.TipoControllo;
            // The view always starts blank, while the record still holds the source's Stato, Note
            // and Livello until UpdateRecord overwrites Stato and Foto from the view.
            miovariabile.Stato = "NON CONTROLLATO";
            miovariabile.DescrizioneGrande = nuovoForm.DescrizioneGrande;
            miovariabile.DescrizionePiccola = nuovoForm.DescrizionePiccola;
            miovariabile.Note = "";
            miovariabile.Livello = 0;// Primo
            miovariabile.FKeyMacroCategoria = nuovoForm.FKeyMacroCategoria;
            miovariabile.Sequenza = nuovoForm.Sequenza;
            miovariabile.Foto = nuovoForm.Foto;
            miovariabile.Obbligatorio = nuovoForm.Obbligatorio;
            miovariabile.Condizioni = null;

            miovariabile.OnChangeValue += Component_OnChangeValue;
            // The view is inserted at the caller's position, which is independent of the Sequenza
            // just computed.
            rlContent.AddView(miovariabile, indexControl);

            // The same 1..n assumption applies here: rows after the source move up by one, making
            // room for the copy's Sequenza.
            for (int y = nuovoForm.Sequenza - 1; y < cklDataset.CheckListDetails.Count; y++)
            {
                cklDataset.CheckListDetails[y].Sequenza = cklDataset.CheckListDetails[y].Sequenza + 1;
            }
            cklDataset.CheckListDetails.Add(nuovoForm);
            // The returned Id was taken as ChildCount + 1 before insertion and does not depend on
            // indexControl: for example, with 7 children the copy gets and returns 8.
            return miovariabile.Id;
        }

        /// <summary>
        /// Copies the current answers from each view back into its record, finding the view by Tag
        /// equal to NomeControllo, and recomputes ErroreObbligatorio. Each handled row must have a
        /// view of the class matching its TipoControllo, or the cast or the next property read
        /// throws, and nothing here catches that. LABEL rows and unknown types are skipped. The
        /// list is not sorted here, so the records are processed in their current list order.
        /// </summary>
        static public void UpdateRecord(CheckListDataset cklDataset, Activity act)
        {
            // The host layout depends on the activity's type. For any other activity rlContent
            // stays null, so the first handled row makes the lookup throw.
            LinearLayout rlContent = null;
            if (act is MainActivity)
            {
                rlContent = act.FindViewById<LinearLayout>(Resource.Id.rlHost);
            }
            // Both checks are plain ifs. An activity that is both types would end with the sub
            // form host, since that check runs second.
            if (act is SubFormActivity)
            {
                rlContent = act.FindViewById<LinearLayout>(Resource.Id.rlHostSubForm);
            }

            //PER CICLARE RECORD
            for (int i = 0; i < cklDataset.CheckListDetails.Count; i++)
            {
                //UPDATE RECORD PER TIPOLOGIA RECORD
                switch (cklDataset.CheckListDetails[i].TipoControllo)
                {
                    // MULTI_SELECT and COMBO read the selection from ValoreCombo, with null turned
                    // into the empty string, while the state is copied as it is.
                    case "MULTI_SELECT":
                        {
                            // The hard cast ties the record's type to the view class made by
                            // DisegnaInterfaccia or DuplicaControllo. A view of another class
                            // carrying the same tag raises an InvalidCastException.
                            MultiSelectLayoutClass componenteTipizzato = (MultiSelectLayoutClass)rlContent.FindViewWithTag(cklDataset.CheckListDetails[i].NomeControllo);
                            cklDataset.CheckListDetails[i].Stato = componenteTipizzato.Stato;
                            cklDataset.CheckListDetails[i].ValoreCombo = componenteTipizzato.ValoreCombo != null ? componenteTipizzato.ValoreCombo : "";
                            // A visible mandatory row still at "NON CONTROLLATO" gets the error
                            // flag, and a visible optional row keeps whatever flag it had.
                            // Example: a mandatory row with state "PROBLEMA" is answered, so its
                            // flag becomes false.
                            if (cklDataset.CheckListDetails[i].Visibilità)
                            {
                                if (cklDataset.CheckListDetails[i].Obbligatorio)
                                {
                                    // The comparison is exact and case-sensitive, so only the
                                    // literal "NON CONTROLLATO" counts as unanswered. An empty or
                                    // null state does not raise the error.
                                    if (cklDataset.CheckListDetails[i].Stato == "NON CONTROLLATO")
                                    {
                                        cklDataset.CheckListDetails[i].ErroreObbligatorio = true;
                                    }
                                    else
                                    {
                                        cklDataset.CheckListDetails[i].ErroreObbligatorio = false;
                                    }
                                }
                            }
                            else
                            {
                                // A hidden row is always cleared, so a condition that hides a row
                                // also lifts its requirement for CheckObbligatori.
                                cklDataset.CheckListDetails[i].ErroreObbligatorio = false;
                            }
                            break;
                        }
                    case "SI_NO":
                        {
                            // For SI_NO, text, number, date, YES_NO and barcode rows, the answer
                            // is read from the view's Note, with null turned into the empty
                            // string, and only Stato and Note are synced.
                            SI_NOLayoutClass componenteTipizzato = (SI_NOLayoutClass)rlContent.FindViewWithTag(cklDataset.CheckListDetails[i].NomeControllo);
                            cklDataset.CheckListDetails[i].Stato = componenteTipizzato.Stato;
                            cklDataset.CheckListDetails[i].Note = componenteTipizzato.Note != null ? componenteTipizzato.Note : "";
                            if (cklDataset.CheckListDetails[i].Visibilità)
                            {
                                if (cklDataset.CheckListDetails[i].Obbligatorio)
                                {
                                    if (cklDataset.CheckListDetails[i].Stato == "NON CONTROLLATO")
                                    {
                                        cklDataset.CheckListDetails[i].ErroreObbligatorio = true;
                                    }
                                    else
                                    {
                                        cklDataset.CheckListDetails[i].ErroreObbligatorio = false;
                                    }
                                }
                            }
                            else
                            {
                                cklDataset.CheckListDetails[i].ErroreObbligatorio = false;
                            }
                            break;
                        }
                    case "TEXT_CONTROL":
                        {
                            // The state is read in the same statement line as the lookup; the
                            // effect is the same as in the other cases.
                            TextLayoutClass componenteTipizzato = (TextLayoutClass)rlContent.FindViewWithTag(cklDataset.CheckListDetails[i].NomeControllo); cklDataset.CheckListDetails[i].Stato = componenteTipizzato.Stato;
                            cklDataset.CheckListDetails[i].Note = componenteTipizzato.Note != null ? componenteTipizzato.Note : "";
                            if (cklDataset.CheckListDetails[i].Visibilità)
                            {
                                if (cklDataset.CheckListDetails[i].Obbligatorio)
                                {
                                    if (cklDataset.CheckListDetails[i].Stato == "NON CONTROLLATO")
                                    {
                                        cklDataset.CheckListDetails[i].ErroreObbligatorio = true;
                                    }
                                    else
                                    {
                                        cklDataset.CheckListDetails[i].ErroreObbligatorio = false;
                                    }
                                }
                            }
                            else
                            {
                                cklDataset.CheckListDetails[i].ErroreObbligatorio = false;
                            }
                            break;
                        }
                    case "NUM_CONTROL":
                        {
                            NumLayoutClass componenteTipizzato = (NumLayoutClass)rlContent.FindViewWithTag(cklDataset.CheckListDetails[i].NomeControllo); cklDataset.CheckListDetails[i].Stato = componenteTipizzato.Stato;
                            cklDataset.CheckListDetails[i].Note = componenteTipizzato.Note != null ? componenteTipizzato.Note : "";
                            if (cklDataset.CheckListDetails[i].Visibilità)
                            {
                                if (cklDataset.CheckListDetails[i].Obbligatorio)
                                {
                                    if (cklDataset.CheckListDetails[i].Stato == "NON CONTROLLATO")
                                    {
                                        cklDataset.CheckListDetails[i].ErroreObbligatorio = true;
                                    }
                                    else
                                    {
                                        cklDataset.CheckListDetails[i].ErroreObbligatorio = false;
                                    }
                                }
                            }
                            else
                            {
                                cklDataset.CheckListDetails[i].ErroreObbligatorio = false;
                            }
                            break;
                        }
                    case "DATA_CONTROL":
                        {
                            DataLayoutClass componenteTipizzato = (DataLayoutClass)rlContent.FindViewWithTag(cklDataset.CheckListDetails[i].NomeControllo); cklDataset.CheckListDetails[i].Stato = componenteTipizzato.Stato;
                            cklDataset.CheckListDetails[i].Note = componenteTipizzato.Note != null ? componenteTipizzato.Note : "";
                            if (cklDataset.CheckListDetails[i].Visibilità)
                            {
                                if (cklDataset.CheckListDetails[i].Obbligatorio)
                                {
                                    if (cklDataset.CheckListDetails[i].Stato == "NON CONTROLLATO")
                                    {
                                        cklDataset.CheckListDetails[i].ErroreObbligatorio = true;
                                    }
                                    else
                                    {
                                        cklDataset.CheckListDetails[i].ErroreObbligatorio = false;
                                    }
                                }
                            }
                            else
                            {
                                cklDataset.CheckListDetails[i].ErroreObbligatorio = false;
                            }
                            break;
                        }
                    case "YES_NO":
                        {
                            // A YES_NO row syncs state and note, but not Livello, even though
                            // DuplicaControllo gives its view a level.
                            YesNoCheckLayoutClass componenteTipizzato = (YesNoCheckLayoutClass)rlContent.FindViewWithTag(cklDataset.CheckListDetails[i].NomeControllo);
                            cklDataset.CheckListDetails[i].Stato = componenteTipizzato.Stato;
                            cklDataset.CheckListDetails[i].Note = componenteTipizzato.Note != null ? componenteTipizzato.Note : "";
                            if (cklDataset.CheckListDetails[i].Visibilità)
                            {
                                if (cklDataset.CheckListDetails[i].Obbligatorio)
                                {
                                    if (cklDataset.CheckListDetails[i].Stato == "NON CONTROLLATO")
                                    {
                                        cklDataset.CheckListDetails[i].ErroreObbligatorio = true;
                                    }
                                    else
                                    {
                                        cklDataset.CheckListDetails[i].ErroreObbligatorio = false;
                                    }
                                }
                            }
                            else
                            {
                                cklDataset.CheckListDetails[i].ErroreObbligatorio = false;
                            }
                            break;
                        }
                    case "YES_NO_LEVEL":
                        {
                            // YES_NO_LEVEL is the only type whose state is null-checked here and
                            // whose Livello is read back into the record.
                            YesNoCheckLayoutLevelClass componenteTipizzato = (YesNoCheckLayoutLevelClass)rlContent.FindViewWithTag(cklDataset.CheckListDetails[i].NomeControllo);
                            // A null view state becomes the empty string. Because "" is not "NON
                            // CONTROLLATO", such a row never raises the mandatory error.
                            cklDataset.CheckListDetails[i].Stato = componenteTipizzato.Stato != null ? componenteTipizzato.Stato : "";
                            cklDataset.CheckListDetails[i].Note = componenteTipizzato.Note != null ? componenteTipizzato.Note : "";
                            cklDataset.CheckListDetails[i].Livello = componenteTipizzato.Livello;
                            if (cklDataset.CheckListDetails[i].Visibilità)
                            {
                                if (cklDataset.CheckListDetails[i].Obbligatorio)
                                {
                                    if (cklDataset.CheckListDetails[i].Stato == "NON CONTROLLATO")
                                    {
                                        cklDataset.CheckListDetails[i].ErroreObbligatorio = true;
                                    }
                                    else
                                    {
                                        cklDataset.CheckListDetails[i].ErroreObbligatorio = false;
                                    }
                                }
                            }
                            else
                            {
                                cklDataset.CheckListDetails[i].ErroreObbligatorio = false;
                            }
                            break;
                        }
                    case "COMBO":
                        {
                            // The combo's selected value is copied back through ValoreCombo, and a
                            // null selection becomes the empty string.
                            ComboBoxLayoutClass componenteTipizzato = (ComboBoxLayoutClass)rlContent.FindViewWithTag(cklDataset.CheckListDetails[i].NomeControllo);
                            cklDataset.CheckListDetails[i].Stato = componenteTipizzato.Stato;
                            cklDataset.CheckListDetails[i].ValoreCombo = componenteTipizzato.ValoreCombo != null ? componenteTipizzato.ValoreCombo : "";
                            if (cklDataset.CheckListDetails[i].Visibilità)
                            {
                                if (cklDataset.CheckListDetails[i].Obbligatorio)
                                {
                                    if (cklDataset.CheckListDetails[i].Stato == "NON CONTROLLATO")
                                    {
                                        cklDataset.CheckListDetails[i].ErroreObbligatorio = true;
                                    }
                                    else
                                    {
                                        cklDataset.CheckListDetails[i].ErroreObbligatorio = false;
                                    }
                                }
                            }
                            else
                            {
                                cklDataset.CheckListDetails[i].ErroreObbligatorio = false;
                            }
                            break;
                        }
                    case "FOTO":
                        {
                            // Photo and signature views return their content through Foto, which
                            // is copied without a null check.
                            FotoLayoutClass componenteTipizzato = (FotoLayoutClass)rlContent.FindViewWithTag(cklDataset.CheckListDetails[i].NomeControllo);
                            cklDataset.CheckListDetails[i].Stato = componenteTipizzato.Stato;
                            cklDataset.CheckListDetails[i].Foto = componenteTipizzato.Foto;
                            if (cklDataset.CheckListDetails[i].Visibilità)
                            {
                                if (cklDataset.CheckListDetails[i].Obbligatorio)
                                {
                                    if (cklDataset.CheckListDetails[i].Stato == "NON CONTROLLATO")
                                    {
                                        cklDataset.CheckListDetails[i].ErroreObbligatorio = true;
                                    }
                                    else
                                    {
                                        cklDataset.CheckListDetails[i].ErroreObbligatorio = false;
                                    }
                                }
                            }
                            else
                            {
                                cklDataset.CheckListDetails[i].ErroreObbligatorio = false;
                            }
                            break;
                        }
                    case "FIRMA":
                        {
                            // Signature rows follow the photo rules: only state and Foto are
                            // synced.
                            FirmaLayoutClass componenteTipizzato = (FirmaLayoutClass)rlContent.FindViewWithTag(cklDataset.CheckListDetails[i].NomeControllo);
                            cklDataset.CheckListDetails[i].Stato = componenteTipizzato.Stato;
                            cklDataset.CheckListDetails[i].Foto = componenteTipizzato.Foto;
                            if (cklDataset.CheckListDetails[i].Visibilità)
                            {
                                if (cklDataset.CheckListDetails[i].Obbligatorio)
                                {
                                    if (cklDataset.CheckListDetails[i].Stato == "NON CONTROLLATO")
                                    {
                                        cklDataset.CheckListDetails[i].ErroreObbligatorio = true;
                                    }
                                    else
                                    {
                                        cklDataset.CheckListDetails[i].ErroreObbligatorio = false;
                                    }
                                }
                            }
                            else
                            {
                                cklDataset.CheckListDetails[i].ErroreObbligatorio = false;
                            }
                            break;
                        }
                    case "BARCODE":
                        {
                            // Barcode rows read their answer from Note, like the text-based types.
                            BarcodeLayoutClass componenteTipizzato = (BarcodeLayoutClass)rlContent.FindViewWithTag(cklDataset.CheckListDetails[i].NomeControllo);
                            cklDataset.CheckListDetails[i].Stato = componenteTipizzato.Stato;
                            cklDataset.CheckListDetails[i].Note = componenteTipizzato.Note != null ? componenteTipizzato.Note : "";
                            if (cklDataset.CheckListDetails[i].Visibilità)
                            {
                                if (cklDataset.CheckListDetails[i].Obbligatorio)
                                {
                                    if (cklDataset.CheckListDetails[i].Stato == "NON CONTROLLATO")
                                    {
                                        cklDataset.CheckListDetails[i].ErroreObbligatorio = true;
                                    }
                                    else
                                    {
                                        cklDataset.CheckListDetails[i].ErroreObbligatorio = false;
                                    }
                                }
                            }
                            else
                            {
                                cklDataset.CheckListDetails[i].ErroreObbligatorio = false;
                            }
                            break;
                        }
                    case "SUB_FORM":
                        {
                            // A SUB_FORM row takes both its state and its whole SubForm from the
                            // view. This is also how a sub form copy made by DuplicaControllo
                            // reaches its record.
                            SubFormLayoutClass componenteTipizzato = (SubFormLayoutClass)rlContent.FindViewWithTag(cklDataset.CheckListDetails[i].NomeControllo);
                            cklDataset.CheckListDetails[i].Stato = componenteTipizzato.Stato;
                            cklDataset.CheckListDetails[i].SubForm = componenteTipizzato.SubForm;

                            // This case has no else branch, so a hidden sub form row keeps the
                            // flags it had before.
                            if (cklDataset.CheckListDetails[i].Visibilità)
                            {
                                // Inner mandatory rows are flagged by state alone, regardless of
                                // their Visibilità. Inner optional rows keep their previous flags.
                                foreach (RecordDettaglioClass item in cklDataset.CheckListDetails[i].SubForm.CheckListDetails)
                                {
                                    if (item.Obbligatorio)
                                    {
                                        if (item.Stato == "NON CONTROLLATO")
                                        {
                                            item.ErroreObbligatorio = true;
                                        }
                                        else
                                        {
                                            item.ErroreObbligatorio = false;
                                        }
                                    }
                                }
                                // CheckObbligatori counts only visible flagged inner rows. Inner
                                // rows hidden by SettaStatoRecordSUBPerCondizioni therefore do not
                                // make the sub form row fail.
                                cklDataset.CheckListDetails[i].ErroreObbligatorio = CheckObbligatori(componenteTipizzato.SubForm);
                                // The row's Obbligatorio is overwritten with the computed error,
                                // so the sub form row counts as mandatory exactly while one of its
                                // visible inner rows is unanswered. For example, one visible
                                // mandatory inner row left "NON CONTROLLATO" makes both flags
                                // true.
                                cklDataset.CheckListDetails[i].Obbligatorio = cklDataset.CheckListDetails[i].ErroreObbligatorio;
                                // The view receives the same value, so the record and the view
                                // agree until the next UpdateRecord call.
                                componenteTipizzato.Obbligatorio = cklDataset.CheckListDetails[i].Obbligatorio;
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Answers whether any visible row still carries ErroreObbligatorio. Rows (error, visible)
        /// and (error, hidden) give true because of the first; an empty list, or only hidden
        /// flagged rows, give false. It reads the stored flags only, so UpdateRecord has to run
        /// first for them to reflect the views.
        /// </summary>
        static public bool CheckObbligatori(CheckListDataset cklDataset)
        {
            // A row must satisfy both conditions to be counted; a flagged but hidden row is
            // ignored.
            int cnt = cklDataset.CheckListDetails.Where(x => (x.ErroreObbligatorio == true) && (x.Visibilità == true)).Count();

            if (cnt > 0)
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// Reduces the visible rows to one overall state with the priority "PROBLEMA", then "NON
        /// CONTROLLATO", then "EVASO". Example: visible states EVASO, NON CONTROLLATO and PROBLEMA
        /// give "PROBLEMA"; a hidden PROBLEMA row plus a visible EVASO row gives "EVASO". An empty
        /// list, or one with only hidden rows, gives "EVASO", because both counts are zero. States
        /// are compared exactly and case-sensitively.
        /// </summary>
        static public string GetStato(CheckListDataset cklDataset)
        {
            // The initial value is always replaced by one of the three branches below.
            string Stato = "NON CONTROLLATO";

            // Both counts skip hidden rows, so a condition that hides an unanswered row lets the
            // checklist reach "EVASO". Any state other than the two counted ones, such as the
            // empty string, counts as neither.
            int cntNO = cklDataset.CheckListDetails.Where(x => ((x.Stato == "NON CONTROLLATO") && (x.Visibilità == true))).Count();
            int cntPr = cklDataset.CheckListDetails.Where(x => ((x.Stato == "PROBLEMA") && (x.Visibilità == true))).Count();

            // A single visible problem outweighs any number of unanswered rows.
            if (cntPr > 0)
            {
                Stato = "PROBLEMA";
            }
            else
            {
                // Without problems, one visible unanswered row is enough to keep the checklist
                // "NON CONTROLLATO".
                if (cntNO > 0)
                {
                    Stato = "NON CONTROLLATO";
                }
                else
                {
                    Stato = "EVASO";
                }
            }
            return Stato;


        }

        /// <summary>
        /// Applies each view's condition to its visibility, and for photo and signature also to
        /// Enabled. It mirrors the result into the matching record's Visibilità or Abilitazione.
        /// Views are handled in layout order, and each condition is evaluated by the parser against
        /// the current views in rlContent. A null layout does nothing.
        /// </summary>
        static public void SettaStatoComponentiPerCondizioni(CheckListDataset cklDataset, Activity act, LinearLayout rlContent)
        {

            #region Ciclo righe visualizzate per settare visibilità e abilitazione
            // The records in cklDataset are only updated through the views found here. A record
            // whose view is not a child of rlContent keeps its current Visibilità and
            // Abilitazione.
            if (rlContent != null)
            {
                // Only the direct children are walked, by index. Views nested inside a child are
                // not visited by this loop.
                for (int i = 0; i < rlContent.ChildCount; i++)
                {
                    // Each child is tested against the view classes with separate ifs. Children of
                    // any other class are left untouched.
                    View view = rlContent.GetChildAt(i);

                    if (view is MultiSelectLayoutClass)
                    {
                        MultiSelectLayoutClass ComponenteTipizzato = ((MultiSelectLayoutClass)view);

                        // The record is looked up by IDRiga. List.Find returns the first match or
                        // null, and with null only the view is changed.
                        RecordDettaglioClass item = cklDataset.CheckListDetails.Find(r => r.IDRiga == ComponenteTipizzato.IDRiga);

                        // A condition object whose Condizioni list is empty counts as no
                        // condition, so the view is made visible.
                        if (ComponenteTipizzato.Condizioni != null && ComponenteTipizzato.Condizioni.Condizioni.Count > 0)
                        {
                            // A new parser is created for each view. ParseCondition receives the
                            // whole layout rather than this view alone.
                            ConditionalRecordParser parser = new ConditionalRecordParser();

                            // Only the two visibility actions are handled for this view class. Any
                            // other Azione leaves both the view and the record as they were.
                            switch (ComponenteTipizzato.Condizioni.Azione)
                            {
                                case Azioni.VISIBILITA_ON:
                                    //SE CONDIZIONE SODDISFATTA LA MOSTRA ALTRIMENTI LA NASCONDE
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        // Visible and Gone are used, never Invisible, so a hidden
                                        // control also gives up its space in the layout.
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    break;
                                // This action inverts VISIBILITA_ON. For example, a condition that
                                // holds gives Gone and Visibilità false.
                                case Azioni.VISIBILITA_OFF:
                                    //SE CONDIZIONE SODDISFATTA LA NASCONDE ALTRIMENTI LA MOSTRA
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // With no usable condition the view is forced visible on every pass,
                            // which also undoes any earlier hide.
                            ComponenteTipizzato.Visibility = ViewStates.Visible;
                            if (item != null)
                            {
                                item.Visibilità = true;
                            }
                        }
                    }
                    // For labels and sub forms the record is looked up inside each branch instead
                    // of up front; the resulting view and record state is the same as for the
                    // other classes.
                    if (view is LABELLayoutClass)
                    {
                        LABELLayoutClass ComponenteTipizzato = ((LABELLayoutClass)view);

                        // The record stays null until a branch looks it up, and every branch below
                        // does so before writing Visibilità.
                        RecordDettaglioClass item = null;
                        if (ComponenteTipizzato.Condizioni != null && ComponenteTipizzato.Condizioni.Condizioni.Count > 0)
                        {
                            ConditionalRecordParser parser = new ConditionalRecordParser();

                            switch (ComponenteTipizzato.Condizioni.Azione)
                            {
                                case Azioni.VISIBILITA_ON:
                                    //SE CONDIZIONE SODDISFATTA LA MOSTRA ALTRIMENTI LA NASCONDE
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        item = cklDataset.CheckListDetails.Find(r => r.IDRiga == ComponenteTipizzato.IDRiga);
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        item = cklDataset.CheckListDetails.Find(r => r.IDRiga == ComponenteTipizzato.IDRiga);
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    break;
                                case Azioni.VISIBILITA_OFF:
                                    //SE CONDIZIONE SODDISFATTA LA NASCONDE ALTRIMENTI LA MOSTRA
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        item = cklDataset.CheckListDetails.Find(r => r.IDRiga == ComponenteTipizzato.IDRiga);
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        item = cklDataset.CheckListDetails.Find(r => r.IDRiga == ComponenteTipizzato.IDRiga);
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            ComponenteTipizzato.Visibility = ViewStates.Visible;
                            item = cklDataset.CheckListDetails.Find(r => r.IDRiga == ComponenteTipizzato.IDRiga);
                            if (item != null)
                            {
                                item.Visibilità = true;
                            }
                        }
                    }
                    // SI_NO views follow the same visibility-only rules as multi-select views.
                    if (view is SI_NOLayoutClass)
                    {
                        SI_NOLayoutClass ComponenteTipizzato = ((SI_NOLayoutClass)view);

                        RecordDettaglioClass item = cklDataset.CheckListDetails.Find(r => r.IDRiga == ComponenteTipizzato.IDRiga);

                        if (ComponenteTipizzato.Condizioni != null && ComponenteTipizzato.Condizioni.Condizioni.Count > 0)
                        {
                            ConditionalRecordParser parser = new ConditionalRecordParser();
                            switch (ComponenteTipizzato.Condizioni.Azione)
                            {
                                case Azioni.VISIBILITA_ON:
                                    //SE CONDIZIONE SODDISFATTA LA MOSTRA ALTRIMENTI LA NASCONDE
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    break;
                                case Azioni.VISIBILITA_OFF:
                                    //SE CONDIZIONE SODDISFATTA LA NASCONDE ALTRIMENTI LA MOSTRA
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            ComponenteTipizzato.Visibility = ViewStates.Visible;
                            if (item != null)
                            {
                                item.Visibilità = true;
                            }
                        }
                    }
                    // Text views handle only the two visibility actions; an enablement action does
                    // nothing for them.
                    if (view is TextLayoutClass)
                    {
                        TextLayoutClass ComponenteTipizzato = ((TextLayoutClass)view);

                        RecordDettaglioClass item = cklDataset.CheckListDetails.Find(r => r.IDRiga == ComponenteTipizzato.IDRiga);

                        if (ComponenteTipizzato.Condizioni != null && ComponenteTipizzato.Condizioni.Condizioni.Count > 0)
                        {
                            ConditionalRecordParser parser = new ConditionalRecordParser();

                            switch (ComponenteTipizzato.Condizioni.Azione)
                            {
                                case Azioni.VISIBILITA_ON:
                                    //SE CONDIZIONE SODDISFATTA LA MOSTRA ALTRIMENTI LA NASCONDE
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    break;
                                case Azioni.VISIBILITA_OFF:
                                    //SE CONDIZIONE SODDISFATTA LA NASCONDE ALTRIMENTI LA MOSTRA
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            ComponenteTipizzato.Visibility = ViewStates.Visible;
                            if (item != null)
                            {
                                item.Visibilità = true;
                            }
                        }
                    }
                    // Number views follow the same visibility-only rules.
                    if (view is NumLayoutClass)
                    {
                        NumLayoutClass ComponenteTipizzato = ((NumLayoutClass)view);

                        RecordDettaglioClass item = cklDataset.CheckListDetails.Find(r => r.IDRiga == ComponenteTipizzato.IDRiga);

                        if (ComponenteTipizzato.Condizioni != null && ComponenteTipizzato.Condizioni.Condizioni.Count > 0)
                        {
                            ConditionalRecordParser parser = new ConditionalRecordParser();

                            switch (ComponenteTipizzato.Condizioni.Azione)
                            {
                                case Azioni.VISIBILITA_ON:
                                    //SE CONDIZIONE SODDISFATTA LA MOSTRA ALTRIMENTI LA NASCONDE
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    break;
                                case Azioni.VISIBILITA_OFF:
                                    //SE CONDIZIONE SODDISFATTA LA NASCONDE ALTRIMENTI LA MOSTRA
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            ComponenteTipizzato.Visibility = ViewStates.Visible;
                            if (item != null)
                            {
                                item.Visibilità = true;
                            }
                        }
                    }
                    // Date views follow the same visibility-only rules.
                    if (view is DataLayoutClass)
                    {
                        DataLayoutClass ComponenteTipizzato = ((DataLayoutClass)view);

                        RecordDettaglioClass item = cklDataset.CheckListDetails.Find(r => r.IDRiga == ComponenteTipizzato.IDRiga);

                        if (ComponenteTipizzato.Condizioni != null && ComponenteTipizzato.Condizioni.Condizioni.Count > 0)
                        {
                            ConditionalRecordParser parser = new ConditionalRecordParser();

                            switch (ComponenteTipizzato.Condizioni.Azione)
                            {
                                case Azioni.VISIBILITA_ON:
                                    //SE CONDIZIONE SODDISFATTA LA MOSTRA ALTRIMENTI LA NASCONDE
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    break;
                                case Azioni.VISIBILITA_OFF:
                                    //SE CONDIZIONE SODDISFATTA LA NASCONDE ALTRIMENTI LA MOSTRA
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            ComponenteTipizzato.Visibility = ViewStates.Visible;
                            if (item != null)
                            {
                                item.Visibilità = true;
                            }
                        }
                    }
                    // YES_NO views follow the same visibility-only rules.
                    if (view is YesNoCheckLayoutClass)
                    {
                        YesNoCheckLayoutClass ComponenteTipizzato = ((YesNoCheckLayoutClass)view);

                        RecordDettaglioClass item = cklDataset.CheckListDetails.Find(r => r.IDRiga == ComponenteTipizzato.IDRiga);

                        if (ComponenteTipizzato.Condizioni != null && ComponenteTipizzato.Condizioni.Condizioni.Count > 0)
                        {
                            ConditionalRecordParser parser = new ConditionalRecordParser();

                            switch (ComponenteTipizzato.Condizioni.Azione)
                            {
                                case Azioni.VISIBILITA_ON:
                                    //SE CONDIZIONE SODDISFATTA LA MOSTRA ALTRIMENTI LA NASCONDE
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    break;
                                // As in the other cases, a condition that holds hides the view and
                                // marks the record invisible; otherwise it is shown.
                                case Azioni.VISIBILITA_OFF:
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            ComponenteTipizzato.Visibility = ViewStates.Visible;
                            if (item != null)
                            {
                                item.Visibilità = true;
                            }
                        }
                    }
                    // Level views follow the same visibility-only rules.
                    if (view is YesNoCheckLayoutLevelClass)
                    {
                        YesNoCheckLayoutLevelClass ComponenteTipizzato = ((YesNoCheckLayoutLevelClass)view);

                        RecordDettaglioClass item = cklDataset.CheckListDetails.Find(r => r.IDRiga == ComponenteTipizzato.IDRiga);

                        if (ComponenteTipizzato.Condizioni != null && ComponenteTipizzato.Condizioni.Condizioni.Count > 0)
                        {
                            ConditionalRecordParser parser = new ConditionalRecordParser();

                            switch (ComponenteTipizzato.Condizioni.Azione)
                            {
                                // A condition that holds shows the view and marks the record
                                // visible; otherwise both are hidden.
                                case Azioni.VISIBILITA_ON:
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    break;
                                case Azioni.VISIBILITA_OFF:
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            ComponenteTipizzato.Visibility = ViewStates.Visible;
                            if (item != null)
                            {
                                item.Visibilità = true;
                            }
                        }
                    }
                    // Combo views follow the same visibility-only rules.
                    if (view is ComboBoxLayoutClass)
                    {
                        ComboBoxLayoutClass ComponenteTipizzato = ((ComboBoxLayoutClass)view);

                        RecordDettaglioClass item = cklDataset.CheckListDetails.Find(r => r.IDRiga == ComponenteTipizzato.IDRiga);

                        if (ComponenteTipizzato.Condizioni != null && ComponenteTipizzato.Condizioni.Condizioni.Count > 0)
                        {
                            ConditionalRecordParser parser = new ConditionalRecordParser();

                            switch (ComponenteTipizzato.Condizioni.Azione)
                            {
                                case Azioni.VISIBILITA_ON:
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    break;
                                case Azioni.VISIBILITA_OFF:
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            ComponenteTipizzato.Visibility = ViewStates.Visible;
                            if (item != null)
                            {
                                item.Visibilità = true;
                            }
                        }
                    }
                    // Photo views, like signature views, also handle ABILITAZIONE_ON and
                    // ABILITAZIONE_OFF.
                    if (view is FotoLayoutClass)
                    {
                        FotoLayoutClass ComponenteTipizzato = ((FotoLayoutClass)view);

                        RecordDettaglioClass item = cklDataset.CheckListDetails.Find(r => r.IDRiga == ComponenteTipizzato.IDRiga);

                        if (ComponenteTipizzato.Condizioni != null && ComponenteTipizzato.Condizioni.Condizioni.Count > 0)
                        {
                            ConditionalRecordParser parser = new ConditionalRecordParser();

                            switch (ComponenteTipizzato.Condizioni.Azione)
                            {
                                case Azioni.VISIBILITA_ON:
                                    //SE CONDIZIONE SODDISFATTA LA MOSTRA ALTRIMENTI LA NASCONDE
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    break;
                                case Azioni.VISIBILITA_OFF:
                                    //SE CONDIZIONE SODDISFATTA LA NASCONDE ALTRIMENTI LA MOSTRA    
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    break;
                                // An enablement action changes only Enabled and Abilitazione and
                                // leaves visibility as it was. Since Azione holds a single value,
                                // one condition drives either visibility or enablement, never
                                // both.
                                case Azioni.ABILITAZIONE_ON:
                                    //SE CONDIZIONE SODDISFATTA LA ABILITA ALTRIMENTI LA DISABILITA
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Enabled = true;
                                        if (item != null)
                                        {
                                            item.Abilitazione = true;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Enabled = false;
                                        if (item != null)
                                        {
                                            item.Abilitazione = false;
                                        }
                                    }
                                    break;
                                // ABILITAZIONE_OFF inverts ABILITAZIONE_ON: a condition that holds
                                // disables the view and clears Abilitazione.
                                case Azioni.ABILITAZIONE_OFF:
                                    //SE CONDIZIONE SODDISFATTA LA DISABILITA ALTRIMENTI LA ABILITA
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Enabled = false;
                                        if (item != null)
                                        {
                                            item.Abilitazione = false;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Enabled = true;
                                        if (item != null)
                                        {
                                            item.Abilitazione = true;
                                        }
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // The no-condition branch only forces visibility. Enabled is not
                            // reset, so a photo view keeps its current enablement.
                            ComponenteTipizzato.Visibility = ViewStates.Visible;
                            if (item != null)
                            {
                                item.Visibilità = true;
                            }
                        }
                    }
                    // Barcode views handle only the visibility actions.
                    if (view is BarcodeLayoutClass)
                    {
                        BarcodeLayoutClass ComponenteTipizzato = ((BarcodeLayoutClass)view);

                        RecordDettaglioClass item = cklDataset.CheckListDetails.Find(r => r.IDRiga == ComponenteTipizzato.IDRiga);

                        if (ComponenteTipizzato.Condizioni != null && ComponenteTipizzato.Condizioni.Condizioni.Count > 0)
                        {
                            ConditionalRecordParser parser = new ConditionalRecordParser();

                            switch (ComponenteTipizzato.Condizioni.Azione)
                            {
                                case Azioni.VISIBILITA_ON:
                                    //SE CONDIZIONE SODDISFATTA LA MOSTRA ALTRIMENTI LA NASCONDE
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    break;
                                case Azioni.VISIBILITA_OFF:
                                    //SE CONDIZIONE SODDISFATTA LA NASCONDE ALTRIMENTI LA MOSTRA    
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            ComponenteTipizzato.Visibility = ViewStates.Visible;
                            if (item != null)
                            {
                                item.Visibilità = true;
                            }
                        }
                    }
                    // Signature views get the same four actions as photo views.
                    if (view is FirmaLayoutClass)
                    {
                        FirmaLayoutClass ComponenteTipizzato = ((FirmaLayoutClass)view);

                        RecordDettaglioClass item = cklDataset.CheckListDetails.Find(r => r.IDRiga == ComponenteTipizzato.IDRiga);

                        if (ComponenteTipizzato.Condizioni != null && ComponenteTipizzato.Condizioni.Condizioni.Count > 0)
                        {
                            ConditionalRecordParser parser = new ConditionalRecordParser();

                            switch (ComponenteTipizzato.Condizioni.Azione)
                            {
                                case Azioni.VISIBILITA_ON:
                                    //SE CONDIZIONE SODDISFATTA LA MOSTRA ALTRIMENTI LA NASCONDE
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    break;
                                case Azioni.VISIBILITA_OFF:
                                    //SE CONDIZIONE SODDISFATTA LA NASCONDE ALTRIMENTI LA MOSTRA  
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    break;
                                // As for photos, the enablement result is written both to the view
                                // and, when found, to the record's Abilitazione.
                                case Azioni.ABILITAZIONE_ON:
                                    //SE CONDIZIONE SODDISFATTA LA ABILITA ALTRIMENTI LA DISABILITA
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Enabled = true;
                                        if (item != null)
                                        {
                                            item.Abilitazione = true;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Enabled = false;
                                        if (item != null)
                                        {
                                            item.Abilitazione = false;
                                        }
                                    }
                                    break;
                                case Azioni.ABILITAZIONE_OFF:
                                    //SE CONDIZIONE SODDISFATTA LA DISABILITA ALTRIMENTI LA ABILITA
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Enabled = false;
                                        if (item != null)
                                        {
                                            item.Abilitazione = false;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Enabled = true;
                                        if (item != null)
                                        {
                                            item.Abilitazione = true;
                                        }
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            ComponenteTipizzato.Visibility = ViewStates.Visible;
                            if (item != null)
                            {
                                item.Visibilità = true;
                            }
                        }
                    }
                    // Only the visibility of the sub form view and its record changes here. Its
                    // inner rows are handled by SettaStatoRecordSUBPerCondizioni.
                    if (view is SubFormLayoutClass)
                    {
                        SubFormLayoutClass ComponenteTipizzato = ((SubFormLayoutClass)view);

                        // The record is looked up lazily in each branch, as for labels.
                        RecordDettaglioClass item = null;

                        if (ComponenteTipizzato.Condizioni != null && ComponenteTipizzato.Condizioni.Condizioni.Count > 0)
                        {
                            ConditionalRecordParser parser = new ConditionalRecordParser();

                            switch (ComponenteTipizzato.Condizioni.Azione)
                            {
                                case Azioni.VISIBILITA_ON:
                                    //SE CONDIZIONE SODDISFATTA LA MOSTRA ALTRIMENTI LA NASCONDE
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        item = cklDataset.CheckListDetails.Find(r => r.IDRiga == ComponenteTipizzato.IDRiga);
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        item = cklDataset.CheckListDetails.Find(r => r.IDRiga == ComponenteTipizzato.IDRiga);
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    break;
                                case Azioni.VISIBILITA_OFF:
                                    //SE CONDIZIONE SODDISFATTA LA NASCONDE ALTRIMENTI LA MOSTRA    
                                    if (parser.ParseCondition(ComponenteTipizzato.Condizioni, rlContent))
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Gone;
                                        item = cklDataset.CheckListDetails.Find(r => r.IDRiga == ComponenteTipizzato.IDRiga);
                                        if (item != null)
                                        {
                                            item.Visibilità = false;
                                        }
                                    }
                                    else
                                    {
                                        ComponenteTipizzato.Visibility = ViewStates.Visible;
                                        item = cklDataset.CheckListDetails.Find(r => r.IDRiga == ComponenteTipizzato.IDRiga);
                                        if (item != null)
                                        {
                                            item.Visibilità = true;
                                        }
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // A sub form without a condition is always shown.
                            ComponenteTipizzato.Visibility = ViewStates.Visible;
                            item = cklDataset.CheckListDetails.Find(r => r.IDRiga == ComponenteTipizzato.IDRiga);
                            if (item != null)
                            {
                                item.Visibilità = true;
                            }
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Applies visibility conditions to the rows inside each SUB_FORM row's sub form, working
        /// on records only; no view is touched. The parser receives the sub form dataset rather
        /// than a layout. Only one level of nesting is visited, and every SUB_FORM row needs a
        /// non-null SubForm, or reading its rows throws.
        /// </summary>
        static public void SettaStatoRecordSUBPerCondizioni(CheckListDataset cklDataset)
        {
            #region Settaggio visibilita per record SUB
            // ToList takes a snapshot of the SUB_FORM rows present at call time.
            List<RecordDettaglioClass> CheckListFigli = cklDataset.CheckListDetails.Where(x => x.TipoControllo == "SUB_FORM").ToList();

            foreach (RecordDettaglioClass ck in CheckListFigli)
            {
                // Inner rows are visited in list order, and each row's result is written before
                // the next row's condition is evaluated.
                foreach (RecordDettaglioClass item in ck.SubForm.CheckListDetails)
                {
                    // A condition with an empty Condizioni list counts as none, so the row is made
                    // visible.
                    if (item.Condizione != null && item.Condizione.Condizioni.Count > 0)
                    {
                        // ParseConditionRecord is given the same sub form that holds the row.
                        ConditionalRecordParser parser = new ConditionalRecordParser();

                        // Any Azione other than the two visibility actions, for example an
                        // enablement action, falls through and leaves Visibilità unchanged.
                        switch (item.Condizione.Azione)
                        {
                            case Azioni.VISIBILITA_ON:
                                //SE CONDIZIONE SODDISFATTA LA MOSTRA ALTRIMENTI LA NASCONDE
                                if (parser.ParseConditionRecord(item.Condizione, ck.SubForm))
                                {
                                    item.Visibilità = true;
                                }
                                else
                                {
                                    item.Visibilità = false;
                                }
                                break;
                            case Azioni.VISIBILITA_OFF:
                                //SE CONDIZIONE SODDISFATTA LA NASCONDE ALTRIMENTI LA MOSTRA
                                if (parser.ParseConditionRecord(item.Condizione, ck.SubForm))
                                {
                                    item.Visibilità = false;
                                }
                                else
                                {
                                    item.Visibilità = true;
                                }
                                break;
                        }

                    }
                    else
                    {
                        // Rows without a condition are always marked visible, which undoes any
                        // earlier hide once a condition is removed.
                        item.Visibilità = true;
                    }
                }

            }
            #endregion

        }

        /// <summary>
        /// Fills each sub form row that names a master control in ControlloAssociato with that
        /// control's current value from the master dataset. The source field is chosen by the
        /// master row's type and the target field by the sub row's own type, so values can cross
        /// types: a master COMBO value becomes a sub TEXT_CONTROL's Note. Only records are changed.
        /// The values come from master records, so they match the screen only after UpdateRecord
        /// has synced the master.
        /// </summary>
        static public void SetValueComponentiAssociati(CheckListDataset SubForm, CheckListDataset Master)
        {
            // The sub form rows are updated in place; no row is added or removed.
            foreach (var item in SubForm.CheckListDetails)
            {
                // valAssociato is reset for every row, so no value carries over from one row to
                // the next.
                object valAssociato = null;
                // A null, empty or whitespace-only link skips the row and leaves it unchanged.
                // Copies made by DuplicaControllo always have an empty link.
                if (item.ControlloAssociato != null && item.ControlloAssociato != "" && item.ControlloAssociato.Trim().Length > 0)
                {
                    // The link is matched against NomeControllo, not IDRiga. Find takes the first
                    // master row with that name, and a name with no match leaves the sub row
                    // unchanged.
                    RecordDettaglioClass formAssociato = Master.CheckListDetails.Find(r => r.NomeControllo == item.ControlloAssociato);
                    if (formAssociato != null)
                    {
                        // The source field depends on the master's type: ValoreCombo for the
                        // selection types, Livello for YES_NO_LEVEL, Foto for photo and signature,
                        // and Note for the rest.
                        switch (formAssociato.TipoControllo)
                        {
                            case "MULTI_SELECT":
                                // Null strings are turned into the empty string before they are
                                // copied.
                                valAssociato = formAssociato.ValoreCombo != null ? formAssociato.ValoreCombo : "";
                                break;
                            case "SI_NO":
                                valAssociato = formAssociato.Note != null ? formAssociato.Note : "";
                                break;
                            case "TEXT_CONTROL":
                                valAssociato = formAssociato.Note != null ? formAssociato.Note : "";
                                break;
                            case "NUM_CONTROL":
                                valAssociato = formAssociato.Note != null ? formAssociato.Note : "";
                                break;
                            case "DATA_CONTROL":
                                valAssociato = formAssociato.Note != null ? formAssociato.Note : "";
                                break;
                            case "YES_NO":
                                valAssociato = formAssociato.Note != null ? formAssociato.Note : "";
                                break;
                            case "YES_NO_LEVEL":
                                // Livello is boxed as an int, and ToString below turns a value
                                // such as 2 into "2".
                                valAssociato = formAssociato.Livello;
                                break;
                            case "COMBO":
                                valAssociato = formAssociato.ValoreCombo != null ? formAssociato.ValoreCombo : "";
                                break;
                            case "FOTO":
                                valAssociato = formAssociato.Foto != null ? formAssociato.Foto : "";
                                break;
                            case "FIRMA":
                                valAssociato = formAssociato.Foto != null ? formAssociato.Foto : "";
                                break;
                            case "BARCODE":
                                valAssociato = formAssociato.Note != null ? formAssociato.Note : "";
                                break;
                        }

                        // The target field depends on the sub row's own type, so a value can move
                        // between differently typed rows.
                        switch (item.TipoControllo)
                        {
                            case "MULTI_SELECT":
                                item.ValoreCombo = valAssociato.ToString();
                                break;
                            case "SI_NO":
                                item.Note = valAssociato.ToString();
                                break;
                            case "TEXT_CONTROL":
                                item.Note = valAssociato.ToString();
                                break;
                            case "NUM_CONTROL":
                                item.Note = valAssociato.ToString();
                                break;
                            case "DATA_CONTROL":
                                item.Note = valAssociato.ToString();
                                break;
                            case "YES_NO":
                                item.Note = valAssociato.ToString();
                                break;
                            // For example, a master YES_NO_LEVEL with Livello 3 yields the text
                            // "3", which parses back to 3 here.
                            case "YES_NO_LEVEL":
                                // A text that is not a whole number leaves the level as it was.
                                item.Livello = int.TryParse(valAssociato.ToString(), out int livello) ? livello : item.Livello;
                                break;
                            case "COMBO":
                                item.ValoreCombo = valAssociato.ToString();
                                break;
                            case "FOTO":
                                // Photo and signature content is passed on as the same string, so
                                // a sub FOTO row can receive a master FIRMA's Foto and the other
                                // way round.
                                item.Foto = valAssociato.ToString();
                                break;
                            case "FIRMA":
                                item.Foto = valAssociato.ToString();
                                break;
                            case "BARCODE":
                                item.Note = valAssociato.ToString();
                                break;
                        }

                    }

                }
            }
        }

        /// <summary>
        /// Handler attached to every view these builders create. It re-evaluates all view
        /// conditions in the layout the event carries, using the checklist carried by the event
        /// rather than any field of this class. A change in one control can therefore show, hide,
        /// enable or disable others at once. Records are not synced from the views here; that is
        /// left to UpdateRecord.
        /// </summary>
        static private void Component_OnChangeValue(object sender, CustomEventArgs e)
        {
            // The container's Context must be an Activity, or this cast throws.
            Activity act = (Activity)e.ContainerLayout.Context;
            // The event supplies both the checklist and the layout, so the same handler serves the
            // main screen and sub form screens alike.
            SettaStatoComponentiPerCondizioni(e.CheckList, act, e.ContainerLayout);
        }

    }
}
