/*
 * Builds a form-encoded BulkSMS send request from a SendSmsInfo and posts it over HTTP, then turns
 * the pipe-separated reply into a SendSmsStatus. SendSms calls GetPostData, which validates the
 * input first, so a bad request throws before any network call. GetPostData also writes back
 * MaxConcatenatedMessageParts on the caller's object for long messages.
 */
using System;
using System.Globalization;
using System.Text;
using Quadalia.DotNetLibrary.ProtocolLibrary;
using System.Text.RegularExpressions;
using System.Web;

namespace Quadalia.DotNetLibrary.BulkSmsLibrary
{
    /// <summary>
    /// Methods and members related with Bulk SMS Http web service access
    /// </summary>

    //For more informmation, please visit: 
    //http://www.bulksms.co.uk/downloads/BulkSMS_HTTP.pdf
    public static class BulkSmsHttpApi
    {
        //backup url: http://bulksms.vsms.net/eapi/submission/send_sms/2/2.0
    
        // Secure site for send_sms submission: https://secure.bulksms.com/eapi/submission/send_sms/2/2.0. 
        // Our backup server is located at http://bulksms.vsms.net/eapi/submission/send_sms/2/2.0.
        private const string url = "https://www.bulksms.co.uk/eapi/submission/send_sms/2/2.0";

        /// <summary>
        /// Sends one request and returns its parsed status; a reply that does not split into
        /// exactly three fields comes back with status -1 and the raw reply text as its
        /// description.
        /// </summary>
        public static SendSmsStatus SendSms(SendSmsInfo sendSmsInfo)
        {
            // A BulkSmsHttpApiUrl app setting overrides the built-in endpoint; an unparsable value
            // makes the Uri constructor throw.
            Uri uri = new Uri(System.Configuration.ConfigurationManager.AppSettings["BulkSmsHttpApiUrl"] ?? url);

            HttpWrapper httpWrapper = new HttpWrapper(uri);

            string receivedText = httpWrapper.Post(GetPostData(sendSmsInfo));

            // For example, the reply "0|text|12345" splits into status 0, description "text" and
            // batch 12345.
            string[] data = receivedText.Split('|');

            // A third field that is only a newline means no batch id was returned. Trailing
            // whitespace after a number is accepted by int.Parse's default style, but any other
            // non-numeric field throws.
            if (data.Length == 3 && data[2] != "\n")
            {

                return new SendSmsStatus(int.Parse(data[0], CultureInfo.InvariantCulture), data[1], int.Parse(data[2], CultureInfo.InvariantCulture));
            }
            else if (data.Length == 3)
            {
                return new SendSmsStatus(int.Parse(data[0], CultureInfo.InvariantCulture), data[1]);
            }
            else
                return new SendSmsStatus(-1, receivedText);
        }

