/*
 * Wraps every call the app makes to the member REST service: each public method builds one HTTP
 * request against Url, sends it and deserializes the JSON reply with Newtonsoft.Json, into Token
 * for sign-in and into MobileResult for everything else. Apart from Token, every request goes
 * through GetClient, which refreshes the shared IsConnected flag and attaches the stored bearer
 * token, so the flag is read only after GetClient has been awaited. When the device reports no
 * connection, the method returns the ConnectionError result, or an empty Token, without touching
 * the network. String arguments placed in a URL pass through EncodeQueryValue, while integer and
 * boolean arguments are appended as text directly.
 */
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using DalsaVio.Model;
using Xamarin.Forms;

namespace DalsaVio.Provider
{
    /// <summary>
    /// An instance keeps only its IsConnected flag between calls. A new HttpClient is created for
    /// every request, and the bearer token is read afresh from settings each time, so a token saved
    /// after construction is picked up by the next call.
    /// </summary>
    public class ServiceManager
    {
        /// <summary>
        /// The member service's address; DALSAVIO_URL points the app at another one (e.g. a local
        /// server).
        /// </summary>
        string Url = Environment.GetEnvironmentVariable("DALSAVIO_URL") ?? "https://rest.memberfund.example/Service/";

        /// <summary>
        /// Holds the result of the most recent connectivity check. It starts as true and is set in
        /// the constructor and again by GetClient and Token, then read by the method that made that
        /// check.
        /// </summary>
        bool IsConnected = true;

        public ServiceManager()
        {
            IsConnected = CheckConnection();
        }

        /// <summary>
        /// Returns a fresh client that asks for JSON and, when the stored "Token" session value is
        /// not empty, parses that value as Token JSON and sends its access_token as "Bearer
        /// &lt;access_token&gt;". As a side effect it updates IsConnected, which every caller tests
        /// right after awaiting this method.
        /// </summary>
        private async Task<HttpClient> GetClient()
        {
            IsConnected = CheckConnection();
            HttpClient client = new HttpClient();

            if (Helpers.Settings.GetSession("Token") != string.Empty)
            {
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + JsonConvert.DeserializeObject<Token>(Helpers.Settings.GetSession("Token")).access_token);
            }
            client.DefaultRequestHeaders.Add("Accept", "application/json");
            return client;
        }

