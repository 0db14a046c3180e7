// Stand-in for the fund's member service (its REST API cannot be reached from here): a small
// ASP.NET Core server on 127.0.0.1 that answers every route ServiceManager builds, computed from
// its own seed data. State changes live in memory while it runs. SMS messages are printed on its
// console (and kept in SonSms) instead of being sent.
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace MemberService;

public static class UyeServisi
{
    const decimal AylikOran = 0.0099m;
    static readonly JsonSerializerOptions json = new() { PropertyNamingPolicy = null };
    static readonly object kilit = new();
    static readonly Dictionary<string, int> tokenlar = new();
    static readonly Dictionary<string, (string Kod, int Hata)> kodlar = new();
    static readonly Dictionary<string, JsonNode> bekleyenler = new();
    static readonly List<(int KimlikPK, string Tur, string Birim, string Mesaj)> talepler = new();
    static readonly string[] birimler = { "Üye İlişkileri", "Krediler", "Finans", "Bordro" };
    static readonly string[] turler = { "Bilgi Talebi", "Öneri", "Şikayet" };
    static List<Uye> uyeler;
    static List<Hesap> hesaplar;
    static List<Borc> borclar;
    static List<Basvuru> basvurular;
    static int sonPK = 900;

    /// <summary>The last SMS the service "sent" (it is printed on the console too).</summary>
    public static string SonSms { get; private set; }

    public static void Main(string[] args) => Olustur(args).Run();

