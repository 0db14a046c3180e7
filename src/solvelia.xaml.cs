/*
 * Parses a fixed JSON array of device records on a button click and shows the result, unescaped,
 * in a label. JsonApiClient shares one HttpClient and one JsonSerializer across calls and streams
 * an HTTP response straight into the serializer. ObjavaPostItem has the same two fields as the
 * array's elements.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalsaVio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class solvelia : ContentPage
    {

        public solvelia()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// Click handler; any exception thrown while parsing is caught here.
        /// </summary>
        private void buton_Clicked(object sender, EventArgs e)
        {
            try
            {
                Dictionary<string, string> myarray = new Dictionary<string, string>();
                myarray["key1"] = "value1";

                ObjavaPostItem obj = new ObjavaPostItem();

                
                string jsArrayString = "[{\"device_id\":\"test1\", \"lastObjava\":\"2018-01-28\"}, {\"device_id\":\"test2\", \"lastObjava\":\"2018-01-29\"}]";
                
                JsonSerializerSettings ayarlar = new JsonSerializerSettings
                {
                    Formatting = Newtonsoft.Json.Formatting.Indented,
                    NullValueHandling = NullValueHandling.Ignore,
                    DefaultValueHandling = DefaultValueHandling.Ignore,
                    StringEscapeHandling = StringEscapeHandling.Default
                    
                };

                // With no target type, the array is parsed into a generic token tree, and ToString
                // writes it back out as JSON text.
                JsResult.Text = JsonConvert.DeserializeObject(jsArrayString, ayarlar).ToString();
                // Turns backslash escape sequences in that text into the characters they stand
                // for.
                JsResult.Text = Regex.Unescape(JsResult.Text);
                string z = jsArrayString.Replace("\\","");
            }
            catch
            {
                var lala = e.ToString();
            }

        }
    }
    

    

    public class JsonApiClient
    {
        
       
        /// <summary>
        /// One static client is reused by every call instead of being created per request.
        /// </summary>
        private static HttpClient _client = new HttpClient();
        private static async Task<T> GetDataObjectFromAPI<T>(string apiUrl)
        {
            // The response body is read as a stream, so it is never held whole in a string.
            using (var stream = await _client.GetStreamAsync(apiUrl).ConfigureAwait(false))
            using (var reader = new System.IO.StreamReader(stream))
            using (var json = new JsonTextReader(reader))
            {
                if (json == null)
                {
                    return default(T);
                }

                return _serializer.Deserialize<T>(json);
            }
        }
        private static JsonSerializer _serializer = new JsonSerializer();
    }
    /// <summary>
    /// Property names match the JSON keys exactly.
    /// </summary>
    public class ObjavaPostItem
    {
        public string device_id { get; set; }
        public string lastObjava { get; set; }
    }

}
