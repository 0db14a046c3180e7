// The phone host's console: starts the member service replacement (unless DALSAVIO_URL already
// points the app elsewhere), starts the app on the stand-in platform and reads typed commands.
// An optional argument names another page class of the app to show instead of App's MainPage.
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Phone;

// The app keeps its files (the SQLite file) in the phone's personal folder: HOME/Documents here.
var veri = Path.Combine(AppContext.BaseDirectory, "telefon-veri");
Directory.CreateDirectory(Path.Combine(veri, "Documents"));
Environment.SetEnvironmentVariable("HOME", veri);
if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DALSAVIO_URL")))
{
    var servis = MemberService.UyeServisi.Olustur(new[] { "--urls", "http://127.0.0.1:0" });
    servis.StartAsync().Wait();
    var adres = servis.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
    Environment.SetEnvironmentVariable("DALSAVIO_URL", adres + "/Service/");
    Console.WriteLine("Üye servisi: " + adres);
}
Console.WriteLine(Telefon.Baslat(args.FirstOrDefault()));
string satir;
while ((satir = Console.ReadLine()) != null && satir.Trim() != "cik")
{
    if (satir.Trim().Length == 0 && Telefon.Uyarilar.Count == 0) continue;
    Console.WriteLine(Telefon.Komut(satir));
}