    public static WebApplication Olustur(string[] args)
    {
        Tohumla();
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.ClearProviders();
        var app = builder.Build();
        app.Use(async (ctx, next) =>
        {
            // A bearer token that the service did not give is refused; calls without one go on.
            var yetki = ctx.Request.Headers.Authorization.ToString();
            if (yetki.StartsWith("Bearer ") && !tokenlar.ContainsKey(yetki.Substring(7)))
            {
                await Yaz(ctx, Hata("Oturumunuz geçersiz. Lütfen tekrar giriş yapın."));
                return;
            }
            await next();
        });
        // Unlike an OAuth 2.0 token service, this stub never expires tokens even though it reports
        // expires_in, and it does not read grant_type. A refresh_token request has no username, so
        // it gets the same 400 invalid_grant reply as a failed sign-in instead of a new token.
        app.MapPost("/Service/token", async ctx =>
        {
            var alanlar = await ctx.Request.ReadFormAsync();
            string kimlik = "";
            try { kimlik = Encoding.UTF8.GetString(Convert.FromBase64String(alanlar["username"].ToString())); } catch (FormatException) { }
            var parca = kimlik.Split('~', 2);
            object cevap;
            lock (kilit)
            {
                var uye = parca.Length == 2 ? UyeBul(parca[0]) : null;
                if (uye == null || uye.Sifre != parca[1])
                {
                    ctx.Response.StatusCode = 400;
                    cevap = new { error = "invalid_grant", error_description = "Üye numarası veya şifre hatalı." };
                }
                else
                {
                    var token = Guid.NewGuid().ToString("N");
                    tokenlar[token] = uye.KimlikPK;
                    cevap = new { access_token = token, token_type = "bearer", expires_in = 86399, refresh_token = Guid.NewGuid().ToString("N") };
                }
            }
            await Yaz(ctx, cevap);
        });
        Get(app, "Login/Login", q =>
        {
            var uye = UyeBul(q["UyeNoTc"]);
            if (uye == null || uye.Sifre != q["Sifre"]) return Hata("Üye numarası veya şifre hatalı.");
            return Tamam(new { uye.KimlikPK, uye.Adi, uye.Soyadi, uye.UyeNo, TcKimlikNo = uye.Tc }, "Giriş başarılı.");
        });
        Get(app, "Login/ForgotPassword", q =>
        {
            var uye = uyeler.FirstOrDefault(u => u.Tc == q["UyeNoTc"]);
            if (uye == null || uye.Gsm != q["GsmTel"]) return Hata("T.C. kimlik numarası ile GSM numarası sistemdeki kayıtla uyuşmuyor.");
            uye.Sifre = Kod(6);
            Sms(uye, $"Yeni şifreniz: {uye.Sifre}");
            return Tamam(null, "Yeni şifreniz kayıtlı GSM numaranıza gönderilmiştir.");
        });
        GetUye(app, "Hesap/Fons", (q, u) => Tamam(hesaplar.Where(h => h.KimlikPK == u.KimlikPK).Select(HesapJson)));
        GetUye(app, "Hesap/HesapFonDoldur", (q, u) => Tamam(Fonlar(u).Select(HesapJson)));
        GetUye(app, "Hesap/KaynakHesapDoldur", (q, u) => Tamam(Fonlar(u).Where(h => h.Bakiye > 0).Select(h => new { h.HesapPK, HesapTanimAdi = h.Adi, Bakiye = h.Bakiye })));
        Get(app, "Hesap/FonDetail", q =>
        {
            var hesap = hesaplar.FirstOrDefault(h => h.HesapPK == Sayi(q["HesapPK"]));
            if (hesap == null) return Hata("Hesap bulunamadı.");
            decimal bakiye = 0;
            return Tamam(hesap.Hareketler.Select(h => new { h.Aciklama, h.Tarih, h.Alacak, h.Borc, bakiye = bakiye += h.Alacak - h.Borc }).ToList());
        });
        GetUye(app, "Hesap/Debts", (q, u) => Tamam(Borclari(u).Where(b => q["All"] == "True" || b.Bakiye > 0).Select(BorcJson)));
        GetUye(app, "Hesap/DebtsSummary", (q, u) => Tamam(Borclari(u).Where(b => b.Bakiye > 0).GroupBy(b => b.Adi)
            .Select(g => new { HesapTanimAdi = g.Key, ToplamAnaPara = g.Sum(b => b.Bakiye) })));
        GetUye(app, "Hesap/DebtRequests", (q, u) => Tamam(basvurular.Where(b => b.KimlikPK == u.KimlikPK).Select(b => new
        {
            KimlikBorcBasvuruPK = b.PK, TalepTarihi = b.Tarih, ToplamTalep = b.Tutar, TalepTaksit = b.Taksit, b.Aciklama, MahsupBirikim = (decimal?)null, b.MahsupNormal
        })));
        Get(app, "Hesap/DeleteDebtApply", q =>
        {
            var basvuru = basvurular.FirstOrDefault(b => b.PK == Sayi(q["BasvuruPK"]));
            if (basvuru == null) return Hata("Başvuru bulunamadı.");
            basvurular.Remove(basvuru);
            return Tamam(null, "Başvurunuz silinmiştir.");
        });
        GetUye(app, "Hesap/PaymentPlan", (q, u) =>
        {
            var ay = AyBasi(DateTime.Today).AddMonths(1);
            var plan = new List<object>();
            for (var tutar = PlanTutari(u, ay); tutar > 0; ay = ay.AddMonths(1), tutar = PlanTutari(u, ay))
                plan.Add(new { YIL = ay.Year, AY = ay.Month, TH = tutar });
            return Tamam(plan);
        });
        GetUye(app, "Limit/Limit", (q, u) =>
        {
            var harcama = Borclari(u).Where(b => b.Kod == "PHB").Sum(b => b.Bakiye);
            return Tamam(new { NakitKullanilan = NakitBorcu(u), NakitKalan = NakitKalan(u), HarcamaKullanilan = harcama, HarcamaKalan = Math.Max(0, 5000 - harcama) });
        });
        GetUye(app, "Hesap/CreatePeriod", (q, u) => Tamam(Enumerable.Range(0, 12).Select(i => new { Value = AyBasi(DateTime.Today).AddMonths(-i).ToString("yyyyMM") })), uyeSart: false);
        GetUye(app, "Hesap/GetBordro", (q, u) =>
        {
            if (!DateTime.TryParseExact(q["Period"], "yyyyMM", null, System.Globalization.DateTimeStyles.None, out var donem)) return Hata("Geçersiz bordro dönemi.");
            var odendi = donem < AyBasi(DateTime.Today);
            var satirlar = Fonlar(u).Where(h => h.Baslangic <= donem).Select(h => Bordro(h.Kod, h.Adi + " Aidatı", h.Aylik, 0, odendi)).ToList();
            foreach (var b in Borclari(u))
            {
                var sira = (donem.Year - b.Baslangic.Year) * 12 + donem.Month - b.Baslangic.Month;
                if (sira >= 1 && sira <= b.Taksit) satirlar.Add(Bordro(b.SenetNo, b.Adi, Math.Round(b.AnaPara / b.Taksit, 2), Math.Round(b.Faiz / b.Taksit, 2), odendi));
            }
            return Tamam(satirlar);
        });
        GetUye(app, "Hesap/WithdrawInstallment", (q, u) =>
        {
            var limit = NakitKalan(u);
            if (limit <= 0) return Hata("Kullanılabilir nakit limitiniz bulunmamaktadır.");
            return Tamam(new { PnbList = Plan(limit, u.Taksit) });
        });
        Post(app, "Hesap/DebtCalculateTotal", (q, m) =>
        {
            var u = UyeBul(I(m, "KimlikPK"));
            if (u == null) return Hata("Üye bulunamadı.");
            var tutar = D(m, "Amount");
            var taksit = I(m, "InsNumber");
            if (tutar <= 0 || taksit < 1 || taksit > 36) return Hata("Tutar sıfırdan büyük, taksit sayısı 1 ile 36 arasında olmalıdır.");
            return Tamam(new { PnbList = Plan(tutar, taksit) });
        });
        Post(app, "Hesap/FonUpdate", (q, m) =>
        {
            var hesap = hesaplar.FirstOrDefault(h => h.HesapPK == I(m, "HesapPK"));
            if (hesap == null) return Hata("Hesap bulunamadı.");
            if (D(m, "AylikOdemeTutari") < 0) return Hata("Aidat tutarı sıfırdan küçük olamaz.");
            hesap.Aylik = D(m, "AylikOdemeTutari");
            return Tamam(null, "Aidat tutarınız güncellenmiştir.");
        });
        Post(app, "Hesap/FonWithdraw", (q, m) => Adim("FonWithdraw", m, I(m, "KimlikFk"), "SecurtCode", (u, adim) =>
        {
            var hesap = Fonlar(u).FirstOrDefault(h => h.HesapPK == I(m["Hesap"], "HesapPK"));
            if (hesap == null) return "Para çekilecek fonu seçiniz.";
            var tutar = D(m, "Amount");
            if (tutar <= 0 || tutar > hesap.Bakiye) return $"Tutar sıfırdan büyük ve fon bakiyesinden ({hesap.Bakiye:N2}) küçük olmalıdır.";
            if (adim == 1)
            {
                m["Hesap"] = JsonSerializer.SerializeToNode(HesapJson(hesap), json);
                m["Banka"] = new JsonObject { ["BankaAdi"] = u.Banka, ["SubeAdi"] = u.Sube, ["IbanNo"] = u.Iban };
                m["AmountWithText"] = Yazi(tutar);
                m["PaymantDate"] = DateTime.Today.AddDays(1);
                m["GsmTel"] = u.Gsm;
            }
            else if (adim == 3)
                hesap.Hareketler.Add(new Hareket("Fondan Para Çekme", DateTime.Today, 0, tutar));
            return null;
        }, "Fondan para çekme talebiniz alınmıştır."));
        Post(app, "Hesap/DebtApply", (q, m) => Adim("DebtApply", m, I(m, "KimlikFk"), "GuvenlikKodu", (u, adim) =>
        {
            var tutar = D(m, "ToplamTalep");
            var taksit = I(m, "TalepTaksit");
            if (tutar <= 0 || taksit < 1 || taksit > 36) return "Tutar sıfırdan büyük, taksit sayısı 1 ile 36 arasında olmalıdır.";
            if (adim == 1)
            {
                m["ToplamTalepYazi"] = Yazi(tutar);
                m["OdemeTarihi"] = DateTime.Today.AddDays(2);
                m["OdemeYapilacakBanka"] = u.Banka;
                m["OdemeYapilacakSube"] = u.Sube;
                m["OdemeYapilacakIban"] = u.Iban;
                m["PlatinKartNo"] = u.KartNo;
            }
            else if (adim == 3)
                basvurular.Add(new Basvuru(++sonPK, u.KimlikPK, DateTime.Today, tutar, taksit, "Borç Başvurusu", null));
            return null;
        }, "Borç başvurunuz alınmıştır."));
        Post(app, "Hesap/MahsupProcess", (q, m) =>
        {
            var u = UyeBul(I(m, "KimlikPK"));
            if (u == null) return Hata("Üye bulunamadı.");
            var nakit = Borclari(u).Where(b => b.Kod == "PNB" && b.Bakiye > 0).ToList();
            if (nakit.Count == 0) return Hata("Mahsup edilecek nakit borcunuz bulunmamaktadır.");
            var anapara = nakit.Sum(b => b.KalanAnaPara);
            var faiz = nakit.Sum(b => b.KalanFaiz);
            var iade = Math.Round(faiz / 2, 2);
            m["PnbMahsupAnapara"] = anapara;
            m["PnbMahsupFaiz"] = faiz;
            m["PnbMahsupIadeFaiz"] = iade;
            m["PnbMahsupDevir"] = anapara + faiz - iade;
            var adim = I(m, "WinzartId");
            var taksit = I(m, "PnbTaksit");
            if (adim >= 2 && (taksit < 1 || taksit > 36)) return Hata("Taksit sayısı 1 ile 36 arasında olmalıdır.");
            if (adim >= 2)
            {
                m["PnbOran"] = AylikOran * 100;
                m["PnbYeniAylikOdeme"] = Plan(anapara + faiz - iade, taksit)[0].Taksit;
            }
            if (adim != 3) return Tamam(m);
            if (I(m, "BasvuruKanali") != 309) return Hata("Geçersiz başvuru kanalı.");
            basvurular.Add(new Basvuru(++sonPK, u.KimlikPK, DateTime.Today, anapara + faiz - iade, taksit, "Mahsup Başvurusu", anapara + faiz - iade));
            return Tamam(m, "Mahsup başvurunuz alınmıştır.");
        });
        app.MapPost("/Service/Setting/PasswordReset", (HttpRequest r) => Cevap(r, q =>
        {
            var u = UyeBul(Sayi(q["KimlikPK"]));
            if (u == null) return Hata("Üye bulunamadı.");
            if (u.Sifre != q["oldPassword"]) return Hata("Mevcut şifreniz hatalı.");
            if (string.IsNullOrWhiteSpace(q["newPassword"])) return Hata("Yeni şifrenizi girmelisiniz.");
            u.Sifre = q["newPassword"];
            return Tamam(null, "Şifreniz değiştirilmiştir. Lütfen yeni şifrenizle giriş yapın.");
        }));
        GetUye(app, "Setting/UpdateMail", (q, u) =>
        {
            var mail = q["MailAdress"].ToString();
            if (mail.IndexOf('@') < 1 || !mail.Substring(mail.IndexOf('@')).Contains('.')) return Hata("Geçerli bir e-posta adresi giriniz.");
            u.Mail = mail;
            return Tamam(null, "E-posta adresiniz güncellenmiştir.");
        });
        app.MapPost("/Service/Setting/TanimliTaksit", (HttpRequest r) => Cevap(r, q =>
        {
            var u = UyeBul(Sayi(q["KimlikPK"]));
            if (u == null) return Hata("Üye bulunamadı.");
            var taksit = Sayi(q["Taksit"]);
            if (taksit == -1) return Tamam(new { Taksit = u.Taksit });
            if (taksit < 1 || taksit > 36) return Hata("Taksit sayısı 1 ile 36 arasında olmalıdır.");
            u.Taksit = taksit;
            return Tamam(null, "Ön tanımlı taksit sayınız güncellenmiştir.");
        }));
        Get(app, "General/SRCPageData", q => Tamam(string.Join(";", birimler) + "|" + string.Join(";", turler)));
        GetUye(app, "General/SRC", (q, u) =>
        {
            if (!turler.Contains(q["SRCType"].ToString()) || !birimler.Contains(q["Unit"].ToString())) return Hata("Talep türü ve birim listeden seçilmelidir.");
            if (string.IsNullOrWhiteSpace(q["Message"])) return Hata("Mesaj metni boş olamaz.");
            talepler.Add((u.KimlikPK, q["SRCType"], q["Unit"], q["Message"]));
            return Tamam(talepler.Count, $"Talebiniz alınmıştır. Talep No: {talepler.Count}");
        });
        return app;
    }

