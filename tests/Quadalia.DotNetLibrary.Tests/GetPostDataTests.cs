/*
 * Tests BulkSmsHttpApi.GetPostData, which turns a SendSmsInfo into a form-encoded request body.
 * Minimal builds the smallest valid info: credentials, a message and one recipient. The tests fix
 * the parameter order and encoding, when group ids replace recipients, when concatenation
 * parameters are added, and which missing fields make it throw.
 */
using System;
using System.Collections.Generic;
using Quadalia.DotNetLibrary.BulkSmsLibrary;
using Xunit;

namespace Quadalia.DotNetLibrary.Tests
{
    public class GetPostDataTests
    {
        private static SendSmsInfo Minimal(string message)
        {
            var info = new SendSmsInfo { UserName = "user", Password = "secret", Message = message };
            // Written with a plus sign, spaces and a dash; the body carries only its digits.
            info.Recipients.Add("+27 71 234-5678");
            return info;
        }

        [Fact]
        public void BuildsBodyForFullInfo()
        {
            var info = new SendSmsInfo
            {
                UserName = "user name", Password = "p&ss", Message = "Hello world", Sender = "Quadalia",
                MessageClass = MessageClassOption.Flash, DataCodingAlphabet = DataCodingAlphabetOption.Dca16Bit,
                WantReport = true, RoutingGroup = RoutingGroupOption.Premium, SourceId = "src 1", Repliable = false,
                StripDuplicateRecipients = true, StopDupId = 42, SendTime = new DateTime(2006, 10, 23, 9, 31, 20),
                SchedulingDescription = "later on"
            };
            info.Recipients.Add("+27 71 234-5678");
            info.Recipients.Add("44 7700 900123");
            info.GroupIds.Add(12);

            // Values are form-encoded with + for a space and %26 for &, recipients are reduced to
            // digits and joined by commas, Flash becomes msg_class=0, Premium becomes
            // routing_group=3, and booleans become 1 or 0. send_time keeps its space and colons
            // unencoded, and the group id is dropped because recipients exist.
            Assert.Equal("username=user+name&password=p%26ss&message=Hello+world&msisdn=27712345678,447700900123" +
                "&sender=Quadalia&msg_class=0&dca=16bit&want_report=1&routing_group=3&source_id=src+1&repliable=0" +
                "&strip_dup_recipients=1&stop_dup_id=42&send_time=2006-10-23 09:31:20&scheduling_description=later+on",
                BulkSmsHttpApi.GetPostData(info));
        }

        [Fact]
        public void GroupIdsUsedOnlyWithoutRecipients()
        {
            var info = new SendSmsInfo { UserName = "user", Password = "secret", Message = "Hi", RoutingGroup = RoutingGroupOption.Default };
            info.GroupIds.Add(12);
            info.GroupIds.Add(34);

            // With the Default routing group no routing_group is sent, and with no recipients the
            // group ids go out comma-separated as dest_group_id.
            Assert.Equal("username=user&password=secret&message=Hi&dest_group_id=12,34", BulkSmsHttpApi.GetPostData(info));
        }

        [Fact]
        public void LongMessageAsksForConcatenationParts()
        {
            // A 170-character message only adds allow_concat_text_sms=1; a 320-character one also
            // adds a part limit of 3.
            Assert.EndsWith("&allow_concat_text_sms=1", BulkSmsHttpApi.GetPostData(Minimal(new string('a', 170))));

            var info = Minimal(new string('a', 320));
            Assert.EndsWith("&allow_concat_text_sms=1&concat_text_sms_max_parts=3", BulkSmsHttpApi.GetPostData(info));
            // GetPostData writes the part count it chose back into the info.
            Assert.Equal(3, info.MaxConcatenatedMessageParts);
        }

        [Fact]
        public void InfoIsFoundInHashSetWhileFilledInAndBuilt()
        {
            var info = new SendSmsInfo();
            // The info goes into the set while still empty and is then filled in and built, which
            // also sets MaxConcatenatedMessageParts; Contains still finding it shows that the
            // equality and hash of SendSmsInfo do not shift with these changes.
            var set = new HashSet<SendSmsInfo> { info };

            info.UserName = "user";
            info.Password = "secret";
            info.Message = new string('a', 320);
            info.Recipients.Add("123");
            BulkSmsHttpApi.GetPostData(info);

            Assert.Contains(info, set);
        }

        [Fact]
        public void IncompleteInfoThrowsArgumentException()
        {
            // A missing user name, password or message each throw, and so does an info with
            // neither recipients nor group ids.
            Assert.Throws<ArgumentException>(() => BulkSmsHttpApi.GetPostData(new SendSmsInfo { Password = "p", Message = "m" }));
            Assert.Throws<ArgumentException>(() => BulkSmsHttpApi.GetPostData(new SendSmsInfo { UserName = "u", Message = "m" }));
            Assert.Throws<ArgumentException>(() => BulkSmsHttpApi.GetPostData(new SendSmsInfo { UserName = "u", Password = "p" }));
            Assert.Throws<ArgumentException>(() => BulkSmsHttpApi.GetPostData(new SendSmsInfo { UserName = "u", Password = "p", Message = "m" }));
        }
    }
}
