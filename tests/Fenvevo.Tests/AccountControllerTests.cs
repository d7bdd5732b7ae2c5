using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web.Services.Protocols;
using System.Xml.Linq;
using Fenvevo.Account.Controllers.AccountController;
using Fenvevo.Account.Controllers.AccountController.Exceptions;
using Fenvevo.Account.Controllers.AccountController.KMWSDL.ValueObjects;
using Fenvevo.Account.Controllers.AccountController.ModelHandling;
using Fenvevo.Account.Controllers.AccountController.ValueObjects;
using Fenvevo.Core.Adaptors;
using Fenvevo.Core.Adaptors.Soap;
using Fenvevo.Core.Services.Messaging;
using Xunit;

namespace Fenvevo.Tests
{
    /// <summary>
    /// The account controller and DeviceSettingService against the device stand-in that
    /// tests/run.sh starts with DeviceServiceState.xml.
    /// </summary>
    public class AccountControllerTests
    {
        static AdaptorParams Device(int port, string password = "Admin", string user = "Admin")
        {
            return new AdaptorParams { Address = "127.0.0.1", Port = port, UserName = user, Password = password };
        }

        /// <summary>
        /// The third argument becomes the DeviceID carried by each result event, so port 9202 gives
        /// "device-9202" as asserted below, and the cancel test addresses its cancel event by that
        /// ID.
        /// </summary>
        static IAccountController Controller(int port, string password = "Admin")
        {
            return AccountController.GetController(Device(port, password), null, "device-" + port);
        }

        // The ACCOUNT_CONTROLLER_RESULT events the action fires.
        static List<AccountsControllerResult> Results(Action action)
        {
            // Events are gathered only while the action runs; the assertions that read the list
            // right after rely on the controller firing them before the action returns.
            List<AccountsControllerResult> results = new List<AccountsControllerResult>();
            GlobalEventHandler handler = (sender, e) => results.Add((AccountsControllerResult)e["ACCOUNT_CONTROLLER_RESULT"]);
            EventManagerFactory.GetEventManager().AddHandler("ACCOUNT_CONTROLLER_RESULT", handler);
            try
            {
                action();
            }
            finally
            {
                // Removed in finally because the event manager is shared by every test in the
                // process, so a throwing action still leaves no handler behind.
                EventManagerFactory.GetEventManager().RemoveHandler("ACCOUNT_CONTROLLER_RESULT", handler);
            }
            return results;
        }

        [Fact]
        public void AccountListCarriesNamesCountersWithTheirTotalsAndLimits()
        {
            IAccountController controller = Controller(9201);

            AccountsListValue list = controller.GetAccountList();

            Assert.Equal(2, controller.GetAccountCount());
            Assert.True(list.IsUserExists("1002"));
            AccountsValue sales = list.Single(a => a.AccountID == "1001");
            Assert.Equal("Sales", sales.AccountName);
            Assert.Equal("North", sales.AccountSubName);
            // Worked check: the print total of 150 equals 30 full-colour plus 120 mono pages, and
            // scan total and scan other are both 7.
            Assert.Equal(new long[] { 150, 30, 120, 7, 7 }, new[] { sales.CounterValue.PrintTotal, sales.CounterValue.PrintFullColor,
                sales.CounterValue.PrintMonoColor, sales.CounterValue.ScanTotal, sales.CounterValue.ScanOther });
            Assert.Equal(200, sales.BalItemValue.BalItem_PrinterTotal);
            Assert.Equal((balanceLimits)1, sales.BalLimitValue.BalLim_PrinterTotal);
            Assert.Equal(balanceLimits.Mode2, sales.BalLimitValue.BalLim_PrinterFullColor);
        }

        [Fact]
        public void AddedAccountsNeedTheSecurityLockOpenAndAnExistingIdIsRefused()
        {
            IAccountController controller = Controller(9202);
            AccountsValue added = new AccountsValue("2002") { AccountName = "Finance" };
            added.BalItemValue.BalItem_CopyTotal = 300;
            added.BalLimitValue.BalLim_CopyTotal = (balanceLimits)1;

            // While the device is locked, the single account given yields one result, refused with
            // reason SECURITY_LOCKED.
            Assert.Equal(new[] { "SECURITY_LOCKED" }, Results(() => controller.AddAccounts(new[] { added })).Select(r => r.Reason));
            Assert.True(controller.UnlockSecurity());
            // The second batch mixes a new ID with 2001, which is already on this device, so one
            // call yields one success and one ALREADY_EXISTS, in the order the accounts were
            // passed.
            List<AccountsControllerResult> results = Results(() => controller.AddAccounts(new[] { added, new AccountsValue("2001") }));
            controller.LockSecurity();

            Assert.Equal(new[] { true, false }, results.Select(r => r.Result));
            // A successful result carries an empty reason, not null.
            Assert.Equal(new[] { "", "ALREADY_EXISTS" }, results.Select(r => r.Reason));
            Assert.All(results, r => Assert.Equal("device-9202", r.DeviceID));
            // Read back from the device, the name, the copy balance item 300 and the copy limit
            // show they survived the round trip.
            AccountsValue stored = controller.GetAccountList().Single(a => a.AccountID == "2002");
            Assert.Equal("Finance", stored.AccountName);
            Assert.Equal(300, stored.BalItemValue.BalItem_CopyTotal);
            Assert.Equal((balanceLimits)1, stored.BalLimitValue.BalLim_CopyTotal);
        }

