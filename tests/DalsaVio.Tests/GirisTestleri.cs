/*
 * Login tests check several flows. A good login fills the home page and the session, and a restart
 * remembers the member. Empty and wrong input are refused, a forgotten password is reset by SMS,
 * and home and side-menu taps open their pages. Only the logout test runs the app as a child
 * process, because confirming logout ends that process.
 */
using System.Diagnostics;
using DalsaVio.Helpers;
using MemberService;
using Phone;
using Xunit;

namespace DalsaVio.Tests;

public class GirisTestleri : TelefonTesti
{
    [Fact]
    public void Giris_ana_sayfayi_acar_ve_uyeyi_hatirlar()
    {
        var ekran = Giris();
        Assert.Contains("(AnaSayfaDetail)", ekran);
        Assert.Contains("<lstVarliklarim>: Birikim Fonu", ekran);
        // The home list shows the savings fund but not the older fund that the accounts tab lists.
        Assert.DoesNotContain("Eski Dönem Fonu", ekran);
        Assert.Contains("<lstBorclarim>: Platin Nakit Borç | ₺2.240,00", ekran);
        Assert.Contains("Nakit Limiti", ekran);
        // Login stores the member as JSON, and a token, in the session settings.
        Assert.Contains("\"KimlikPK\": 52004", Settings.GetSession("LoginUser"));
        Assert.NotEmpty(Settings.GetSession("Token"));

        // Baslat is called without Yeni, so the stored database stays. The app opens with the
        // member's name and only a password field.
        ekran = Telefon.Baslat();
        Assert.Contains("<lblKullanici>: Ayşe Yılmaz", ekran);
        Assert.DoesNotContain("txtKullanici", ekran);
        K("yaz txtPassword 1234");
        Assert.Contains("(AnaSayfaDetail)", K("dokun btnGiris"));
        // The Base64 of "12345678901~TOKEN_PASSWORD" holds a "+".
        Assert.Contains("(AnaSayfaDetail)", Giris("12345678901", "TOKEN_PASSWORD"));
    }

    [Fact]
    public void Giris_bos_alan_ve_yanlis_sifreyi_reddeder()
    {
        Yeni();
        Assert.Contains("Üye Numaranızı veya T.C. Kimlik Numaranızı Girmelisiniz.", K("dokun btnGiris"));
        K("");
        K("yaz txtKullanici 100200");
        Assert.Contains("Şifrenizi Girin", K("dokun btnGiris"));
        K("");
        K("yaz txtPassword 9999");
        var ekran = K("dokun btnGiris");
        Assert.Contains("Üye numarası veya şifre hatalı.", ekran);
        Assert.Contains("(Login)", ekran);
        // A refused login leaves no member in the session.
        Assert.Empty(Settings.GetSession("LoginUser"));
    }

    [Fact]
    public void Sifremi_unuttum_tc_denetler_ve_yeni_sifre_gonderir()
    {
        Yeni();
        K("dokun btnSifremiUnuttum");
        // A ten-digit number fails the registered-number check. The eleven-digit one passes it and
        // then fails on the phone number.
        K("yaz txtTcKimlik 3000000004");
        K("yaz txtGsmNo 5441234567");
        Assert.Contains("Sistemde Kayıtlı Olan T.C. Kimlik Numaranızı Girmelisiniz.", K("dokun btnGonder"));
        K("");
        K("yaz txtTcKimlik 30000000046");
        K("yaz txtGsmNo 5330000000");
        Assert.Contains("uyuşmuyor", K("dokun btnGonder"));
        K("");
        // The phone field formats input as 3-3-4 digits and drops the extra digit. The newline
        // after it shows that nothing else follows.
        Assert.Contains("<txtGsmNo>: 544-123-4567\n", K("yaz txtGsmNo 544-123-45678"));
        K("yaz txtGsmNo 5441234567");
        Assert.Contains("Yeni şifreniz kayıtlı GSM numaranıza gönderilmiştir.", K("dokun btnGonder"));
        Assert.Contains("(Login)", K(""));
        // The new password is the last six characters of the last SMS the service sent.
        Assert.Contains("(AnaSayfaDetail)", Giris("100400", UyeServisi.SonSms[^6..]));
    }

    [Fact]
    public void Ana_sayfa_hesap_ve_borc_dokunuslari_sayfalarini_acar()
    {
        Giris();
        var ekran = K("dokun lstVarliklarim 1");
        Assert.Contains("<lblHesapTanim>: Birikim Fonu (BRK)", ekran);
        Assert.Contains("Aidat Ödemesi", ekran);
        K("geri");
        Assert.Contains("(Borclarim)", K("dokun lstBorclarim 1"));
        // A token the service will not accept is stored. The home page still opens, and Dispose
        // checks that no exception reached the UI.
        Telefon.Calistir(() => Settings.SetSession("Token", "{\"access_token\":\"suresi-dolmus\"}"));
        Assert.Contains("(AnaSayfaDetail)", Menu("Ana Sayfa"));
    }

    [Fact]
    public void Yan_menu_uyeyi_gosterir_ve_sayfalari_acar()
    {
        Giris();
        var ekran = K("menu");
        Assert.Contains("<lblUyeno>: : 100200", ekran);
        Assert.Contains("<lblKullanici>: : Ayşe Yılmaz", ekran);
        Assert.Contains("<lblTcNo>: : 10000000146", ekran);
        Assert.Contains("== Fon İşlemleri (Hesaplarim)", K("dokun Hesaplarım"));
        Assert.Contains("== Borç İşlemleri (Borclarim)", Menu("Borçlarım"));
        Assert.Contains("== Ayarlar (Ayarlarim)", Menu("Ayarlar"));
        Assert.Contains("(iletisim)", Menu("Bize Ulaşın"));
        Assert.Contains("(AnaSayfaDetail)", Menu("Ana Sayfa"));
        Assert.Contains("Çıkış Yapmak İstediğinizden Eminmisiniz?", Menu("Çıkış"));
        // Answering no to the exit question returns to the home page and keeps the token.
        Assert.Contains("(AnaSayfaDetail)", K("Hayır"));
        Assert.NotEmpty(Settings.GetSession("Token"));
    }

    [Fact]
    public void Cikis_oturumu_kapatir_ve_sureci_bitirir()
    {
        var bilgi = new ProcessStartInfo("dotnet", typeof(Telefon).Assembly.Location) { RedirectStandardInput = true, RedirectStandardOutput = true };
        // The child process reaches the same shared service through DALSAVIO_URL.
        bilgi.Environment["DALSAVIO_URL"] = Adres + "/Service/";
        using var surec = Process.Start(bilgi);
        surec.StandardInput.Write("yaz txtKullanici 100200\nyaz txtPassword 1234\ndokun btnGiris\nmenu\ndokun Çıkış\nEvet\nmenu\n");
        // Output is read asynchronously before waiting, so a full output pipe cannot stall the
        // child before it exits.
        var cikti = surec.StandardOutput.ReadToEndAsync();
        Assert.True(surec.WaitForExit(60000));
        Assert.Contains("Çıkış Yapmak İstediğinizden Eminmisiniz?", cikti.Result);
        // The final menu command must get no reply, which shows the process stopped taking
        // commands after Evet.
        Assert.DoesNotContain("Menü yok.", cikti.Result);
    }
}
