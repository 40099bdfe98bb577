using System;
using System.Collections.ObjectModel;
namespace Quadalia.DotNetLibrary.BulkSmsLibrary
{
    /// <summary>
    /// Numeric values are sent as msg_class, so they must stay -1, 0 and 2; Default is never sent.
    /// </summary>
    public enum MessageClassOption
    {
        Default = -1,
        Flash = 0,
        Normal = 2
    }

    /// <summary>
    /// Only non-Default members are sent, by name without the Dca prefix and in lower case (7bit,
    /// 8bit, 16bit), so renaming a member changes the dca value on the wire.
    /// </summary>
    public enum DataCodingAlphabetOption
    {
        Default,
        Dca7Bit,
        Dca8Bit,
        Dca16Bit
    }

    /// <summary>
    /// Economy, Standard and Premium cast to 1, 2 and 3 for routing_group; Default (0) is never
    /// sent, so reordering the members changes the request.
    /// </summary>
    public enum RoutingGroupOption
    {
        Default,
        Economy,
        Standard,
        Premium
    }

    /// <summary>
    /// Describes one message request; GetPostData turns it into the form body and rejects it when
    /// username, password, message or all recipients are missing.
    /// </summary>
    public class SendSmsInfo
    {

        private string _userName;
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        private string _password;
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        private string _message;
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }


        // One of these fields has to be set, msisdn or group_id.
        // msisdn or two character country code prepended to number.
        private Collection<string> _recipients = new Collection<string>();
        /// <summary>
        /// Read-only reference; callers add numbers to the collection. When it has any entry,
        /// GroupIds is ignored.
        /// </summary>
        public Collection<string> Recipients
        {
            get { return _recipients; }
        }

        // One of these fields has to be set, msisdn or group_id.
        private Collection<int> _groupIds = new Collection<int>();
        /// <summary>
        /// Only used when Recipients is empty.
        /// </summary>
        public Collection<int> GroupIds
        {
            get { return _groupIds; }
        }

        //Alphanumeric or  international format without '+' or '00'
        private string _sender;
        public string Sender
        {
            get { return _sender; }
            set { _sender = value; }
        }


        // Default -1
        // Valid values: -1,0,2
        private MessageClassOption _messageClass = MessageClassOption.Default;
        /// <summary>
        /// Default leaves msg_class out of the request entirely.
        /// </summary>
        public MessageClassOption MessageClass
        {
            get { return _messageClass; }
            set { _messageClass = value; }
        }

        // Default = 0
        // Valid values : 1,2,3
        private DataCodingAlphabetOption _dataCodingAlphabet = DataCodingAlphabetOption.Default;
        /// <summary>
        /// Default leaves dca out of the request entirely.
        /// </summary>
        public DataCodingAlphabetOption DataCodingAlphabet
        {
            get { return _dataCodingAlphabet; }
            set { _dataCodingAlphabet = value; }
        }

        // Default 0
        private bool _wantReport;
        /// <summary>
        /// Only true is sent, as want_report=1; false sends nothing.
        /// </summary>
        public bool WantReport
        {
            get { return _wantReport; }
            set { _wantReport = value; }
        }

        // Default = 2
        // Valid values: 1 (economy),2 (standard),3 (premium)
        //Premium messages are sent immediately and usually arrive within a few seconds.
        //Standard messages are bundled into large batches that are sent out roughly every two minutes, which typically increases the overall throughput of messages through the system.
        //Economy messages are sent a few times per day and give the best possible overall throughput.
        //It is recommended once you have tested the system and got your message path content checks approved by our operator partners at having your (text) MT messages delivered as they relate to compliance with spam filtering, that you change the routing group from premium to standard so that your routing is the overall best priority for overall throughput.	

        private RoutingGroupOption _routingGroup = RoutingGroupOption.Standard;
        /// <summary>
        /// Starts at Standard, so routing_group=2 is sent unless changed; set Default to omit it.
        /// </summary>
        public RoutingGroupOption RoutingGroup
        {
            get { return _routingGroup; }
            set { _routingGroup = value; }
        }


        //A 32-bit integer value that uniquely identifies the host application server that is using the API. This number is used to help BulkSMS identify the source of an API call in case there is a question regarding whether the source or destination of a call caused an error. This value will be echoed back in DLRs for MT messages. If you are using multiple API accounts on the same server, then the same Source Id can be used for all of them.
        private string _sourceId;
        /// <summary>
        /// Sent URL-encoded only when not null or empty.
        /// </summary>
        public string SourceId
        {
            get { return _sourceId; }
            set { _sourceId = value; }
        }


