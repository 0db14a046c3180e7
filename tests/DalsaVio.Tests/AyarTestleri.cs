/*
 * Settings-page tests drive the app through text commands and assert on the screen text each one
 * returns. "yaz" types into a named control, "dokun" taps one, "sekme" switches tab, "sec" picks a
 * list item, "geri" goes back, and an empty command answers the message on screen. Each test logs
 * in and reaches its page through the side menu, then moves from invalid input to valid input.
 * Changes stay in the shared member service for the rest of the run, so the password test uses its
 * own member and checks that the old password fails afterwards.
 */
using MemberService;
using Phone;
using Xunit;

namespace DalsaVio.Tests;

public class AyarTestleri : TelefonTesti
{
    [Fact]
    public void Sifre_degisir_denetimleri_uyarir_ve_yeni_sifre_gecer()
    {
        Giris("100500", "2468");
        Menu("Ayarlar");
        // Before any field is filled, sending stops at the current-password check, and the empty
        // command after it closes that message.
        Assert.Contains("Şuan Sisteme Kayıtlı Olan Şifrenizi Girmelisiniz.", K("dokun btnGonder"));
        K("");
        Assert.Contains("(SifreTanimla)", K("dokun btnSifreGuncelle"));
        K("yaz txtEskiSifre 2468");
        K("yaz txtYeniSifre 1111");
        K("yaz txtYeniSifreTekrar 2222");
        Assert.Contains("Yeni Şifreniz, Doğrulama Alanı ile Uyuşmuyor.", K("dokun btnGonder"));
        K("");
        // Only the old password and the repeat are retyped. The new-password field still holds
        // 1111, so typed values survive a closed message.
        K("yaz txtEskiSifre 0000");
        K("yaz txtYeniSifreTekrar 1111");
        Assert.Contains("Mevcut şifreniz hatalı.", K("dokun btnGonder"));
        K("");
        K("yaz txtEskiSifre 2468");
        Assert.Contains("Şifreniz değiştirilmiştir.", K("dokun btnGonder"));
        // After a successful change, closing the message returns to the login page, and from then
        // on the service refuses the old password.
        Assert.Contains("(Login)", K(""));
        Assert.Contains("Üye numarası veya şifre hatalı.", Giris("100500", "2468"));
        K("");
        Assert.Contains("(AnaSayfaDetail)", Giris("100500", "1111"));
    }

    [Fact]
    public void Eposta_guncellenir_ve_gecersiz_adresi_reddeder()
    {
        Giris();
        Menu("Ayarlar");
        K("sekme İletişim Güncelleme");
        K("yaz txtYeniEposta ayse@ornek.example");
        // The repeat differs from the address only by its last character, which is enough to trip
        // the mismatch check.
        K("yaz txtYeniEpostaTekrar ayse@ornek.exampl");
        Assert.Contains("Yeni E-Posta Adresiniz, Doğrulama Alanı ile Uyuşmuyor.", K("dokun btnEpostaGuncelle"));
        K("");
        K("yaz txtYeniEposta ayse");
        K("yaz txtYeniEpostaTekrar ayse");
        Assert.Contains("Geçerli bir e-posta adresi giriniz.", K("dokun btnEpostaGuncelle"));
        K("");
        K("yaz txtYeniEposta ayse@ornek.example");
        K("yaz txtYeniEpostaTekrar ayse@ornek.example");
        Assert.Contains("E-posta adresiniz güncellenmiştir.", K("dokun btnEpostaGuncelle"));
        Assert.Contains("(Login)", K(""));
    }

    [Fact]
    public void On_tanimli_taksit_okunur_ve_degisir()
    {
        Giris("100300", "4321");
        Menu("Ayarlar");
        Assert.Contains("<txtTaksit>: 24", K("sekme Ön Tanımlı Taksit"));
        // Zero and non-numeric text both get the invalid-number message. The value 40 passes that
        // check and reaches the 1 to 36 range message instead.
        K("yaz txtTaksit 0");
        Assert.Contains("Lütfen Geçerli Bir Taksit Sayısı Giriniz.", K("dokun btnTaksitGuncelle"));
        K("");
        K("yaz txtTaksit on iki");
        Assert.Contains("Lütfen Geçerli Bir Taksit Sayısı Giriniz.", K("dokun btnTaksitGuncelle"));
        K("");
        K("yaz txtTaksit 40");
        Assert.Contains("Taksit sayısı 1 ile 36 arasında olmalıdır.", K("dokun btnTaksitGuncelle"));
        K("");
        K("yaz txtTaksit 18");
        Assert.Contains("Ön tanımlı taksit sayınız güncellenmiştir.", K("dokun btnTaksitGuncelle"));
        K("");
        // The page is reopened so the field is read back from the service and shows the saved 18.
        Menu("Ayarlar");
        Assert.Contains("<txtTaksit>: 18", K("sekme Ön Tanımlı Taksit"));
    }

    [Fact]
    public void Iletisim_talep_gonderir_ve_mail_baglantisini_acar()
    {
        Giris();
        var ekran = Menu("Bize Ulaşın");
        Assert.Contains("<cmbBirim>:  (Üye İlişkileri; Krediler; Finans; Bordro)", ekran);
        Assert.Contains("Lütfen Mesaj Metnini Giriniz.", K("dokun btnGonder"));
        K("");
        K("yaz txtMetin Aidat sorusu");
        // Once the message text is present, the missing request type is the next thing reported.
        Assert.Contains("Lütfen Mesaj Türünü Giriniz.", K("dokun btnGonder"));
        K("");
        K("sec cmbBasvuruTuru Öneri");
        K("sec cmbBirim Krediler");
        Assert.Contains("<lblMesaj>: Talebiniz alınmıştır. Talep No:", K("dokun btnGonder"));
        K("geri");
        K("dokun lblbordro");
        // Tapping the payroll label opens a mail link. AcilanAdresler records each opened address,
        // and the last one is checked.
        Assert.Equal("mailto:bordro@kurum.example", Telefon.AcilanAdresler[^1]);
    }

    [Fact]
    public void Servis_deneme_sayfasi_tum_adimlari_calistirir()
    {
        Yeni("TestTeldavio");
        Assert.Contains("\"HarcamaKalan\":", K("dokun btnGiris"));
        // The start screen and the screen after the tap are joined, so the device id may appear in
        // either one.
        Assert.Contains("\"device_id\": \"test2\"", Yeni("solvelia") + K("dokun buton"));
        Assert.Contains("(Page1)", Yeni("Page1"));
    }
}
