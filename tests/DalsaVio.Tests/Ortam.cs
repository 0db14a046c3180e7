/*
 * A static constructor gives the run a private HOME folder and starts the member service on port
 * 0, so the system picks a free port. It then reads the bound address and hands it to the app
 * through DALSAVIO_URL. Test parallelism is off because every test drives the one static Telefon
 * and the same database file.
 */
using MemberService;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Phone;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DalsaVio.Tests;

/// <summary>
/// One member service on a loopback port for the whole run; each test starts the app anew on
/// the phone host's stand-in platform and fails if an exception reached the UI thread.
/// </summary>
public abstract class TelefonTesti : IDisposable
{
    static readonly string ev = Directory.CreateTempSubdirectory("dalsavio").FullName;
    protected static readonly string Adres;

    static TelefonTesti()
    {
        // HOME is set before any folder lookup, because on Unix the Personal folder, which holds
        // the database, resolves from it.
        Environment.SetEnvironmentVariable("HOME", ev);
        Directory.CreateDirectory(Path.Combine(ev, "Documents"));
        var servis = UyeServisi.Olustur(new[] { "--urls", "http://127.0.0.1:0" });
        servis.StartAsync().Wait();
        Adres = servis.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
        Environment.SetEnvironmentVariable("DALSAVIO_URL", Adres + "/Service/");
    }

    protected static string Yeni(string sayfa = null)
    {
        // Deleting the database first makes each start behave like a fresh install. File.Delete
        // does not fail when the file is missing.
        File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), App.DbName));
        return Telefon.Baslat(sayfa);
    }

    protected static string K(string komut) => Telefon.Komut(komut);

    protected static string Giris(string no = "100200", string sifre = "1234")
    {
        Yeni();
        K("yaz txtKullanici " + no);
        K("yaz txtPassword " + sifre);
        return K("dokun btnGiris");
    }

    protected static string Menu(string oge)
    {
        K("menu");
        return K("dokun " + oge);
    }

    /// <summary>
    /// Throws when the last SMS is shorter than six characters.
    /// </summary>
    protected static string SmsKodu => UyeServisi.SonSms[^6..];

    /// <summary>
    /// xUnit disposes each test instance after it runs, so any recorded UI exception fails the test
    /// even when all its asserts passed.
    /// </summary>
    public void Dispose() => Assert.Empty(Telefon.Hatalar);
}
