/*
 * Shapes of account data read from the member service. HesapModel describes one account with its
 * dates, instalment count and money totals. HesapDetayModel holds one dated movement with two
 * amounts and a balance. LimitModel holds used and remaining amounts for two limits, and
 * OnTanimliTaksit a single term count.
 */
using System;

namespace DalsaVio.Model
{
    public class HesapModel
    {
        public int HesapPK { get; set; }
        public string HesapTanimKodu { get; set; }
        public string HesapTanimAdi { get; set; }
        public int HesapDurumu { get; set; }
        public string SenetNumarasi { get; set; }
        public DateTime BaslangicTarihi { get; set; }
        public DateTime KayitTarihi { get; set; }
        public int TaksitSayisi { get; set; }
        public decimal ToplamAnaPara { get; set; }
        public decimal ToplamFaiz { get; set; }
        public decimal OdenenMiktar { get; set; }
        public decimal AylikOdemeTutari { get; set; }
        public decimal KalanAnaPara { get; set; }
        public decimal KalanFaiz { get; set; }
        public decimal Bakiye { get; set; }
    }

    public class HesapDetayModel
    {
        public string Aciklama { get; set; }
        public DateTime Tarih { get; set; }
        public decimal Alacak { get; set; }
        public decimal Borc { get; set; }
        /// <summary>
        /// Lower-case, unlike Bakiye in HesapModel. Json.NET matches names without regard to case
        /// when reading, so either spelling in the JSON fills it.
        /// </summary>
        public decimal bakiye { get; set; }
    }

    public class LimitModel
    {
        public decimal NakitKullanilan { get; set; }
        public decimal NakitKalan { get; set; }
        public decimal HarcamaKullanilan { get; set; }
        public decimal HarcamaKalan { get; set; }
    }

    public class OnTanimliTaksit
    {
        public int Taksit { get; set; }
    }
}
