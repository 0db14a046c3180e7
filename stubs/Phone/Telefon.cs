// Stand-in for the phone's Xamarin.Forms platform (there is no Android device or renderer here).
// It gives Xamarin.Forms a platform (Device.PlatformServices, system resources, one UI thread),
// shows the app's pages as text and carries out typed commands through the app's own handlers.
// The console program (Program.cs) and the tests both drive the app through this class.
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Switch = Xamarin.Forms.Switch;

namespace Phone;

public static class Telefon
{
    static readonly BlockingCollection<Action> kuyruk = new();
    static readonly Thread ui = new(Dongu) { IsBackground = true, Name = "UI" };
    static int bekleyenHttp, calisan, acikIs;
    static bool sessiz;
    static DateTime sonIs = DateTime.Now;
    static List<Oge> ogeler = new();

    /// <summary>Alerts the app showed and nobody answered yet, oldest first.</summary>
    public static readonly List<AlertArguments> Uyarilar = new();
    /// <summary>Exceptions that reached the UI thread.</summary>
    public static readonly List<string> Hatalar = new();
    /// <summary>Addresses the app asked the phone to open (mailto: and the like).</summary>
    public static readonly List<string> AcilanAdresler = new();
    public static Application App { get; private set; }

    static void Hazirla()
    {
        // The culture of every thread is fixed to Turkish here, while a phone takes its culture
        // from the device's language settings.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("tr-TR");
        DiagnosticListener.AllListeners.Subscribe(new HttpSayaci());
        ui.Start();
        Calistir(() =>
        {
            Device.PlatformServices = new Platform();
            Device.Info = new Bilgi();
            DependencyService.Register<ISystemResourcesProvider, Kaynaklar>();
            MessagingCenter.Subscribe<Page, AlertArguments>(Uyarilar, Page.AlertSignalName, (p, a) => Uyarilar.Add(a));
        });
    }

    /// <summary>
    /// Starts the app anew: App's MainPage, or the page class of the app named by sayfa.
    /// </summary>
    public static string Baslat(string sayfa = null)
    {
        if (!ui.IsAlive) Hazirla();
        Calistir(() =>
        {
            // Handlers of the previous app that still wait (on an unanswered alert) are forgotten.
            Uyarilar.Clear();
            Hatalar.Clear();
            acikIs = 0;
            PopupNavigation.PopAllAsync();
            App = new DalsaVio.App();
            Application.Current = App;
            if (sayfa != null)
            {
                var tur = typeof(DalsaVio.App).Assembly.GetTypes().FirstOrDefault(t => t.Name.Equals(sayfa, StringComparison.OrdinalIgnoreCase) && typeof(Page).IsAssignableFrom(t))
                    ?? throw new ArgumentException("Uygulamada böyle bir sayfa yok: " + sayfa);
                App.MainPage = (Page)Activator.CreateInstance(tur);
            }
        });
        Bekle();
        return Ekran();
    }

    /// <summary>
    /// Carries out one typed command, waits until the app is idle and gives the screen.
    /// </summary>
    public static string Komut(string satir)
    {
        string cevap = null;
        Calistir(() => cevap = Uygula(satir.Trim()));
        Bekle();
        return (cevap == null ? "" : cevap + "\n") + Ekran();
    }

    public static string Ekran()
    {
        string metin = null;
        Calistir(() => metin = Yazdir());
        return metin;
    }