        //If this parameter has a value of true (1), then the MT messages will be sent with a flag to indicate that the handset can send a Reply, which will be routed back to the API account that sent the message. Reply messages received from handsets will have a format that includes four pieces of information, <dest_msisdn>-<src_msisdn>-<in_reply_to_tag>-<message>, where dest_msisdn is the handset number that sent the message, src_msisdn is either the SMSC number of the handset, the Sender ID of the MT or one of the number-pool values selected for routing, in_reply_to_tag is the routing_group value of the originating MT message (or the concatenation of the routing_group value and the source_id value of the MT message; for MT messages on the UK front-end, both values are always concatenated, so the in_reply_to_tag will have the form 2-1234567890 where 1234567890 is the source_id of the MT message), and message is the text of the reply message.

        //If this parameter has a value of false (0), then the MT messages will be sent with a 'Do not Reply' flag.

        //If the repliable property is not set, then the 'Do not Reply' flag will not be set on outgoing MT messages.	
        private bool? _repliable;
        /// <summary>
        /// Null sends nothing, true sends repliable=1, false sends repliable=0.
        /// </summary>
        public bool? Repliable
        {
            get { return _repliable; }
            set { _repliable = value; }
        }


        // If this parameter has a value of 1, then any duplicated recipients will be stripped off.	
        private bool _stripDuplicateRecipients;
        /// <summary>
        /// Only true is sent; false sends nothing.
        /// </summary>
        public bool StripDuplicateRecipients
        {
            get { return _stripDuplicateRecipients; }
            set { _stripDuplicateRecipients = value; }
        }


        // <stop_dup_id> string
        //        A 32-bit signed integer value with a non-zero value that will be used to detect and eliminate duplicate messages. stop_dup_id is a free-form value. The API places no constraints on this value apart from non-zero and 32-bit. You can leave instruct the API to automatically generate a value by passing the value -1 in the stop_dup_id parameter.
        //        The way the strip_dup_recipients and stop_dup_id parameters work is as follows: If strip_dup_recipients is true, then duplicate recipients within the specified MT (identified by a unique stop_dup_id in the stop_dup_recipient file) will be ignored. If stop_dup_id is true and a MT with the same destination and same stop_dup_id has already been successfully delivered to the gateway, then the new MT will be ignored.

        private int? _stopDupId;
        /// <summary>
        /// Null sends nothing; any value, including zero or -1, is sent as written.
        /// </summary>
        public int? StopDupId
        {
            get { return _stopDupId; }
            set { _stopDupId = value; }
        }

        //<send_time>  The message will be sent at this time. The send_time parameter can be used to schedule a message to be sent at some time in the future. The time should be sent in the format YYYY-MM-DD HH:MM:SS and will be valid if it is within the next 30 days. Note that all times (in and out) should be in GMT. Times out of the allowed range will cause the MT to be rejected.

        private DateTime? _sendTime;
        /// <summary>
        /// Sent in invariant yyyy-MM-dd HH:mm:ss form with no time zone conversion, so the caller
        /// must supply the time already in the gateway's expected zone.
        /// </summary>
        public DateTime? SendTime
        {
            get { return _sendTime; }
            set { _sendTime = value; }
        }

        //<scheduling_description> string
        //        If you use the send_time parameter to delay the delivery of a message then you can place a short string in the scheduling_description parameter, which will be returned to you later on in the tID&lt;n&gt;&lt;n&gt;&lt;n&gt;0 message. This is a facility provided to save you having to store a reference to the message elsewhere.

        private string _schedulingDescription;
        /// <summary>
        /// Only sent when SendTime is set; ignored otherwise.
        /// </summary>
        public string SchedulingDescription
        {
            get { return _schedulingDescription; }
            set { _schedulingDescription = value; }
        }

        //<allow_concat_text_sms> 0 or 1
        //        If this parameter has a value of 1, then the API will send the text sms as a series of 160 (153 if concat_text_sms_max_parts is greater than 2) character parts to the handset. If the message is a Flash message then all but the final message will be a standard Flash message.

        private bool _allowConcatenation;
        /// <summary>
        /// Not read when building the request; the concatenation flag depends only on message
        /// length.
        /// </summary>
        public bool AllowConcatenation
        {
            get { return _allowConcatenation; }
            set { _allowConcatenation = value; }
        }


        //<concat_text_sms_max_parts> int
        //        If this parameter has a non-zero value then the message will be truncated if it is longer than concat_text_sms_max_parts parts. The the message is truncated the final characters of the string will consist of a three character string in the format >NN where NN is the number of parts that the message included before being truncated.

        private int _maxConcatenatedMessageParts = 2;
        /// <summary>
        /// Overwritten by GetPostData whenever the message is longer than 160 characters, so a
        /// caller's value does not survive a build for long messages.
        /// </summary>
        public int MaxConcatenatedMessageParts
        {
            get { return _maxConcatenatedMessageParts; }
            set { _maxConcatenatedMessageParts = value; }

        }

        /// <summary>
        /// Hash is the instance's identity, as Equals is, so it needs no complete request and does
        /// not change while the info is edited or built.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

    }
}
