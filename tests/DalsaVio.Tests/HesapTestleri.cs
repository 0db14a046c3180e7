/*
 * Accounts-page tests cover the accounts tab and its movements, fund withdrawal confirmed by SMS
 * code, and cancellation after wrong codes. They also cover refused amounts, the dues update with
 * its limits, and the deductions tab across years. ParaCek logs in, opens the first fund, types an
 * amount, and returns the screen after the request button, leaving the message open for the
 * caller.
 */
using Xunit;

namespace DalsaVio.Tests;

public class HesapTestleri : TelefonTesti
{
    static string ParaCek(string tutar)
    {
        Giris();
        Menu("Hesaplarım");
        K("dokun lstFonlarim 1");
        K("yaz txtTalepTutari " + tutar);
        return K("dokun btnTelep");
    }

    [Fact]
    public void Hesaplar_sekmesi_hesaplari_ve_hareketlerini_gosterir()
    {
        Giris();
        Menu("Hesaplarım");
        var ekran = K("sekme Hesaplar");
        Assert.Contains("<lstVarliklarim>: Eski Dönem Fonu | ₺750,00", ekran);
        ekran = K("dokun lstVarliklarim 3");
        Assert.Contains("<lblHesapTanim>: Eski Dönem Fonu (ESK)", ekran);
        Assert.Contains("#1 <lstFonDetay>: Devir |", ekran);
    }

    [Fact]
    public void Para_cekme_sms_koduyla_tamamlanir_ve_fondan_duser()
    {
        Assert.Contains("Fon Talebiniz Kaydedilmiştir..", ParaCek("1000"));
        var ekran = K("");
        // Closing the saved message shows a summary with the amount in words and the member's
        // bank.
        Assert.Contains("<lblTutarYazi>: Bin TL", ekran);
        Assert.Contains("<lblBanka>: Örnek Bankası", ekran);
        Assert.Contains("(FondanParaCekmeOnay)", K("dokun btnTamam"));
        K("yaz txtSmsSifre " + SmsKodu);
        Assert.Contains("<lblMesaj>: Fondan para çekme talebiniz alınmıştır.", K("dokun btnOnay"));
        Giris();
        // After a new login, the withdrawal appears as movement row 25 of the first fund.
        Assert.Contains("#25 <lstFonDetay>: Fondan Para Çekme", K("dokun lstVarliklarim 1"));
    }

    [Fact]
    public void Para_cekme_uc_yanlis_kodda_iptal_olur()
    {
        ParaCek("100");
        K("");
        K("dokun btnTamam");
        var dogru = SmsKodu;
        // Picks a code that is sure to differ from the real one.
        K("yaz txtSmsSifre " + (dogru == "000000" ? "111111" : "000000"));
        Assert.Contains("1 Hatalı Giriş Yaptınız.", K("dokun btnOnay"));
        K("");
        // Each further tap with the same wrong code adds one to the count.
        K("dokun btnOnay");
        K("");
        Assert.Contains("3 Hatalı Giriş Yaptınız.", K("dokun btnOnay"));
        Assert.Contains("<lblMesaj>: Başvuru İptal Edildi..", K(""));
        K("geri");
        // Once the request is cancelled, even the real code counts as a fourth wrong entry, so the
        // request can no longer be confirmed.
        K("yaz txtSmsSifre " + dogru);
        Assert.Contains("4 Hatalı Giriş Yaptınız.", K("dokun btnOnay"));
    }

    [Fact]
    public void Para_cekme_tutarsiz_talebi_reddeder()
    {
        // An empty amount and a very large one get the same message.
        Assert.Contains("Talebinizde Bir Sorun Oluştu..", ParaCek(""));
        K("");
        K("yaz txtTalepTutari 999999");
        Assert.Contains("Talebinizde Bir Sorun Oluştu..", K("dokun btnTelep"));
    }

    [Fact]
    public void Aidat_guncellenir_ve_alt_sinirin_altini_reddeder()
    {
        Giris("100300", "4321");
        Menu("Hesaplarım");
        K("sekme Aidat");
        K("yaz txtaidattutari 300");
        // With no row picked, 300 is refused. After row 2 is picked, 300 is accepted while 50 and
        // 150 are refused.
        Assert.Contains("Aidat tutarınız alt ve üst limite uygun değildir.", K("dokun btnAidatGuncelle"));
        K("");
        K("dokun lstAidatGuncelle 2");
        K("yaz txtaidattutari 50");
        Assert.Contains("Aidat tutarınız alt ve üst limite uygun değildir.", K("dokun btnAidatGuncelle"));
        K("");
        K("yaz txtaidattutari 300");
        Assert.Contains("300 TL aidat tutarın olarak güncellendi.", K("dokun btnAidatGuncelle"));
        K("");
        K("yaz txtaidattutari 150");
        Assert.Contains("Aidat tutarınız alt ve üst limite uygun değildir.", K("dokun btnAidatGuncelle"));
        K("");
        Menu("Hesaplarım");
        Assert.Contains("#2 <lstAidatGuncelle>: Emeklilik Fonu | 300 | >", K("sekme Aidat"));
    }

    [Fact]
    public void Kesintiler_donemin_bordrosunu_ve_toplamlarini_gosterir()
    {
        Giris();
        Menu("Hesaplarım");
        var ekran = K("sekme Kesintiler");
        Assert.Contains("<lstBordro>: BRK | Birikim Fonu Aidatı | Borç | ₺200,00 | Tahsilat | ₺0,00 | Kalan | ₺200,00", ekran);
        Assert.Contains("<lblToplamTahsilat>: 0", ekran);
        // Going back a year shows the same dues fully collected, with nothing left due.
        ekran = K("dokun btnEksiltYil");
        Assert.Contains("Birikim Fonu Aidatı | Borç | ₺200,00 | Tahsilat | ₺200,00 | Kalan | ₺0,00", ekran);
        Assert.Contains("<lblToplamKalan>: 0", ekran);
    }
}