    static string Uygula(string satir)
    {
        if (Uyarilar.Count > 0)
        {
            var uyari = Uyarilar[0];
            Uyarilar.RemoveAt(0);
            uyari.SetResult(uyari.Cancel == null || !satir.Equals(uyari.Cancel, StringComparison.OrdinalIgnoreCase) && !satir.Equals("hayır", StringComparison.OrdinalIgnoreCase));
            return null;
        }
        var parca = satir.Split(' ', 2);
        var arg = parca.Length > 1 ? parca[1].Trim() : "";
        switch (parca[0].ToLowerInvariant())
        {
            case "yaz":
                {
                    var ikinci = arg.Split(' ', 2);
                    var oge = Bul(ikinci[0]);
                    var deger = ikinci.Length > 1 ? ikinci[1] : "";
                    switch (oge?.Eleman)
                    {
                        case InputView g: g.Text = deger; break;
                        case EntryCell h: h.Text = deger; break;
                        case Stepper s: s.Value = double.Parse(deger, CultureInfo.InvariantCulture); break;
                        default: return "Yazılacak alan yok: " + ikinci[0];
                    }
                    return null;
                }
            case "dokun":
                return Dokun(arg);
            case "sec":
                {
                    var ikinci = arg.Split(' ', 2);
                    if (Bul(ikinci[0])?.Eleman is not Picker p || ikinci.Length < 2) return "Seçim listesi yok: " + ikinci[0];
                    var sira = p.Items.IndexOf(ikinci[1]);
                    if (sira < 0 && int.TryParse(ikinci[1], out var n)) sira = n - 1;
                    if (sira < 0 || sira >= p.Items.Count) return "Listede yok: " + ikinci[1];
                    p.SelectedIndex = sira;
                    return null;
                }
            case "sekme":
                {
                    var sekmeli = Zincir().OfType<TabbedPage>().LastOrDefault();
                    var sekme = sekmeli?.Children.FirstOrDefault(c => string.Equals(c.Title, arg, StringComparison.OrdinalIgnoreCase));
                    if (sekme == null) return "Sekme yok: " + arg;
                    sekmeli.CurrentPage = sekme;
                    return null;
                }
            case "menu":
                {
                    var ana = Zincir().OfType<MasterDetailPage>().LastOrDefault();
                    if (ana == null) return "Menü yok.";
                    ana.IsPresented = !ana.IsPresented;
                    return null;
                }
            case "geri":
                if (PopupNavigation.PopupStack.Count > 0) PopupNavigation.RemovePageAsync(PopupNavigation.PopupStack[^1]);
                else if (Zincir().OfType<NavigationPage>().LastOrDefault(n => n.Navigation.NavigationStack.Count > 1) is NavigationPage np) np.PopAsync();
                else if (App.MainPage.Navigation.ModalStack.Count > 0) App.MainPage.Navigation.PopModalAsync();
                else return "Geri gidilecek sayfa yok.";
                return null;
            default:
                return "Komutlar: yaz <alan> <metin> | dokun <ad veya yazı> [satır no] | sec <liste> <öğe> | sekme <başlık> | menu | geri | cik";
        }
    }

    static string Dokun(string arg)
    {
        var oge = Bul(arg);
        var ikinci = arg.Split(' ', 2);
        if (oge == null && ikinci.Length == 2 && int.TryParse(ikinci[1], out var sira))
            oge = ogeler.FirstOrDefault(o => o.Liste != null && o.Ad == ikinci[0] && o.Satir == sira - 1 && o.Eleman == null);
        switch (oge?.Eleman)
        {
            case null when oge?.Liste != null:
                oge.Liste.NotifyRowTapped(oge.Satir, null);
                return null;
            case Button b:
                ((IButtonController)b).SendClicked();
                return null;
            case ToolbarItem t:
                ((IMenuItemController)t).Activate();
                return null;
            case Switch s:
                s.IsToggled = !s.IsToggled;
                return null;
            case View v when v.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                foreach (var g in v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) g.SendTapped(v);
                return null;
        }
        return "Dokunulacak öğe yok: " + arg;
    }

    /// <summary>By x:Name first, then by the text shown (a row matches on any of its texts).</summary>
    static Oge Bul(string ad)
    {
        Yazdir();
        return ogeler.FirstOrDefault(o => o.Ad == ad && (o.Liste == null || o.Eleman != null))
            ?? ogeler.FirstOrDefault(o => o.Metin == ad)
            ?? ogeler.FirstOrDefault(o => o.Liste != null && o.Eleman == null && o.Metin.Split(" | ").Contains(ad));
    }