    /// <summary>
    /// The three steps of an application with an SMS code: 1 checks and fills it, 2 sends the
    /// code by SMS only, 3 checks the code in kodAlani and carries it out. Three wrong codes
    /// void the code.
    /// </summary>
    static object Adim(string tur, JsonNode m, int kimlikPK, string kodAlani, Func<Uye, int, string> isle, string bitti)
    {
        var u = UyeBul(kimlikPK);
        if (u == null) return Hata("Üye bulunamadı.");
        var adim = I(m, "WinzartId");
        var anahtar = tur + kimlikPK;
        if (adim == 3 && (!kodlar.TryGetValue(anahtar, out var kod) || kod.Kod != (string)m[kodAlani]))
        {
            if (kod.Kod != null && kod.Hata < 2) kodlar[anahtar] = (kod.Kod, kod.Hata + 1);
            else kodlar.Remove(anahtar);
            return Hata("Onay kodu hatalı.");
        }
        if (adim < 1 || adim > 3) return Hata("Geçersiz işlem adımı.");
        var hata = isle(u, adim);
        if (hata != null) return Hata(hata);
        if (adim == 2)
        {
            kodlar[anahtar] = (Kod(6), 0);
            Sms(u, $"Onay kodunuz: {kodlar[anahtar].Kod}");
        }
        else if (adim == 3)
            kodlar.Remove(anahtar);
        return Tamam(m, adim == 3 ? bitti : "");
    }

