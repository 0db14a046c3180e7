/*
 * Runs an ordered sequence of remote service calls on a button click and shows the results in
 * lblResult. Every call goes through one ServiceManager and returns a MobileResult whose Data is
 * either split on delimiters or parsed with Json.NET. GetSrcData feeds SRC, and GetBordroPeriod
 * feeds GetBordro. The label is both appended to and replaced, so only text written after the last
 * replacement stays visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using DalsaVio.Helpers;
using DalsaVio.Model;
using DalsaVio.Provider;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalsaVio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestTeldavio : ContentPage
	{

        ServiceManager manager = new ServiceManager();

		public TestTeldavio ()
		{
			// Builds the XAML page, including lblResult, which the handler writes to.
			InitializeComponent ();
		}

        /// <summary>
        /// As async void, an exception from any awaited call stops the sequence and is not caught
        /// here.
        /// </summary>
        async void btnGiris_Clicked(object sender, EventArgs e)
        {

            Token token = await manager.Token("123456", "TOKEN_PASSWORD");

            MobileResult result = await manager.GetSrcData();

            // Data must hold two '|'-separated groups of ';'-separated items, e.g. "a;b|c;d" gives
            // kendi [a, b] and hesap [c, d]; without a '|', val[1] throws.
            var val = result.Data.ToString().Split('|');

            var kendi = val[0].Split(';').ToList();
            var hesap = val[1].Split(';').ToList();

            // SRC takes the first item of each group, passing hesap before kendi.
            result = await manager.SRC(27631, hesap[0], kendi[0], "asdasfasdvasd asfdasdad");
            lblResult.Text = result.Message;

            lblResult.Text += token.access_token;

            result = await manager.GetBordroPeriod(27631);

            // Data carries JSON text that Json.NET maps onto BordroPeriod objects.
            var bordroperiod = JsonConvert.DeserializeObject<List<BordroPeriod>>(result.Data.ToString());

            // Index 5 is the sixth period, so fewer than six entries throws
            // ArgumentOutOfRangeException.
            result = await manager.GetBordro(27631, bordroperiod[5].Value);

            var bordroList = JsonConvert.DeserializeObject<List<BordroModel>>(result.Data.ToString());

            foreach(var item in bordroList)
            {
                lblResult.Text += item.HesapAdi + " " + item.Anapara + " " + item.Faiz + "\n";
            }

            result = await manager.GetKaynakHesapDoldur(27631);
            lblResult.Text += result.Data.ToString();

            result = await manager.MahsupProcess(new MahsupModel
            {
                KimlikPK = 27631,
                PnbTaksit = (int)MahsupOption.MahsupTaksit2,
                WinzartId = (int)FonWhithdrawal.TenSixthStep
            });

            lblResult.Text += result.Data.ToString();

            // Differs from the previous call only in setting BasvuruKanali and using the next
            // WinzartId step.
            result = await manager.MahsupProcess(new MahsupModel
            {
                KimlikPK = 27631,
                BasvuruKanali = 309,
                PnbTaksit = (int)MahsupOption.MahsupTaksit2,
                WinzartId = (int)FonWhithdrawal.TenSevenStep
            });
            lblResult.Text += result.Data.ToString();



            result = await manager.DeptAppyProcess(new DebtApplyModel
            {
                KimlikFk = 27631,
                OdemeKanali = 0,
                ToplamTalep = 1000,
                TalepTaksit = 2,
                WinzartId = (int)FonRefinancing.TenSecondStep
            });

            lblResult.Text = result.Data.ToString();


            result = await manager.GetWithdrawInstallment(27631);


            var withdrawModel = new WithdrawModel
            {
                KimlikFk = 27110
            };

            var instList = JsonConvert.DeserializeObject<WrapperDebtCalculate>(result.Data.ToString());

            // On an empty PnbList, FirstOrDefault yields null and reading Toplam throws
            // NullReferenceException.
            lblResult.Text = "<br/>" + instList.PnbList.FirstOrDefault().Toplam.ToString();

            lblResult.Text = token.access_token + " " + token.expires_in + " " + token.refresh_token + " " + token.token_type;

            // The token is stored as JSON under "Token" only when access_token is not the empty
            // string; a null value also passes.
            if (token.access_token != "")
            {
              Settings.SetSession("Token", JsonConvert.SerializeObject(token));
            }

            result = await manager.Login("123456", "LOGIN_PASSWORD", "192.168.0.1");

            // Replaces the Login result before it is read.
            result = await manager.ForgotPassword("12345678901", "555555555555");

            lblResult.Text = result.Message;

            lblResult.Text = "<br/>";




            var calculatefundinstallment = new DebtCalculateRequestModel
            {
                AdvancePayment = 0,
                InsNumber = 12,
                Amount = 1000,
                InteretRate = 0.99f,
                PaymentDate = DateTime.Now,
                StartDate = new DateTime(2017, 11, 30)
            };

            result = await manager.GetHesapFonDoldur(27631);

            lblResult.Text = result.Data.ToString();


            var balancies = JsonConvert.DeserializeObject<List<HesapModel>>(result.Data.ToString());


            lblResult.Text = "<br/>";

            result = await manager.GetDebts(52004, true);

            var debtsList = JsonConvert.DeserializeObject<List<HesapModel>>(result.Data.ToString());

            lblResult.Text = "<br/>";

            result = await manager.GetFonDetail(1279920);

            lblResult.Text = result.Data.ToString();

            var hesaplar = JsonConvert.DeserializeObject<List<HesapDetayModel>>(result.Data.ToString());


            // FonUpdate sends AylikOdemeTutari of zero for the same HesapPK just read by
            // GetFonDetail.
            HesapModel fonmodel = new HesapModel()
            {
                AylikOdemeTutari = 0,
                HesapPK = 1279920
            };

            result = await manager.FonUpdate(fonmodel);

            lblResult.Text = result.Message;

            result = await manager.Limits(52004);

            // The Limits data is the final label text.
            lblResult.Text = result.Data.ToString();
        }
    }
}
