/*
 * Group record with numeric id, description and a ModelliCKL string.
 */
namespace CheckListBuilder.Classi
{
   public class GruppiClass
    {
       
        public int IDGruppo { get; set; }
        public string DescrizioneGruppo { get; set; }
        public string ModelliCKL { get; set; }
    }
}
