/*
 * Builds a form-encoded request from a SendSmsInfo, posts it to a fixed HTTPS submission URL
 * through HttpWrapper, and turns the bar-separated reply into a SendSmsStatus. Callers fill a
 * SendSmsInfo with credentials, message text, recipients or group ids and any optional settings,
 * then pass it to SendSms. Checks run before anything is built or posted. Optional parameters are
 * added only when set, true, or different from their enum's Default member. Most enums supply the
 * number written into the request; the alphabet enum supplies text taken from its member names.
 */
namespace Quadalia.DotNetLibrary.BulkSmsLibrary
{
  using System;
  using System.Collections.ObjectModel;
  using System.Globalization;
  using System.Text;
  using System.Web;
  using Quadalia.DotNetLibrary.ProtocolLibrary;

  public static class BulkSmsHttpApi
  {
    private const string url =
      "https://www.bulksms.co.uk/eapi/submission/send_sms/2/2.0";

    /// <summary>
    /// A null sendSmsInfo fails with NullReferenceException at the first check; an incomplete one
    /// fails with ArgumentException before any request is made.
    /// </summary>
    public static SendSmsStatus SendSms(SendSmsInfo sendSmsInfo)
    {
      if (string.IsNullOrEmpty(sendSmsInfo.UserName))
        throw new ArgumentException(
          "The parameter: username is null or empty.");
      if (string.IsNullOrEmpty(sendSmsInfo.Password))
        throw new ArgumentException(
          "The parameter: password is null or empty.");
      if (string.IsNullOrEmpty(sendSmsInfo.Message))
        throw new ArgumentException(
          "The parameter: message is null or empty.");
      // At least one of the two lists must have items; an empty message target is refused here.
      if (sendSmsInfo.Recipients.Count == 0 && sendSmsInfo.GroupIds.Count == 0)
        throw new ArgumentException(
          "The parameter: Recipients and the" +
          " parameter GroupIds has no data.");

      StringBuilder sb = new StringBuilder();
      sb.Append(
        "username=" + HttpUtility.UrlEncode(sendSmsInfo.UserName));
      sb.Append(
        "&password=" + HttpUtility.UrlEncode(sendSmsInfo.Password));
      sb.Append(
        "&message=" + HttpUtility.UrlEncode(sendSmsInfo.Message));
      // Recipients take priority, so GroupIds are not sent at all when both lists have items.
      if (sendSmsInfo.Recipients.Count > 0)
      {
        string msisdn = "";
        foreach (string recipient in sendSmsInfo.Recipients)
        {
          if (msisdn.Length > 0)
            msisdn += ",";
          // Each number is encoded on its own while the joining commas stay literal, so two
          // recipients give a value such as "44700,44701".
          msisdn += HttpUtility.UrlEncode(recipient);
        }
        sb.Append("&msisdn=" + msisdn);
      }
      else
      {
        string destGroupIds = "";
        foreach (int sendGroupId in sendSmsInfo.GroupIds)
        {
          if (destGroupIds.Length > 0)
            destGroupIds += ",";
          // Invariant culture keeps each id as plain digits, so ids 12 and 34 give "12,34".
          destGroupIds += sendGroupId.ToString(CultureInfo.InvariantCulture);
        }
        sb.Append("&dest_group_id=" + destGroupIds);
      }
      if (!string.IsNullOrEmpty(sendSmsInfo.Sender))
        sb.Append("&sender=" + HttpUtility.UrlEncode(sendSmsInfo.Sender));
      // The cast writes the enum's number: Flash sends msg_class=0 and Normal sends 2, while
      // Default (-1) sends nothing.
      if (sendSmsInfo.MessageClass != MessageClassOption.Default)
        sb.Append("&msg_class=" + (int) sendSmsInfo.MessageClass);
      // Substring(3) drops the "Dca" prefix from the member name, so Dca7Bit gives "7bit" and
      // Dca16Bit gives "16bit"; a new member must keep that prefix for its text to come out right.
      if (sendSmsInfo.DataCodingAlphabet !=
        DataCodingAlphabetOption.Default)
        sb.Append(
          "&dca=" + sendSmsInfo.DataCodingAlphabet.ToString().Substring(3).ToLowerInvariant());
      if (sendSmsInfo.WantReport)
        sb.Append("&want_report=1");
      // SendSmsInfo starts RoutingGroup at Standard, so routing_group=2 is sent unless the caller
      // picks another group or Default.
      if (sendSmsInfo.RoutingGroup != RoutingGroupOption.Default)
        sb.Append("&routing_group=" + (int) sendSmsInfo.RoutingGroup);
      if (!string.IsNullOrEmpty(sendSmsInfo.SourceId))
        sb.Append(
          "&source_id=" + HttpUtility.UrlEncode(sendSmsInfo.SourceId));
      if (sendSmsInfo.Repliable.HasValue)
      {
        if (sendSmsInfo.Repliable.Value)
          sb.Append("&repliable=1");
        else
          sb.Append("&repliable=0");
      }
      if (sendSmsInfo.StripDuplicateRecipients)
        sb.Append("&strip_dup_recipients=1");
      if (sendSmsInfo.StopDupId.HasValue)
        sb.Append("&stop_dup_id=" + sendSmsInfo.StopDupId);
      // The time is written in a fixed invariant pattern, such as "2006-10-23 09:31:20", whatever
      // the current culture.
      if (sendSmsInfo.SendTime.HasValue)
      {
        sb.Append(
          "&send_time=" +
          sendSmsInfo.SendTime.Value.ToString(
            "yyyy-MM-dd HH:mm:ss",
            CultureInfo.InvariantCulture)
        );
        // The description is sent only together with a send time and is ignored when SendTime is
        // null.
        if (!string.IsNullOrEmpty(sendSmsInfo.SchedulingDescription))
          sb.Append(
            "&scheduling_description=" +
            HttpUtility.UrlEncode(sendSmsInfo.SchedulingDescription));
      }
      if (sendSmsInfo.AllowConcatenation)
      {
        sb.Append(
          "&allow_concat_text_sms=1");
        // A limit of 2 is left out of the request; any other value is sent, so 3 gives
        // concat_text_sms_max_parts=3.
        if (sendSmsInfo.MaxConcatenatedMessageParts != 2)
          sb.Append(
            "&concat_text_sms_max_parts=" +
            sendSmsInfo.MaxConcatenatedMessageParts);
      }
      Uri uri = new Uri(url);
      HttpWrapper httpWrapper =
        new HttpWrapper(uri);
      string receivedText = httpWrapper.Post(sb.ToString());
      // The reply is expected to hold three fields: status code, description and batch id.
      string[] data = receivedText.Split('|');
      // A third field that is only a newline means the reply has no batch id, and int.Parse would
      // fail on it.
      if (
        data.Length == 3 &&
        data[2] != "\n")
      {
        // int.Parse throws FormatException if the code or batch field is not a plain number.
        return
          new SendSmsStatus(
            int.Parse(data[0], CultureInfo.InvariantCulture),
            data[1],
            int.Parse(data[2], CultureInfo.InvariantCulture)
          );
      }
      else if (data.Length == 3)
      {
        return
          new SendSmsStatus(
            int.Parse(data[0], CultureInfo.InvariantCulture),
            data[1]
          );
      }
      else
      {
        // Any reply without exactly three fields is returned whole as the description, with -1 as
        // the status code.
        return
          new SendSmsStatus(
            -1,
            receivedText
          );
      }
    }
  }

