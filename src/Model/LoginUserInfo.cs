/*
 * The remembered member row in the local SQLite table, keyed by an auto-numbered Id.
 */
using SQLite;

namespace DalsaVio.Model
{
    public class LoginUserInfo
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string KullaniciAdi { get; set; }
        public string TcKimlik { get; set; }
        public string UyeNo { get; set; }
    }
}