    static List<PnbSatir> Plan(decimal tutar, int taksit)
    {
        var oran = (double)AylikOran;
        var odeme = Math.Round(tutar * (decimal)(oran / (1 - Math.Pow(1 + oran, -taksit))), 2);
        var satirlar = new List<PnbSatir>();
        var kalan = tutar;
        var vade = AyBasi(DateTime.Today).AddMonths(1);
        for (int i = 1; i <= taksit; i++, vade = vade.AddMonths(1))
        {
            var faiz = Math.Round(kalan * AylikOran, 2);
            var anapara = i == taksit ? kalan : odeme - faiz;
            satirlar.Add(new PnbSatir(vade, vade.AddMonths(1).AddDays(-1), kalan, anapara, faiz, anapara + faiz, kalan - anapara));
            kalan -= anapara;
        }
        return satirlar;
    }

    static decimal PlanTutari(Uye u, DateTime ay) => Borclari(u)
        .Where(b => ay > b.Baslangic.AddMonths(b.Odenen) && ay <= b.Baslangic.AddMonths(b.Taksit)).Sum(b => b.Aylik);

    static object Bordro(string senet, string ad, decimal anapara, decimal faiz, bool odendi) => new
    {
        SenetNumarasi = senet, HesapAdi = ad, Anapara = anapara, Faiz = faiz, ToplamTahakkuk = anapara + faiz,
        TahsilatToplam = odendi ? anapara + faiz : 0, Kalan = odendi ? 0 : anapara + faiz
    };