  /// <summary>
  /// Holds every setting for one send; SendSms reads it and does not change it.
  /// </summary>
  public class SendSmsInfo
  {
    string _userName;
    string _password;
    string _message;
    /// <summary>
    /// Recipients and GroupIds expose collections created with the object and have no setter, so
    /// callers add items to them instead of replacing them.
    /// </summary>
    Collection<string>
      _recipients = new Collection<string>();
    Collection<int>
      _groupIds = new Collection<int>();
    string _sender;
    MessageClassOption
      _messageClass = MessageClassOption.Default;
    DataCodingAlphabetOption
      _dataCodingAlphabet;
    bool _wantReport;
    /// <summary>
    /// Standard, not Default, is the starting value, so a routing group is sent even when the
    /// caller never sets one.
    /// </summary>
    RoutingGroupOption
      _routingGroup = RoutingGroupOption.Standard;
    string _sourceId;
    bool? _repliable;
    bool _stripDuplicateRecipients;
    int? _stopDupId;
    DateTime? _sendTime;
    string _schedulingDescription;
    bool _allowConcatenation;
    /// <summary>
    /// 2 matches the value SendSms leaves out of the request.
    /// </summary>
    int
      _maxConcatenatedMessageParts = 2;

    public string UserName
    {
      get
      {
        return _userName;
      }
      set
      {
        _userName = value;
      }
    }