        [Fact]
        public void RemoveAllAccountsDeletesEachAndStopsAtACancelForItsDevice()
        {
            IAccountController controller = Controller(9203, "Secret");
            Assert.True(controller.UnlockSecurity());
            // Every result event triggers a cancel addressed to device-9203, so the first
            // deletion's result stops RemoveAllAccounts: the run reports only 3001 and one account
            // is left.
            GlobalEventHandler cancelAfterFirst = (sender, e) =>
            {
                GlobalEventArgs cancel = new GlobalEventArgs("ACCOUNT_CONTROLLER_CANCLE_EVENT");
                cancel["device_id"] = "device-9203";
                EventManagerFactory.GetEventManager().FireEvent("ACCOUNT_CONTROLLER_CANCLE_EVENT", this, cancel);
            };
            EventManagerFactory.GetEventManager().AddHandler("ACCOUNT_CONTROLLER_RESULT", cancelAfterFirst);
            List<AccountsControllerResult> canceled;
            try
            {
                canceled = Results(controller.RemoveAllAccounts);
            }
            finally
            {
                EventManagerFactory.GetEventManager().RemoveHandler("ACCOUNT_CONTROLLER_RESULT", cancelAfterFirst);
            }
            Assert.Equal(new[] { "3001" }, canceled.Select(r => r.Account.AccountID));
            Assert.Equal(1, controller.GetAccountCount());

            // A second run, with no cancel handler now, deletes the remaining 3002; only
            // successful results are compared, and the device ends empty.
            Assert.Equal(new[] { "3002" }, Results(controller.RemoveAllAccounts).Where(r => r.Result).Select(r => r.Account.AccountID));
            Assert.Equal(0, controller.GetAccountCount());
        }

        [Fact]
        public void AccountingSettingsAreReadAndWrittenBack()
        {
            // Read from 9201, this settings object is later edited and written whole to 9204, so
            // each field not set here goes to 9204 with the value read from 9201.
            AccountsDeviceValue settings = Controller(9201).GetDeviceAccountSettings();
            Assert.Equal(accountModes.PrintAndCopyAndFaxAndScanAccounting, settings.AccountMode);
            Assert.Equal(balancePatterns.AccountingTotal, settings.BalancePattern);
            Assert.Equal(new[] { "A4", "Letter" }, settings.MediaSize);

            IAccountController controller = Controller(9204);
            Assert.True(controller.UnlockSecurity());
            settings.AccountMode = accountModes.CopyAccounting;
            settings.ErrorReport = (errorReports)1;
            controller.EditDeviceAccountSettings(settings);

            AccountsDeviceValue written = controller.GetDeviceAccountSettings();
            Assert.Equal(accountModes.CopyAccounting, written.AccountMode);
            Assert.Equal((errorReports)1, written.ErrorReport);
            Assert.Equal(new[] { "Plain" }, written.MediaType);
        }

        [Theory]
        [InlineData(9201, AccountModel.DeviceGenerations.jsAPl155, true)]
        [InlineData(9204, AccountModel.DeviceGenerations.Generation_GDI3, false)]
        public void ModelInfoComesFromTheModelListElseFromTheGenerationTheDeviceReports(int port, AccountModel.DeviceGenerations generation, bool color)
        {
            // Per the data rows, 9201 gives a listed model with its generation and colour, while
            // 9204 gives one built from the generation it reports, GDI3 and monochrome.
            AccountModel model = Controller(port).GetModelInfo();

            Assert.Equal(generation, model.DeviceGeneration);
            Assert.Equal(color, model.IsColor);
            // A model name that is not in the list resolves to null rather than throwing.
            Assert.Null(AccountController.GetDeviceModel("Sim Unlisted"));
        }

        [Theory]
        [InlineData("Admin", "wrong")]
        [InlineData("Guest", "Admin")]
        public void AWrongLoginIsRefused(string user, string password)
        {
            // The failed login surfaces from GetController as an AccountControllerException whose
            // message is the code AUTHENTICATION_ERROR, for a wrong password and a wrong user
            // alike.
            AccountControllerException e = Assert.Throws<AccountControllerException>(() => AccountController.GetController(Device(9201, password, user), null, "device-9201"));
            Assert.Equal("AUTHENTICATION_ERROR", e.Message);
        }

