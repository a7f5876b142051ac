/*
 * Holds groups and user-group links as two public lists, both created empty by the constructor.
 */
using System.Collections.Generic;

namespace CheckListBuilder.Classi
{
   public class GestioneGruppiClass
    {
        public List<GruppiClass> Gruppi;
        public List<UtentiGruppiClass> UtentiGruppi;

       public GestioneGruppiClass()
        {
            Gruppi = new List<GruppiClass>();
            UtentiGruppi = new List<UtentiGruppiClass>();
        }
    }
}