        /// <summary>
        /// Requests a password grant from the token endpoint. It does not use GetClient, so no
        /// bearer header is sent, and it checks connectivity itself, returning a Token with default
        /// fields when offline.
        /// </summary>
        public async Task<Token> Token(string UyeNoTc, string Sifre)
        {
            HttpClient client = new HttpClient();
            IsConnected = CheckConnection();

            if (!IsConnected)
            {
                Token errToken = new Token();
                return errToken;
            }

            client.DefaultRequestHeaders.Add("Accept", "application/json");
            // The member number and secret are joined with "~" and Base64-encoded into the
            // username field: for example "123" and "ab" give "123~ab", which encodes to
            // "MTIzfmFi".
            var username = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(UyeNoTc + "~" + Sifre));
            // The password field carries Base64 of whatever Hashing.RandomString returns, not the
            // user's secret, which travels inside the username field.
            var password = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Hashing.RandomString()));
            // The form body is built by hand, so each Base64 value is percent-encoded: a raw "+"
            // would reach the server's form parser as a space.
            var data = "grant_type=password&username=" + EncodeQueryValue(username) + "&password=" + EncodeQueryValue(password);
            // Url is joined to each path by plain concatenation, here and in every other method,
            // so a DALSAVIO_URL value must end in "/" or the path runs into its last segment.
            var response = await client.PostAsync(Url + "token",new StringContent(data, Encoding.UTF8, "application/x-www-form-urlencoded"));
            var result = await response.Content.ReadAsStringAsync();
            // The body is deserialized whatever the HTTP status, and fields missing from an error
            // reply keep their default values.
            var jsonResult = JsonConvert.DeserializeObject<Token>(result);
            return jsonResult;
        }

        /// <summary>
        /// Sends the credentials and client IP as query parameters to Login/Login, with Kanal fixed
        /// at 3. Each string is escaped, so a secret such as "a+b&amp;c" arrives as "a%2Bb%26c"
        /// instead of splitting into extra parameters.
        /// </summary>
        public async Task<MobileResult> Login(string UyeNoTc, string Sifre, string Ip)
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                // The offline result takes the place of a server reply, so callers handle both
                // through the same Result and Message fields.
                return ConnectionError();
            }
            var requestUrl = Url + "Login/Login?UyeNoTc=" + EncodeQueryValue(UyeNoTc) + "&Sifre="+ EncodeQueryValue(Sifre) + "&Kanal=3&Ip="+EncodeQueryValue(Ip);
            var response = await client.GetAsync(requestUrl);
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        /// <summary>
        /// Both values are escaped, and a null GsmTel goes out as an empty "GsmTel=" parameter
        /// instead of throwing.
        /// </summary>
        public async Task<MobileResult> ForgotPassword(string UyeNoTc, string GsmTel)
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                return ConnectionError();
            }
            var response = await client.GetAsync(Url + "Login/ForgotPassword?UyeNoTc=" + EncodeQueryValue(UyeNoTc) + "&GsmTel=" + EncodeQueryValue(GsmTel));
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        /// <summary>
        /// The int key is appended through its ToString, so 42 becomes "KimlikPK=42" and needs no
        /// escaping. The same holds for every integer key below.
        /// </summary>
        public async Task<MobileResult> GetFons(int KimlikPK)
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                return ConnectionError();
            }
            var response = await client.GetAsync(Url + "Hesap/Fons?KimlikPK=" + KimlikPK);
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        public async Task<MobileResult> GetFonDetail(int HesapPK)
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                return ConnectionError();
            }
            var response = await client.GetAsync(Url + "Hesap/FonDetail?HesapPK=" + HesapPK);
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        /// <summary>
        /// Posts the model as a JSON body with Newtonsoft.Json's default naming, so renaming a
        /// HesapModel property changes the field the server receives unless the model pins names
        /// with attributes.
        /// </summary>
        public async Task<MobileResult> FonUpdate(HesapModel model)
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                return ConnectionError();
            }
            var response = await client.PostAsync(Url + "Hesap/FonUpdate", new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json"));
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        public async Task<MobileResult> FonWithdraw(WithdrawModel model)
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                return ConnectionError();
            }
            var response = await client.PostAsync(Url + "Hesap/FonWithdraw", new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json"));
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        /// <summary>
        /// The bool is appended through its ToString, so the query carries "All=True" or
        /// "All=False" with a capital first letter.
        /// </summary>
        public async Task<MobileResult> GetDebts(int KimlikPK, bool All)
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                return ConnectionError();
            }
            var response = await client.GetAsync(Url + "Hesap/Debts?KimlikPK=" + KimlikPK + "&All=" + All);
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        public async Task<MobileResult> GetDebtsSummary(int KimlikPK)
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                return ConnectionError();
            }
            var response = await client.GetAsync(Url + "Hesap/DebtsSummary?KimlikPK=" + KimlikPK);
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        public async Task<MobileResult> DebtRequests(int KimlikPK)
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                return ConnectionError();
            }
            var response = await client.GetAsync(Url + "Hesap/DebtRequests?KimlikPK=" + KimlikPK);
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        /// <summary>
        /// The deletion is requested with GET, with BasvuruPK in the query and no body.
        /// </summary>
        public async Task<MobileResult> DeleteDebtApply(int BasvuruPK)
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                return ConnectionError();
            }
            var response = await client.GetAsync(Url + "Hesap/DeleteDebtApply?BasvuruPK=" + BasvuruPK);
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        public async Task<MobileResult> DebtCalculateTotal(DebtCalculateTotalRequest model)
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                return ConnectionError();
            }
            var response = await client.PostAsync(Url + "Hesap/DebtCalculateTotal", new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json"));
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        public async Task<MobileResult> MahsupProcess(MahsupModel model)
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                return ConnectionError();
            }
            var response = await client.PostAsync(Url+"Hesap/MahsupProcess", new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json"));
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        public async Task<MobileResult> DeptAppyProcess(DebtApplyModel model)
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                return ConnectionError();
            }
            var response = await client.PostAsync(Url+"Hesap/DebtApply", new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json"));
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        public async Task<MobileResult> GetPaymentPlan(int KimlikPK)
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                return ConnectionError();
            }
            var response = await client.GetAsync(Url + "Hesap/PaymentPlan?KimlikPK=" + KimlikPK);
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        public async Task<MobileResult> Limits(int KimlikPK)
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                return ConnectionError();
            }
            var response = await client.GetAsync(Url + "Limit/Limit?KimlikPK=" + KimlikPK);
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        /// <summary>
        /// Both passwords travel in the query string of a POST whose body is null. They are escaped
        /// so that characters such as "&amp;", "=" or "#" stay inside their own parameter.
        /// </summary>
        public async Task<MobileResult> PasswordReset(int KimlikPK, string oldPass, string newPass)
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                return ConnectionError();
            }
            var response = await client.PostAsync(Url + "Setting/PasswordReset?KimlikPK=" + KimlikPK + "&oldPassword=" + EncodeQueryValue(oldPass) + "&newPassword=" + EncodeQueryValue(newPass), null);
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        /// <summary>
        /// The address is escaped, so "name+tag" is sent as "name%2Btag". Unescaped, a form-style
        /// decoder would read the "+" as a space.
        /// </summary>
        public async Task<MobileResult> UpdateMail(int KimlikPK, string MailAdress)
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                return ConnectionError();
            }
            var response = await client.GetAsync(Url + "Setting/UpdateMail?KimlikPK=" + KimlikPK + "&MailAdress=" + EncodeQueryValue(MailAdress));
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        /// <summary>
        /// Takes no arguments and sends no query, but still goes through GetClient, so the stored
        /// bearer token is attached.
        /// </summary>
        public async Task<MobileResult> GetSrcData()
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                return ConnectionError();
            }
            var response = await client.GetAsync(Url + "General/SRCPageData");
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        /// <summary>
        /// Type is sent under the parameter name SRCType. All three text values are escaped, so a
        /// Message such as "a b" arrives as "a%20b" and spaces or line breaks survive.
        /// </summary>
        public async Task<MobileResult> SRC(int KimlikPK, string Type, string Unit, string Message)
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                return ConnectionError();
            }
            var response = await client.GetAsync(Url + "General/SRC?KimlikPK=" + KimlikPK + "&SRCType=" + EncodeQueryValue(Type) + "&Unit=" + EncodeQueryValue(Unit) + "&Message=" + EncodeQueryValue(Message));
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        public async Task<MobileResult> GetBordroPeriod(int KimlikPK)
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                return ConnectionError();
            }
            var response = await client.GetAsync(Url + "Hesap/CreatePeriod?KimlikPK=" + KimlikPK);
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        public async Task<MobileResult> GetKaynakHesapDoldur(int KimlikPK)
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                return ConnectionError();
            }
            var response = await client.GetAsync(Url + "Hesap/KaynakHesapDoldur?KimlikPK=" + KimlikPK);
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        public async Task<MobileResult> GetWithdrawInstallment(int KimlikPK)
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                return ConnectionError();
            }
            var response = await client.GetAsync(Url + "Hesap/WithdrawInstallment?KimlikPK=" + KimlikPK);
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        public async Task<MobileResult> GetHesapFonDoldur(int KimlikPK)
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                return ConnectionError();
            }
            var response = await client.GetAsync(Url + "Hesap/HesapFonDoldur?KimlikPK=" + KimlikPK);
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        /// <summary>
        /// Period is sent escaped, exactly as the caller supplies it; no format is imposed here.
        /// </summary>
        public async Task<MobileResult> GetBordro(int KimlikPK, string Period)
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                return ConnectionError();
            }
            var response = await client.GetAsync(Url + "Hesap/GetBordro?KimlikPK=" + KimlikPK+ "&Period="+ EncodeQueryValue(Period));
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        /// <summary>
        /// Uses the same endpoint as SetOnTanimliTaksit and differs only in sending Taksit=-1. The
        /// "+ -1" concatenation produces the text "-1".
        /// </summary>
        public async Task<MobileResult> GetOnTanimliTaksit(int KimlikPK)
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                return ConnectionError();
            }
            var response = await client.PostAsync(Url + "Setting/TanimliTaksit?KimlikPK=" + KimlikPK + "&Taksit="+ -1, null);
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        /// <summary>
        /// Sends the caller's Taksit unchanged with no range check, so passing -1 produces the same
        /// request as GetOnTanimliTaksit.
        /// </summary>
        public async Task<MobileResult> SetOnTanimliTaksit(int KimlikPK, int Taksit)
        {
            HttpClient client = await GetClient();
            if (!IsConnected)
            {
                return ConnectionError();
            }
            var response = await client.PostAsync(Url + "Setting/TanimliTaksit?KimlikPK=" + KimlikPK + "&Taksit="+ Taksit, null);
            var result = await response.Content.ReadAsStringAsync();
            var jsonResult = JsonConvert.DeserializeObject<MobileResult>(result);
            return jsonResult;
        }

        #region Metodlar

        /// <summary>
        /// Reads the network state from the connectivity plugin at call time. Nothing is cached
        /// here; the instance field IsConnected keeps the latest value.
        /// </summary>
        public static bool CheckConnection()
        {
            return CrossConnectivity.Current.IsConnected;
        }

        /// <summary>
        /// Null becomes an empty string because Uri.EscapeDataString throws on null. Anything else
        /// is percent-encoded except letters, digits and "-._~", so "a b/c" becomes "a%20b%2Fc".
        /// </summary>
        private static string EncodeQueryValue(string value)
        {
            return value == null ? string.Empty : Uri.EscapeDataString(value);
        }

        /// <summary>
        /// Builds the failure result used when the device is offline, with Result false and a fixed
        /// Message, so callers can show or test it the same way as a failed server reply.
        /// </summary>
        public static MobileResult ConnectionError()
        {
            var model = new MobileResult();
            model.Message = "Bağlantı Hatası";
            model.Result = false;
            return model;
        }

        #endregion
    }
}
