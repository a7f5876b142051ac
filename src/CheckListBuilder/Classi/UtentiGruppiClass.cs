/*
 * Link row pairing a user key string with a numeric group id.
 */
namespace CheckListBuilder.Classi
{
    public class UtentiGruppiClass
    {
        public int ID { get; set; }
        public string FKeyUtente { get; set; }
        public int FKeyGruppo { get; set; }

    }
}
