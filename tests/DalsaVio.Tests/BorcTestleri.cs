/*
 * Debt-page tests cover the active and full debt lists, the payment plan, deleting a debt request,
 * and the loan and offset applications with their calculations. Expected dates are built from
 * DateTime.Today, so the service data is treated as relative to the day of the run.
 */
using Xunit;

namespace DalsaVio.Tests;

public class BorcTestleri : TelefonTesti
{
    [Fact]
    public void Borclar_aktif_tum_ve_odeme_plani_sekmeleri()
    {
        Giris();
        var ekran = Menu("Borçlarım");
        // Only two debts are active. The closed one shows up as the third row only after the full
        // list is chosen.
        Assert.Contains("<lstBorclarim>: 2 satır", ekran);
        Assert.DoesNotContain("S1291001", ekran);
        ekran = K("dokun btnTumBorclar");
        Assert.Contains("<lstBorclarim>: 3 satır", ekran);
        Assert.Contains("#3 <lstBorclarim>: S1291001", ekran);
        Assert.Contains("<lstBorclarim>: 2 satır", K("dokun btnAktifBorclar"));
        var ay = DateTime.Today.AddMonths(1);
        // The first plan row falls in next month and shows the year, the month and the amount.
        Assert.Contains($"#1 <lstOdemePlani>: {ay.Year} | {ay.Month} | ₺555,00", K("sekme Ödeme Planı"));
    }

    [Fact]
    public void Borc_talebi_silinir()
    {
        Giris();
        Menu("Borçlarım");
        Assert.Contains($"<lstBorcTaleplerim>: {DateTime.Today.AddDays(-10):dd.MM.yyyy} | ₺2.000,00 | 6", K("sekme Borç ve Mahsup"));
        // The same image toggles the request list: the first tap hides it, and the second shows it
        // again with its one row.
        Assert.DoesNotContain("<lstBorcTaleplerim>", K("dokun File: down.png"));
        Assert.Contains("<lstBorcTaleplerim>: 1 satır", K("dokun File: down.png"));
        Assert.Contains("Silmek için En Az Bir Kayıt Seçmelisiniz.", K("dokun btnBorcTalepSil"));
        K("");
        // With the row selected, deleting asks for confirmation, and "Tamam" accepts it.
        K("dokun lstBorcTaleplerim 1");
        Assert.Contains("Tarihli Talebiniz Silinecek", K("dokun btnBorcTalepSil"));
        Assert.Contains("Başvurunuz silinmiştir.", K("Tamam"));
        Assert.Contains("<lstBorcTaleplerim>: 0 satır", K(""));
    }

    [Fact]
    public void Borc_basvurusu_plan_hesaplar_ve_sms_koduyla_kaydedilir()
    {
        Giris("123456", "TOKEN_PASSWORD");
        Menu("Borçlarım");
        K("sekme Borç ve Mahsup");
        K("dokun imgButton");
        Assert.Contains("(BorcBasvuruEkle)", K("dokun btnBorc"));
        Assert.Contains("Lütfen Talep Edilen Tutarı Giriniz.", K("dokun btnHesapla"));
        K("");
        K("yaz txtTutar 1200");
        K("yaz txtTaksit 3");
        var ekran = K("dokun btnHesapla");
        Assert.Contains("<nrbList>: 3 satır", ekran);
        // Read the figures after 1.200,00 from left to right. The third is the sum of the first
        // two (396,07 + 11,88 = 407,95), and the last is 1.200,00 minus the first (803,93).
        Assert.Contains("| ₺1.200,00 | ₺396,07 | ₺11,88 | ₺407,95 | ₺803,93", ekran);
        K("geri");
        Assert.Contains("BinİkiYüz TL", K("dokun btnBasvur"));
        K("dokun btnOnay");
        // A wrong code is counted and reported. The right code is read from the last SMS the
        // service sent.
        K("yaz txtSmsSifre 0");
        Assert.Contains("1 Hatalı Giriş Yaptınız.", K("dokun btnDogrula"));
        K("");
        K("yaz txtSmsSifre " + SmsKodu);
        Assert.Contains("<lblMesaj>: Borç başvurunuz alınmıştır.", K("dokun btnDogrula"));
        K("dokun btnAnaSayfa");
        Menu("Borçlarım");
        Assert.Contains("₺1.200,00 | 3 | Borç Başvurusu", K("sekme Borç ve Mahsup"));
    }

    [Fact]
    public void Mahsup_basvurusu_taksitle_hesaplanir_ve_onaylanir()
    {
        Giris("100300", "4321");
        Menu("Borçlarım");
        K("sekme Borç ve Mahsup");
        K("dokun imgButton");
        var ekran = K("dokun btnMahsup");
        Assert.Contains("<txtNrbYeniBorc>: ₺2.120,00", ekran);
        // Calculating before any installment count is entered fails the 1 to 36 check.
        Assert.Contains("Taksit sayısı 1 ile 36 arasında olmalıdır.", K("dokun btnMahsupHesapla"));
        K("");
        K("yaz stepNrb 6");
        ekran = K("dokun btnMahsupHesapla");
        Assert.Contains("<txtNrbTaksitTutari>: ₺365,68", ekran);
        Assert.Contains("<lblMesaj>: Mahsup başvurunuz alınmıştır.", K("dokun btnMahsupOnayla"));
    }
}