    static object HesapJson(Hesap h) => new
    {
        h.HesapPK, HesapTanimKodu = h.Kod, HesapTanimAdi = h.Adi, HesapDurumu = h.Durum, BaslangicTarihi = h.Baslangic,
        KayitTarihi = h.Baslangic, ToplamAnaPara = h.Bakiye, AylikOdemeTutari = h.Aylik, Bakiye = h.Bakiye
    };

    static object BorcJson(Borc b) => new
    {
        b.HesapPK, HesapTanimKodu = b.Kod, HesapTanimAdi = b.Adi, SenetNumarasi = b.SenetNo, BaslangicTarihi = b.Baslangic,
        KayitTarihi = b.Baslangic, TaksitSayisi = b.Taksit, ToplamAnaPara = b.AnaPara, ToplamFaiz = b.Faiz, OdenenMiktar = b.Aylik * b.Odenen,
        AylikOdemeTutari = b.Aylik, b.KalanAnaPara, b.KalanFaiz, b.Bakiye
    };

    static IEnumerable<Hesap> Fonlar(Uye u) => hesaplar.Where(h => h.KimlikPK == u.KimlikPK && h.Durum == 172);

    static IEnumerable<Borc> Borclari(Uye u) => borclar.Where(b => b.KimlikPK == u.KimlikPK);

    static decimal NakitBorcu(Uye u) => Borclari(u).Where(b => b.Kod == "PNB").Sum(b => b.Bakiye);

    /// <summary>The cash limit (90% of the active funds) less the cash debt still owed.</summary>
    static decimal NakitKalan(Uye u) => Math.Max(0, Math.Round(Fonlar(u).Sum(h => h.Bakiye) * 0.9m, 2) - NakitBorcu(u));

    static Uye UyeBul(string noTc) => uyeler.FirstOrDefault(u => !string.IsNullOrEmpty(noTc) && (u.UyeNo == noTc || u.Tc == noTc));

    static Uye UyeBul(int kimlikPK) => uyeler.FirstOrDefault(u => u.KimlikPK == kimlikPK);

    static DateTime AyBasi(DateTime t) => new(t.Year, t.Month, 1);

    static int Sayi(string s) => int.TryParse(s, out var i) ? i : 0;

