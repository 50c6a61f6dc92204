/*
 * Wraps the service calls the gateways make: uploading local files, submitting a send-message
 * request built from a parsed gateway object, resolving a user address to an authentication value,
 * and reporting license status. A single RequestClient instance is shared by all four methods.
 * Each method awaits one request, and apart from the console output in UploadFile, none does
 * further work on the reply.
 */
using GARTEVIO.ServiceAgent;
using FENNOLIN.Entity;
using FENNOLIN.Entity.Api;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace FileGatewayAgent
{
    internal class APIWork
    {
        private RequestClient _requestClient = new RequestClient();

        /// <summary>
        /// Reads each path fully into memory before the request, so every file is held as a
        /// MemoryStream until the upload completes. The names array is passed through unchanged
        /// alongside the streams list.
        /// </summary>
        public async Task<IEnumerable<FileResult>> UploadFile(string[] files, string[] names)
        {
            List<Stream> _files = new List<Stream>();
            MemoryStream _memStream;
            foreach (string item in files)
            {
                var b = File.ReadAllBytes(item);
                _memStream = new MemoryStream(b);

                _files.Add(_memStream);
            }
            var x = await _requestClient.UploadStream<ResponseModel<IEnumerable<FileResult>>>(API.Post.Upload, names, _files, RequestType.Authenticated);

            Console.WriteLine("file upload: {0}", x.Message);
            // A response whose Data is null makes this loop throw before anything is returned.
            foreach (var d in x.Data)
            {
                Console.WriteLine("{0}:{1}", d.Id, d.FileName);
            }
            return x.Data;
        }

        public async Task<ResponseModel<string>> Send(GatewayObject obj)
        {

            // When no notification addresses were given, pads the three per-recipient notification
            // lists with one blank entry each, so every recipient array sent below has the same
            // length. For example, three recipients yield three empty addresses and three false
            // flags in each flag list. These lists belong to the caller's object and stay padded
            // after the call.
            if (obj.Notification.Count == 0)
            {
                for (int i = 0; i < obj.RecipientAddress.Count; i++)
                {
                    obj.Notification.Add(string.Empty);
                    obj.MSFNotification.Add(false);
                    obj.MSSNotification.Add(false);
                }
            }
            // On-hold and Mss are fixed off, Msf is fixed on, and the tag marks the request as
            // coming from this gateway, whatever the object holds.
            var request = new SendMessageGatewayRequestModel
            {
                BillingCode = obj.BillingCode,
                DocIsMerges = obj.IsDocMerge.ToArray(),
                FileGuids = obj.FileGuid.ToArray(),
                FileNames = obj.FileName.ToArray(),
                IsOnHold = false,
                Msf = true,
                Mss = false,
                Note = obj.Notes,
                Priority = obj.Priority,
                RecpAddress = obj.RecipientAddress.ToArray(),
                RecpCompName = obj.RecipientCompany.ToArray(),
                RecpEmail = obj.IsEmail.ToArray(),
                RecpIsRRFOn = obj.MSFNotification.ToArray(),
                RecpIsRRSOn = obj.MSSNotification.ToArray(),
                RecpName = obj.RecipientName.ToArray(),
                RecpNotifyAddr = obj.Notification.ToArray(),
                RecpRawFax = obj.IsRaw.ToArray(),
                ScheduleDate = obj.ScheduleDate,
                SenderCompName = obj.SenderCompany,
                SenderName = obj.SenderName,
                Subject = obj.Subject,
                TrackLabels = obj.TrackingKeys.ToArray(),
                TrackValues = obj.TrackingValues.ToArray(),
                UseDefaultCP = obj.NoCover,
                UserId = obj.Username,
                TagName = "FILE_GATEWAY"
            };

            return await _requestClient.Execute<SendMessageGatewayRequestModel, ResponseModel<string>>(request, API.Post.SendMessage_Gateway, RequestType.Authenticated);
        }

        public async Task<string> Authenticate(string user)
        {
            // Sends the address with the gateway type as a GET request and returns only the Data
            // string, dropping the reply's message.
            var response = await _requestClient.Execute<AuthGatewayRequestModel, ResponseModel<string>>(new AuthGatewayRequestModel
            {
                Email = user,
                GatewayType = GatewayType.FileGateway
            }, API.Get.AuthGateway, RequestType.GET);

            return response.Data;
        }

        public async Task InvokeGateway(string licStatus, string licCode, string enCode)
        {
            // The reply is awaited only for completion, and its content is discarded.
            await _requestClient.Execute<InvokeGatewayRequestModel, HttpResponseDetail>(new InvokeGatewayRequestModel
            {
                AgentId = -1,
                EvalInfo = enCode,
                LicenseCode = licCode,
                LicenseStatus = licStatus
            }, API.Post.InvokeGateway, RequestType.Authenticated);
        }
    }
}
