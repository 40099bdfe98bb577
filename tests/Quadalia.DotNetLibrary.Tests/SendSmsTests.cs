/*
 * Sends SMS requests to a gateway that the fixture starts on the port of the configured URL before
 * this class's tests and stops after them. Each test builds a request with one recipient. It then
 * checks the status code, description and batch id of an accepted, a refused and a scheduled send.
 * The last test reads the raw reply through the HTTP wrapper.
 */
using System;
using System.Configuration;
using BulkSmsGatewayStandIn;
using Quadalia.DotNetLibrary.BulkSmsLibrary;
using Quadalia.DotNetLibrary.ProtocolLibrary;
using Xunit;

namespace Quadalia.DotNetLibrary.Tests
{
    public sealed class GatewayFixture : IDisposable
    {
        public static readonly string Url = ConfigurationManager.AppSettings["BulkSmsHttpApiUrl"];
        /// <summary>
        /// This user name and password must match those in Info("secret"), or the accepted and
        /// scheduled tests get the code 23 refusal instead.
        /// </summary>
        private readonly BulkSmsGateway _gateway = new BulkSmsGateway(new Uri(Url).Port, "quadalia", "secret");

        public GatewayFixture()
        {
            _gateway.Start();
        }

        public void Dispose()
        {
            _gateway.Stop();
        }
    }

    public class SendSmsTests : IClassFixture<GatewayFixture>
    {
        private static SendSmsInfo Info(string password)
        {
            var info = new SendSmsInfo { UserName = "quadalia", Password = password, Message = "Hello from the tests" };
            info.Recipients.Add("+27 71 234 5678");
            return info;
        }

        [Fact]
        public void SendSmsIsAcceptedWithBatchId()
        {
            SendSmsStatus status = BulkSmsHttpApi.SendSms(Info("secret"));

            Assert.Equal(0, status.StatusCode);
            Assert.Equal("IN_PROGRESS", status.Description);
            Assert.NotNull(status.BatchId);
            // ToString joins the batch id, status code and description with pipes.
            Assert.Equal(status.BatchId + "|0|IN_PROGRESS", status.ToString());
        }

        [Fact]
        public void SendSmsWithWrongPasswordIsRefused()
        {
            SendSmsStatus status = BulkSmsHttpApi.SendSms(Info("wrong"));

            Assert.Equal(23, status.StatusCode);
            Assert.Equal("invalid credentials (username was: quadalia)", status.Description);
            Assert.Null(status.BatchId);
        }

        [Fact]
        public void SendSmsWithSendTimeIsScheduled()
        {
            var info = Info("secret");
            // A send time in the future turns code 0, IN_PROGRESS, into code 1, SCHEDULED.
            info.SendTime = DateTime.Now.AddHours(1);

            SendSmsStatus status = BulkSmsHttpApi.SendSms(info);

            Assert.Equal(1, status.StatusCode);
            Assert.Equal("SCHEDULED", status.Description);
            Assert.NotNull(status.BatchId);
        }

        [Fact]
        public void HttpWrapperGetSendsQuery()
        {
            string reply = new HttpWrapper(new Uri(GatewayFixture.Url + "?username=quadalia&password=secret&message=Hi+there&msisdn=123")).Get();

            // The raw reply starts with the code and then the description, so its fields run in a
            // different order from the ToString result checked above.
            Assert.StartsWith("0|IN_PROGRESS|", reply);
        }
    }
}