    static decimal D(JsonNode n, string alan) => n?[alan] is JsonValue v && v.TryGetValue<decimal>(out var d) ? d : 0;

    static int I(JsonNode n, string alan) => (int)D(n, alan);

    static string Kod(int uzunluk) => string.Concat(Enumerable.Range(0, uzunluk).Select(_ => Random.Shared.Next(10)));

    static void Sms(Uye u, string metin)
    {
        SonSms = metin;
        Console.WriteLine($"SMS {u.Gsm}: {metin}");
    }

    static object Tamam(object veri, string mesaj = "") => new { Result = true, Message = mesaj, Data = veri };

    static object Hata(string mesaj) => new { Result = false, Message = mesaj, Data = (object)null };

    static Task Yaz(HttpContext ctx, object cevap) => ctx.Response.WriteAsJsonAsync(cevap, json);

    static IResult Cevap(HttpRequest r, Func<IQueryCollection, object> isle)
    {
        lock (kilit) return Results.Json(isle(r.Query), json);
    }

    static void Get(WebApplication app, string yol, Func<IQueryCollection, object> isle) => app.MapGet("/Service/" + yol, (HttpRequest r) => Cevap(r, isle));

    static void GetUye(WebApplication app, string yol, Func<IQueryCollection, Uye, object> isle, bool uyeSart = true) => Get(app, yol, q =>
    {
        var u = UyeBul(Sayi(q["KimlikPK"]));
        return u == null && uyeSart ? Hata("Üye bulunamadı.") : isle(q, u);
    });

    static void Post(WebApplication app, string yol, Func<IQueryCollection, JsonNode, object> isle) => app.MapPost("/Service/" + yol, async (HttpRequest r) =>
    {
        JsonNode govde;
        try { govde = await JsonNode.ParseAsync(r.Body); } catch (JsonException) { govde = null; }
        lock (kilit) return Results.Json(govde == null ? Hata("İstek okunamadı.") : isle(r.Query, govde), json);
    });

    /// <summary>Turkish words for an amount, e.g. 1250.50 gives "BinİkiYüzElli TL Elli Kuruş".</summary>
    static string Yazi(decimal tutar)
    {
        var lira = (long)Math.Floor(tutar);
        var kurus = (int)Math.Round((tutar - lira) * 100);
        var metin = (lira == 0 ? "Sıfır" : Yazi(lira)) + " TL";
        return kurus > 0 ? metin + " " + Yazi(kurus) + " Kuruş" : metin;
    }

    static string Yazi(long sayi)
    {
        string[] birler = { "", "Bir", "İki", "Üç", "Dört", "Beş", "Altı", "Yedi", "Sekiz", "Dokuz" };
        string[] onlar = { "", "On", "Yirmi", "Otuz", "Kırk", "Elli", "Altmış", "Yetmiş", "Seksen", "Doksan" };
        if (sayi >= 1000000) return Yazi(sayi / 1000000) + "Milyon" + Yazi(sayi % 1000000);
        if (sayi >= 1000) return (sayi / 1000 == 1 ? "" : Yazi(sayi / 1000)) + "Bin" + Yazi(sayi % 1000);
        if (sayi >= 100) return (sayi / 100 == 1 ? "" : birler[sayi / 100]) + "Yüz" + Yazi(sayi % 100);
        return onlar[sayi / 10] + birler[sayi % 10];
    }