    /// <summary>The pages from the one on top of all down to the one shown in it.</summary>
    static List<Page> Zincir()
    {
        var zincir = new List<Page>();
        Page p = PopupNavigation.PopupStack.LastOrDefault() ?? App.MainPage.Navigation.ModalStack.LastOrDefault() ?? App.MainPage;
        while (p != null)
        {
            zincir.Add(p);
            p = p switch
            {
                NavigationPage n => n.CurrentPage,
                MasterDetailPage m => m.IsPresented ? m.Master : m.Detail,
                TabbedPage t => t.CurrentPage,
                _ => null
            };
        }
        return zincir;
    }

    static string Yazdir()
    {
        var zincir = Zincir();
        var adlar = new Dictionary<object, string>();
        foreach (var sayfa in zincir)
            for (var t = sayfa.GetType(); t != null && !t.Namespace.StartsWith("Xamarin"); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(sayfa) is Element e) adlar.TryAdd(e, f.Name);
        ogeler = new List<Oge>();
        var sb = new StringBuilder();
        foreach (var sayfa in zincir)
        {
            var baslik = $"== {sayfa.Title} ({sayfa.GetType().Name})";
            if (sayfa is TabbedPage t) baslik += " sekmeler: " + string.Join(" ", t.Children.Select(c => c == t.CurrentPage ? $"*{c.Title}*" : $"[{c.Title}]"));
            if (sayfa is MasterDetailPage) baslik += " (menu: yan menüyü açar/kapatır)";
            sb.AppendLine(baslik);
            foreach (var arac in sayfa.ToolbarItems)
                Ekle(sb, new Oge(arac, Ad(adlar, arac), arac.Text ?? arac.IconImageSource?.ToString()), 0, "araç");
        }
        var ust = zincir[^1];
        if (ust is ContentPage cp) Gez(sb, cp.Content, adlar, 1);
        foreach (var u in Uyarilar)
            sb.AppendLine($"!! UYARI: {u.Title} {u.Message} " + string.Join(" ", new[] { u.Accept, u.Cancel }.Where(b => b != null).Select(b => $"[{b}]")));
        return sb.ToString();
    }

    static string Ad(Dictionary<object, string> adlar, object e) => adlar.TryGetValue(e, out var ad) ? ad : null;

    static void Ekle(StringBuilder sb, Oge oge, int derinlik, string tur)
    {
        ogeler.Add(oge);
        sb.Append(new string(' ', derinlik * 2)).Append(tur);
        if (oge.Ad != null) sb.Append(" <").Append(oge.Ad).Append('>');
        sb.Append(": ").AppendLine(oge.Metin);
    }

