/*
 * Plain data classes and enums for the debt features, filled from JSON or turned into JSON, so
 * their property names and types are what count. In the page code shown, DebtCalculateTotalRequest
 * and DebtApplyModel are built from the amount and term a member types. WrapperDebtCalculate and
 * DebtApplyModel are read back from a service result's Data. Money is held as decimal, so amounts
 * keep exact cents rather than binary fractions.
 */
using System;
using System.Collections.Generic;

namespace DalsaVio.Model
{
    /// <summary>
    /// BorcBasvuruEkle sets only KimlikFk, OdemeKanali (0), ToplamTalep, TalepTaksit and WinzartId
    /// (1). Every other property goes out at its default, for example OdemeTarihi as
    /// DateTime.MinValue and the strings as null.
    /// </summary>
    public class DebtApplyModel
    {
        public int KimlikBorcBasvuruPK { get; set; }
        public int KimlikFk { get; set; }
        public int WinzartId { get; set; }
        public int OdemeKanali { get; set; }
        public decimal ToplamTalep { get; set; }
        public string ToplamTalepYazi { get; set; }
        public int TalepTaksit { get; set; }
        public DateTime OdemeTarihi { get; set; }
        public string OdemeYapilacakBanka { get; set; }
        public string OdemeYapilacakSube { get; set; }
        public string OdemeYapilacakIban { get; set; }
        public string PlatinKartNo { get; set; }
        public string GuvenlikKodu { get; set; }
    }

    public enum FonRefinancing
    {
        TenSecondStep = 2
    }

    /// <summary>
    /// Amount and InsNumber come from the same text boxes that GirisKontrol has already required to
    /// hold numbers above zero.
    /// </summary>
    public class DebtCalculateTotalRequest
    {
        public int KimlikPK { get; set; }
        public decimal Amount { get; set; }
        public int InsNumber { get; set; }
    }

    public class DebtCalculateRequestModel
    {
        public decimal AdvancePayment { get; set; }
        public int InsNumber { get; set; }
        public decimal Amount { get; set; }
        public float InteretRate { get; set; }
        public DateTime PaymentDate { get; set; }
        public DateTime StartDate { get; set; }
    }

    public class WrapperDebtCalculate
    {
        /// <summary>
        /// Filled by Json.NET from the JSON of a successful calculation result. If that JSON has no
        /// PnbList, the list stays null.
        /// </summary>
        public List<PnbSatir> PnbList { get; set; }
    }

    public class PnbSatir
    {
        public DateTime VadeBaslangici { get; set; }
        public DateTime VadeSonu { get; set; }
        public decimal Toplam { get; set; }
        public decimal AnaparaToplam { get; set; }
        public decimal Faiz { get; set; }
        public decimal Taksit { get; set; }
        public decimal Bakiye { get; set; }
    }

    public class KimlikBorcBasvuruModel
    {
        public int KimlikBorcBasvuruPK { get; set; }
        public DateTime TalepTarihi { get; set; }
        public decimal ToplamTalep { get; set; }
        public int TalepTaksit { get; set; }
        public string Aciklama { get; set; }
        /// <summary>
        /// Nullable, so these two stay null when the JSON leaves them out or sends null.
        /// </summary>
        public decimal? MahsupBirikim { get; set; }
        public decimal? MahsupNormal { get; set; }
    }

    public class PaymentPlanModel
    {
        public int YIL { get; set; }
        public int AY { get; set; }
        public decimal TH { get; set; }
    }

    public class MahsupModel
    {
        public int KimlikPK { get; set; }
        public int WinzartId { get; set; }
        public int BasvuruKanali { get; set; }
        public int PnbTaksit { get; set; }
        public decimal PnbMahsupAnapara { get; set; }
        public decimal PnbMahsupFaiz { get; set; }
        public decimal PnbMahsupIadeFaiz { get; set; }
        public decimal PnbMahsupDevir { get; set; }
        public decimal PnbOran { get; set; }
        public decimal PnbYeniAylikOdeme { get; set; }
    }

    public enum MahsupOption
    {
        MahsupTaksit2 = 2
    }

    public class BordroPeriod
    {
        public string Value { get; set; }
    }

    public class BordroModel
    {
        public string SenetNumarasi { get; set; }
        public string HesapAdi { get; set; }
        public decimal Anapara { get; set; }
        public decimal Faiz { get; set; }
        public decimal ToplamTahakkuk { get; set; }
        public decimal TahsilatToplam { get; set; }
        public decimal Kalan { get; set; }
    }
}