    static void Tohumla()
    {
        var bu = AyBasi(DateTime.Today);
        uyeler = new()
        {
            new(27631, "123456", "12345678901", "Ali", "Kaya", "5551112233", "TOKEN_PASSWORD", 12),
            new(52004, "100200", "10000000146", "Ayşe", "Yılmaz", "5321234567", "1234", 6),
            new(27110, "100300", "20000000046", "Mehmet", "Demir", "5339876543", "4321", 24),
            new(27800, "100400", "30000000046", "Zeynep", "Şahin", "5441234567", "5678", 12),
            new(27900, "100500", "40000000046", "Can", "Öztürk", "5051234567", "2468", 12),
        };
        hesaplar = new();
        borclar = new();
        foreach (var (u, i) in uyeler.Select((u, i) => (u, i)))
        {
            u.Mail = $"uye{u.UyeNo}@ornek.example";
            u.Iban = $"TR00 0001 0000 0000 0000 {u.KimlikPK:D5} 0";
            u.KartNo = $"5400 **** **** {u.KimlikPK % 10000:D4}";
            hesaplar.Add(Fon(u.KimlikPK == 27631 ? 1279920 : 1280000 + i, u, "BRK", "Birikim Fonu", 172, 150 + 50 * i, bu.AddMonths(-24)));
            hesaplar.Add(Fon(1281000 + i, u, "EMK", "Emeklilik Fonu", 172, 100, bu.AddMonths(-12)));
            hesaplar.Add(Fon(1282000 + i, u, "ESK", "Eski Dönem Fonu", 173, 0, bu.AddMonths(-60), 750));
            borclar.Add(new Borc(1290000 + i, u.KimlikPK, "PNB", "Platin Nakit Borç", bu.AddMonths(-4), 12, 3000, 360));
            borclar.Add(new Borc(1291000 + i, u.KimlikPK, "PHB", "Harcama Borcu", bu.AddMonths(-10), 6, 3000, 300));
        }
        borclar.Add(new Borc(1292000, 52004, "PHB", "Harcama Borcu", bu.AddMonths(-2), 10, 2500, 250));
        basvurular = new() { new Basvuru(501, 52004, DateTime.Today.AddDays(-10), 2000, 6, "Değerlendiriliyor", null) };
    }

    static Hesap Fon(int pk, Uye u, string kod, string ad, int durum, decimal aylik, DateTime baslangic, decimal devir = 0)
    {
        var hesap = new Hesap { HesapPK = pk, KimlikPK = u.KimlikPK, Kod = kod, Adi = ad, Durum = durum, Aylik = aylik, Baslangic = baslangic };
        if (devir > 0) hesap.Hareketler.Add(new Hareket("Devir", baslangic, devir, 0));
        for (var ay = baslangic; durum == 172 && ay < AyBasi(DateTime.Today); ay = ay.AddMonths(1))
            hesap.Hareketler.Add(new Hareket(ay.Month == 12 ? "Aidat ve Kar Payı" : "Aidat Ödemesi", ay.AddDays(14), ay.Month == 12 ? aylik * 2 : aylik, 0));
        return hesap;
    }
}

public record PnbSatir(DateTime VadeBaslangici, DateTime VadeSonu, decimal Toplam, decimal AnaparaToplam, decimal Faiz, decimal Taksit, decimal Bakiye);

public record Hareket(string Aciklama, DateTime Tarih, decimal Alacak, decimal Borc);

public record Basvuru(int PK, int KimlikPK, DateTime Tarih, decimal Tutar, int Taksit, string Aciklama, decimal? MahsupNormal);

public class Uye(int kimlikPK, string uyeNo, string tc, string adi, string soyadi, string gsm, string sifre, int taksit)
{
    public int KimlikPK = kimlikPK, Taksit = taksit;
    public string UyeNo = uyeNo, Tc = tc, Adi = adi, Soyadi = soyadi, Gsm = gsm, Sifre = sifre, Mail, Iban, KartNo;
    public string Banka = "Örnek Bankası", Sube = "Merkez Şubesi";
}

public class Hesap
{
    public int HesapPK, KimlikPK, Durum;
    public string Kod, Adi;
    public decimal Aylik;
    public DateTime Baslangic;
    public List<Hareket> Hareketler = new();
    public decimal Bakiye => Hareketler.Sum(h => h.Alacak - h.Borc);
}

public class Borc(int hesapPK, int kimlikPK, string kod, string adi, DateTime baslangic, int taksit, decimal anaPara, decimal faiz)
{
    public int HesapPK = hesapPK, KimlikPK = kimlikPK, Taksit = taksit;
    public string Kod = kod, Adi = adi, SenetNo = "S" + hesapPK;
    public DateTime Baslangic = baslangic;
    public decimal AnaPara = anaPara, Faiz = faiz, Aylik = Math.Round((anaPara + faiz) / taksit, 2);
    /// <summary>Instalments paid so far: one for each month begun since the start.</summary>
    public int Odenen => Math.Min(Taksit, (DateTime.Today.Year - Baslangic.Year) * 12 + DateTime.Today.Month - Baslangic.Month);
    public decimal Bakiye => Odenen == Taksit ? 0 : AnaPara + Faiz - Aylik * Odenen;
    public decimal KalanAnaPara => Math.Round(AnaPara * (Taksit - Odenen) / Taksit, 2);
    public decimal KalanFaiz => Math.Round(Faiz * (Taksit - Odenen) / Taksit, 2);
}