    static void Gez(StringBuilder sb, object o, Dictionary<object, string> adlar, int d)
    {
        if (o is VisualElement ve && !ve.IsVisible) return;
        switch (o)
        {
            case ListView lv:
                var liste = Ad(adlar, lv);
                var satirlar = lv.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
                Ekle(sb, new Oge(lv, liste, $"{satirlar.Count} satır"), d, "liste");
                if (lv.Header is View baslik) Gez(sb, baslik, adlar, d + 1);
                for (int i = 0; i < satirlar.Count; i++)
                {
                    var sablon = lv.ItemTemplate is DataTemplateSelector secici ? secici.SelectTemplate(satirlar[i], lv) : lv.ItemTemplate;
                    var hucre = sablon?.CreateContent() as Cell;
                    var metin = satirlar[i].ToString();
                    if (hucre != null)
                    {
                        hucre.BindingContext = satirlar[i];
                        var alt = new StringBuilder();
                        var onceki = ogeler;
                        ogeler = new List<Oge>();
                        Gez(alt, hucre, adlar, 0);
                        metin = string.Join(" | ", ogeler.Where(x => !string.IsNullOrEmpty(x.Metin)).Select(x => x.Metin));
                        ogeler = onceki;
                    }
                    Ekle(sb, new Oge(null, liste, metin) { Liste = lv, Satir = i }, d + 1, $"#{i + 1}");
                }
                break;
            case TableView tv:
                foreach (var bolum in tv.Root)
                {
                    sb.Append(new string(' ', d * 2)).AppendLine("-- " + bolum.Title);
                    foreach (var hucre in bolum) Gez(sb, hucre, adlar, d + 1);
                }
                break;
            case ViewCell vc: Gez(sb, vc.View, adlar, d); break;
            case EntryCell ec: Ekle(sb, new Oge(ec, Ad(adlar, ec), ec.Text), d, $"giriş({ec.Label ?? ec.Placeholder})"); break;
            case TextCell tc: Ekle(sb, new Oge(tc, Ad(adlar, tc), tc.Text), d, "yazı"); break;
            case ScrollView sv: Gez(sb, sv.Content, adlar, d); break;
            case ContentView cv: Gez(sb, cv.Content, adlar, d); break;
            case Layout<View> l:
                if (l.GestureRecognizers.Count > 0) Ekle(sb, new Oge(l, Ad(adlar, l), ""), d, "dokunulur alan");
                foreach (var c in l.Children) Gez(sb, c, adlar, d + 1);
                break;
            case Label lb when lb.GestureRecognizers.Count > 0: Ekle(sb, new Oge(lb, Ad(adlar, lb), lb.Text), d, "bağlantı"); break;
            case Label lb when !string.IsNullOrEmpty(lb.Text) || Ad(adlar, lb) != null: Ekle(sb, new Oge(lb, Ad(adlar, lb), lb.Text), d, "yazı"); break;
            case Entry en: Ekle(sb, new Oge(en, Ad(adlar, en), en.Text), d, $"giriş({en.Placeholder})" + (en.IsEnabled ? "" : " kapalı")); break;
            case Editor ed: Ekle(sb, new Oge(ed, Ad(adlar, ed), ed.Text), d, "metin alanı"); break;
            case Button b: Ekle(sb, new Oge(b, Ad(adlar, b), b.Text ?? b.ImageSource?.ToString()), d, "düğme"); break;
            case Switch s: Ekle(sb, new Oge(s, Ad(adlar, s), s.IsToggled ? "açık" : "kapalı"), d, "anahtar"); break;
            case Stepper st: Ekle(sb, new Oge(st, Ad(adlar, st), st.Value.ToString(CultureInfo.InvariantCulture)), d, "sayaç"); break;
            case Picker p: Ekle(sb, new Oge(p, Ad(adlar, p), $"{p.SelectedItem} ({string.Join("; ", p.Items)})"), d, "seçim listesi"); break;
            case View v when v.GestureRecognizers.Count > 0: Ekle(sb, new Oge(v, Ad(adlar, v), (v as Image)?.Source?.ToString() ?? ""), d, "dokunulur"); break;
        }
    }

    /// <summary>
    /// Waits until the UI thread has nothing queued, no HTTP request is open, and a moment passed
    /// quietly: a short one once the app's async handlers have finished or wait for an alert's
    /// answer, a long one while they run. Pages get IsPlatformEnabled on the way, so their alerts
    /// reach the phone, and Appearing the first time, as on the phone.
    /// </summary>
    public static void Bekle()
    {
        var son = DateTime.Now.AddSeconds(20);
        while (DateTime.Now < son)
        {
            Calistir(Etkinlestir);
            var sessizlik = acikIs <= 0 || Uyarilar.Count > 0 ? 50 : 2000;
            if (kuyruk.Count == 0 && calisan == 0 && bekleyenHttp == 0 && (DateTime.Now - sonIs).TotalMilliseconds > sessizlik) return;
            Thread.Sleep(20);
        }
    }

    static void Etkinlestir()
    {
        var sayfalar = new Stack<Element>(PopupNavigation.PopupStack.Cast<Element>().Concat(App.MainPage.Navigation.ModalStack).Append(App.MainPage));
        while (sayfalar.Count > 0)
        {
            var e = sayfalar.Pop();
            if (e is Page p && !p.IsPlatformEnabled) { p.IsPlatformEnabled = true; p.SendAppearing(); }
            if (e is Page) foreach (var c in ((IElementController)e).LogicalChildren.OfType<Page>()) sayfalar.Push(c);
        }
        sessiz = true;
    }

    public static void Calistir(Action is_)
    {
        if (Thread.CurrentThread == ui)
        {
            is_();
            return;
        }
        using var bitti = new ManualResetEventSlim();
        Gonder(() => { try { is_(); } finally { bitti.Set(); } });
        bitti.Wait();
    }

    static void Gonder(Action is_) => kuyruk.Add(is_);

