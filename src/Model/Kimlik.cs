/*
 * The signed-in member, kept as JSON in the session under "LoginUser" and read back by pages.
 */
namespace DalsaVio.Model
{
    public class Kimlik
    {
        public int KimlikPK { get; set; }
        public string Adi { get; set; }
        public string Soyadi { get; set; }
        public string UyeNo { get; set; }
        public string TcKimlikNo { get; set; }
    }
}
