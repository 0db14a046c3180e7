/*
 * Data for withdrawing money from a fund: the chosen account, the bank that receives the money,
 * the amount as a number and as text, the payment date, a phone number and a security code.
 * FonWhithdrawal gives two named values, 2 and 3.
 */
using System;

namespace DalsaVio.Model
{
    public class WithdrawModel
    {
        public int KimlikFk { get; set; }
        public int WinzartId { get; set; }
        public HesapModel Hesap { get; set; }
        public Banka Banka { get; set; }
        public decimal Amount { get; set; }
        public string AmountWithText { get; set; }
        public DateTime PaymantDate { get; set; }
        public string GsmTel { get; set; }
        public string SecurtCode { get; set; }
    }

    public class Banka
    {
        public string BankaAdi { get; set; }
        public string SubeAdi { get; set; }
        public string IbanNo { get; set; }
    }

    public enum FonWhithdrawal
    {
        TenSixthStep = 2,
        TenSevenStep = 3
    }
}