    static void Dongu()
    {
        SynchronizationContext.SetSynchronizationContext(new UiBaglami());
        foreach (var is_ in kuyruk.GetConsumingEnumerable())
        {
            Interlocked.Increment(ref calisan);
            try { is_(); }
            catch (Exception e)
            {
                Hatalar.Add(e.ToString());
                Console.WriteLine("!! HATA: " + e.Message);
            }
            finally
            {
                if (!sessiz) sonIs = DateTime.Now;
                sessiz = false;
                Interlocked.Decrement(ref calisan);
            }
        }
    }

    class Oge(object eleman, string ad, string metin)
    {
        public object Eleman = eleman;
        public string Ad = ad, Metin = metin ?? "";
        public ListView Liste;
        public int Satir;
    }

    class UiBaglami : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) => Gonder(() => d(state));
        public override void Send(SendOrPostCallback d, object state) => Calistir(() => d(state));
        public override SynchronizationContext CreateCopy() => this;
        public override void OperationStarted() => Interlocked.Increment(ref acikIs);
        public override void OperationCompleted() => Interlocked.Decrement(ref acikIs);
    }

    /// <summary>Counts the HTTP requests that are on their way, so Bekle waits for them.</summary>
    class HttpSayaci : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        public void OnNext(DiagnosticListener l)
        {
            if (l.Name == "HttpHandlerDiagnosticListener") l.Subscribe(this, _ => true);
        }

        public void OnNext(KeyValuePair<string, object> olay)
        {
            if (olay.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref bekleyenHttp);
            if (olay.Key == "System.Net.Http.HttpRequestOut.Stop") Interlocked.Decrement(ref bekleyenHttp);
            sonIs = DateTime.Now;
        }

        public void OnCompleted() { }
        public void OnError(Exception error) { }
    }

    class Kaynaklar : ISystemResourcesProvider
    {
        /// <summary>
        /// Gives an empty dictionary, so none of the Device.Styles keys resolve here, unlike the
        /// Android platform, which fills the system resources with styles such as the body and
        /// title text styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// Screen size and scaling are fixed numbers: 1080 by 1920 pixels at a factor of 3, which gives
    /// 360 by 640 scaled units. On a device these values come from the display.
    /// </summary>
    class Bilgi : DeviceInfo
    {
        public override Size PixelScreenSize => new(1080, 1920);
        public override Size ScaledScreenSize => new(360, 640);
        public override double ScalingFactor => 3;
    }

    /// <summary>
    /// Both timer hooks are empty, so this ticker never sends a tick. Animations that Xamarin.Forms
    /// drives through the ticker do not advance here, whereas the Android ticker fires once per
    /// frame while it is enabled.
    /// </summary>
    class Saat : Ticker
    {
        protected override void EnableTimer() { }
        protected override void DisableTimer() { }
    }

    class Platform : IPlatformServices
    {
        public bool IsInvokeRequired => Thread.CurrentThread != ui;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// The theme is always Light, unlike a device, where it follows the system's dark or light
        /// setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => Gonder(action);
        public Ticker CreateTicker() => new Saat();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(input)));
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Medium => 16, NamedSize.Large => 20, _ => 14
        };
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);
        /// <summary>
        /// Throws for every call, so isolated storage is unavailable. On Android the platform
        /// returns a store for the application.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        /// <summary>
        /// Nothing is launched: the address is only recorded in AcilanAdresler and written to the
        /// console. On a phone, the platform hands the address to the system so that another app
        /// can open it.
        /// </summary>
        public void OpenUriAction(Uri uri)
        {
            AcilanAdresler.Add(uri.ToString());
            Console.WriteLine("AÇILAN ADRES: " + uri);
        }
        public void StartTimer(TimeSpan interval, Func<bool> callback) => Task.Run(async () =>
        {
            var devam = true;
            while (devam)
            {
                await Task.Delay(interval);
                Calistir(() => devam = callback());
            }
        });
        public void QuitApplication() => Environment.Exit(0);
        /// <summary>
        /// Every view measures as 100 by 20, whatever the view and the constraints. On a device the
        /// native renderer measures the view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new(new Size(100, 20));
    }
}