    public string Password
    {
      get
      {
        return _password;
      }
      set
      {
        _password = value;
      }
    }

    public string Message
    {
      get
      {
        return _message;
      }
      set
      {
        _message = value;
      }
    }

    public Collection<string> Recipients
    {
      get
      {
        return _recipients;
      }
    }

    public Collection<int> GroupIds
    {
      get
      {
        return _groupIds;
      }
    }

    public string Sender
    {
      get
      {
        return _sender;
      }
      set
      {
        _sender = value;
      }
    }

    public MessageClassOption MessageClass
    {
      get
      {
        return _messageClass;
      }
      set
      {
        _messageClass = value;
      }
    }

    public DataCodingAlphabetOption DataCodingAlphabet
    {
      get
      {
        return _dataCodingAlphabet;
      }
      set
      {
        _dataCodingAlphabet = value;
      }
    }

    public bool WantReport
    {
      get
      {
        return _wantReport;
      }
      set
      {
        _wantReport = value;
      }
    }

    public RoutingGroupOption RoutingGroup
    {
      get
      {
        return _routingGroup;
      }
      set
      {
        _routingGroup = value;
      }
    }

    public string SourceId
    {
      get
      {
        return _sourceId;
      }
      set
      {
        _sourceId = value;
      }
    }

    public bool? Repliable
    {
      get
      {
        return _repliable;
      }
      set
      {
        _repliable = value;
      }
    }

    public bool StripDuplicateRecipients
    {
      get
      {
        return _stripDuplicateRecipients;
      }
      set
      {
        _stripDuplicateRecipients = value;
      }
    }

    public int? StopDupId
    {
      get
      {
        return _stopDupId;
      }
      set
      {
        _stopDupId = value;
      }
    }

    public DateTime? SendTime
    {
      get
      {
        return _sendTime;
      }
      set
      {
        _sendTime = value;
      }
    }

    public string SchedulingDescription
    {
      get
      {
        return _schedulingDescription;
      }
      set
      {
        _schedulingDescription = value;
      }
    }

    public bool AllowConcatenation
    {
      get
      {
        return _allowConcatenation;
      }
      set
      {
        _allowConcatenation = value;
      }
    }

    public int MaxConcatenatedMessageParts
    {
      get
      {
        return _maxConcatenatedMessageParts;
      }
      set
      {
        _maxConcatenatedMessageParts = value;
      }
    }
  }

  /// <summary>
  /// Result of one send; the two-argument constructor leaves BatchId null.
  /// </summary>
  public class SendSmsStatus
  {
    int _statusCode;
    string _description;
    /// <summary>
    /// Null when the reply carried no batch id or had an unexpected shape.
    /// </summary>
    int? _batchId;

    public SendSmsStatus(
      int statusCode,
      string description,
      int batchId)
    {
      _statusCode = statusCode;
      _description = description;
      _batchId = batchId;
    }

    public SendSmsStatus(
      int statusCode,
      string description)
    {
      _statusCode = statusCode;
      _description = description;
    }

    public int StatusCode
    {
      get
      {
        return _statusCode;
      }
    }

    public string Description
    {
      get
      {
        return _description;
      }
    }

    public int? BatchId
    {
      get
      {
        return _batchId;
      }
    }
  }

  /// <summary>
  /// The numbers are sent as msg_class; Default (-1) suppresses the parameter.
  /// </summary>
  public enum MessageClassOption
  {
    Default = -1,
    Flash = 0,
    Normal = 2
  }

  /// <summary>
  /// Member names, not numbers, become the dca value, so every sendable member needs the
  /// three-letter "Dca" prefix.
  /// </summary>
  public enum DataCodingAlphabetOption
  {
    Default = 0,
    Dca7Bit = 1,
    Dca8Bit = 2,
    Dca16Bit = 3
  }

  /// <summary>
  /// The numbers are sent as routing_group; Default (0) suppresses the parameter.
  /// </summary>
  public enum RoutingGroupOption
  {
    Default = 0,
    Economy = 1,
    Standard = 2,
    Premium = 3
  }
}