        /// <summary>
        /// Get post data formatted according to property of SendSmsInfo
        /// </summary>
        public static string GetPostData(SendSmsInfo sendSmsInfo)
        {
            if (string.IsNullOrEmpty(sendSmsInfo.UserName))
                throw new ArgumentException("The parameter: username is null or empty.");

            if (string.IsNullOrEmpty(sendSmsInfo.Password))
                throw new ArgumentException("The parameter: password is null or empty.");

            if (string.IsNullOrEmpty(sendSmsInfo.Message))
                throw new ArgumentException("The parameter: message is null or empty.");

            // Either list is enough to pass this check; if both are filled, only Recipients is
            // sent.
            if (sendSmsInfo.Recipients.Count == 0 && sendSmsInfo.GroupIds.Count == 0)
                throw new ArgumentException("The parameter: Recipients and the parameter GroupIds has no data.");
            // Parameters are appended in a fixed order, and optional ones appear only when they
            // differ from their defaults.
            StringBuilder data = new StringBuilder();

            // You shoul always encode sent data, not it will be trough the corrup check!
            data.Append("username="+ HttpUtility.UrlEncode(sendSmsInfo.UserName, Encoding.GetEncoding("ISO-8859-1")));
            data.Append("&password=" + HttpUtility.UrlEncode(sendSmsInfo.Password, Encoding.GetEncoding("ISO-8859-1")));
            data.Append("&message=" + HttpUtility.UrlEncode(sendSmsInfo.Message, Encoding.GetEncoding("ISO-8859-1")));


            // The filed of msisdn and dest_group_id has to be set, but not both, if not the message will not begin sent.
            if (sendSmsInfo.Recipients.Count > 0)
            {
                string msisdn = "";

                // Each number keeps only its digits and numbers are comma-joined, so "+27 71 234
                // 5678" and "0044 7700" become "27712345678,00447700".
                foreach (string recipient in sendSmsInfo.Recipients)
                {
                    if (msisdn.Length > 0)
                        msisdn += ",";

                    // Remove all not digit charachter.
                    // Of some cause they get confused when there are spaces or + marks.
                    // "27712345678" is in international format without the + mark
                    msisdn += Regex.Replace(recipient, @"\D", "");

                }

                data.Append("&msisdn=" + msisdn);
            }
            else
            {
                // Group ids are written with the invariant culture and comma-joined, for example 5
                // and 12 give "5,12".
                string dest_group_id = "";

                foreach (int groupId in sendSmsInfo.GroupIds)
                {
                    if (dest_group_id.Length > 0)
                        dest_group_id += ",";

                    dest_group_id += groupId.ToString(CultureInfo.InvariantCulture);
                    
                }
                
                data.Append("&dest_group_id=" + dest_group_id);
            }

            if (!string.IsNullOrEmpty(sendSmsInfo.Sender))
                data.Append("&sender=" + HttpUtility.UrlEncode(sendSmsInfo.Sender, Encoding.GetEncoding("ISO-8859-1")));

            // The enum value itself is sent, so Flash gives msg_class=0 and Normal gives 2.
            if (sendSmsInfo.MessageClass != MessageClassOption.Default)
                data.Append("&msg_class=" + (int)sendSmsInfo.MessageClass);



            // The member name after its first three characters, lower-cased, is the wire value:
            // Dca16Bit becomes "16bit".
            if (sendSmsInfo.DataCodingAlphabet != DataCodingAlphabetOption.Default)
                data.Append("&dca=" + sendSmsInfo.DataCodingAlphabet.ToString().Substring(3).ToLowerInvariant());

            if (sendSmsInfo.WantReport)
                data.Append("&want_report=1");
            
            // Economy, Standard and Premium send 1, 2 and 3. Standard is the property's initial
            // value, so it is sent unless set to Default.
            if (sendSmsInfo.RoutingGroup != RoutingGroupOption.Default)
                data.Append("&routing_group=" + (int)sendSmsInfo.RoutingGroup);

            if (!string.IsNullOrEmpty(sendSmsInfo.SourceId))
                data.Append("&source_id=" + HttpUtility.UrlEncode(sendSmsInfo.SourceId, Encoding.GetEncoding("ISO-8859-1")));

            if (sendSmsInfo.Repliable != null)
            {
                if (sendSmsInfo.Repliable.Value)
                {
                    data.Append("&repliable=1");

                }
                else
                {
                    data.Append("&repliable=0");
                }
            }

            if (sendSmsInfo.StripDuplicateRecipients)
                data.Append("&strip_dup_recipients=1");

            if (sendSmsInfo.StopDupId!=null)
                data.Append("&stop_dup_id=" + sendSmsInfo.StopDupId);

            if (sendSmsInfo.SendTime != null)
            {
                // The value is formatted as stored, with no time-zone conversion.
                data.Append("&send_time=" + sendSmsInfo.SendTime.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));// 2006-10-23 09:31:20

                // The scheduling description is sent only together with a send time and is ignored
                // otherwise.
                if (!string.IsNullOrEmpty(sendSmsInfo.SchedulingDescription))
                    data.Append("&scheduling_description=" + HttpUtility.UrlEncode(sendSmsInfo.SchedulingDescription, Encoding.GetEncoding("ISO-8859-1")));
            }

            // Concantenation
            if (sendSmsInfo.Message.Length > 160)
            {
                data.Append("&allow_concat_text_sms=1");

                // Any caller-set value is overwritten here. A 400-character message gives
                // 400/153+1 = 3 parts; a 200-character one gives 2.
                sendSmsInfo.MaxConcatenatedMessageParts = sendSmsInfo.Message.Length / 153 + 1;

                // The part count is sent only when it is not 2, so a 200-character message carries
                // allow_concat_text_sms alone.
                if (sendSmsInfo.MaxConcatenatedMessageParts != 2)
                    data.Append("&concat_text_sms_max_parts=" + sendSmsInfo.MaxConcatenatedMessageParts);
            }

            return data.ToString();
        }


    }
}