        [Fact]
        public void ADeviceThatDoesNotAnswerFailsTheLogin()
        {
            // No device answers on 9299, so the network failure comes out wrapped in
            // AccountControllerException with the WebException kept as InnerException.
            AccountControllerException e = Assert.Throws<AccountControllerException>(() => Controller(9299));
            Assert.IsType<WebException>(e.InnerException);
        }

        [Fact]
        public void DeviceSettingServiceWritesASystemSettingAndReadsItBack()
        {
            AccountSettingService login = new AccountSettingService { Url = Device(9204).GetUrl(AccountSettingService.Path) };
            DeviceSettingService service = new DeviceSettingService
            {
                Url = Device(9204).GetUrl("/ws/km-wsdl/setting/device_setting"),
                UserToken = login.create_user_token("Admin", "Admin").user_token,
            };
            SYSTEM_SETTING_ENTRY finisher = new SYSTEM_SETTING_ENTRY
            {
                finisher_setting = new FINISHER_SETTING_ENTRY { manual_staple_setting = "On", manual_staple_auto_clear_timer = 30, manual_staple_auto_clear_timerSpecified = true },
            };

            Assert.Null(service.get_system_setting(new get_system_settingRequest { type = SYSTEM_SETTING_ENTRY_TYPE.FINISHER }).information.finisher_setting);
            Assert.Equal(RESULT_CODE_TYPE.SUCCESS, service.set_system_setting(new set_system_settingRequest { type = SYSTEM_SETTING_ENTRY_TYPE.FINISHER, information = finisher }).result);
            get_system_settingResponse read = service.get_system_setting(new get_system_settingRequest { type = SYSTEM_SETTING_ENTRY_TYPE.FINISHER });

            Assert.Equal(RESULT_CODE_TYPE.SUCCESS, read.result);
            Assert.Equal("On", read.information.finisher_setting.manual_staple_setting);
            Assert.Equal(30, read.information.finisher_setting.manual_staple_auto_clear_timer);
            // Reading by type FINISHER fills only the finisher part; the ftp part of the same
            // information object stays null.
            Assert.Null(read.information.ftp_information);
        }

        [Fact]
        public void TheEnvelopeCarriesTheTokenInItsHeaderAndEachParameterAsElements()
        {
            SoapRequest request = new SoapRequest("ns1", "op", "urn:t", "tok");
            // A null value adds no element, so the body has no skipped entry.
            request.addParam("ns1", "urn:t", "skipped", null);
            request.addParam("ns1", "urn:t", "type", SYSTEM_SETTING_ENTRY_TYPE.FINISHER);
            request.addParam("ns1", "urn:t", "size", new[] { "A4", "A3" });
            request.addParam("ns1", "urn:t", "entry", new ITEM_ENTRY { item = "PrintTotal", mode = 1, value = 5 });

            XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/", t = "urn:t";
            XElement envelope = XElement.Parse(request.Envelope.OuterXml);
            Assert.Equal("urn:t/op", request.Action);
            Assert.Equal("tok", (string)envelope.Element(soap + "Header").Element(t + "user_token"));
            XElement op = envelope.Element(soap + "Body").Element(t + "op");
            // Traced serialization: the enum is written by name, the array as one size element per
            // item in order, and ITEM_ENTRY with its value 5 as text content.
            Assert.Equal(new[] { "type=FINISHER", "size=A4", "size=A3", "entry=5" }, op.Elements().Select(e => e.Name.LocalName + "=" + e.Value));
            Assert.All(op.Elements(), e => Assert.Equal(t, e.Name.Namespace));
            // The ITEM_ENTRY mode goes out as an attribute rather than a child element.
            Assert.Equal("1", (string)op.Element(t + "entry").Attribute("mode"));
            // With a null token the envelope has no Header at all.
            Assert.DoesNotContain("Header", new SoapRequest("ns1", "op", "urn:t", null).Envelope.OuterXml);
        }

        /// <summary>
        /// Exposes the protected Invoke so a test can send any operation name;
        /// account_settingResponse is only the type a reply would be read into.
        /// </summary>
        class Client : SoapClientService
        {
            public Client(string url) : base(url)
            {
            }

            public object Call(string method)
            {
                return Invoke(new SoapRequest("ns1", method, "urn:t", null), typeof(account_settingResponse));
            }
        }

        [Fact]
        public void AFaultIsThrownAsASoapException()
        {
            SoapException e = Assert.Throws<SoapException>(() => new Client(Device(9201).GetUrl("/")).Call("no_such_operation"));
            Assert.Equal("Unknown operation no_such_operation", e.Message);
        }
    }
}
