namespace Quadalia.DotNetLibrary.BulkSmsLibrary
{
    /// <summary>
    /// Immutable result of one send call; values are fixed at construction and exposed read-only.
    /// </summary>
    public class SendSmsStatus
    {
        ////<summary>
        /// Constructor for initialize <c>SendSmsStatus</c>.
        ////</summary>
        ////<param name="statusCode">Result code of Bulk Sms Http Service</param>
        ////<param name="description">Description of result code</param>
        ////<param name="batchId">API Batch ID</param>
        public SendSmsStatus(int statusCode, string description, int batchId)
        {
            _statusCode = statusCode;
            _description = description;
            _batchId = batchId;
        }

        /// <summary>
        /// Used when the reply carries no batch number, so BatchId stays null.
        /// </summary>
        public SendSmsStatus(int statusCode, string description)
        {
            _statusCode = statusCode;
            _description = description;
        }


        private int _statusCode;
        public int StatusCode
        {
            get { return _statusCode; }
        }

        private string _description;
        public string Description
        {
            get { return _description; }
        }

        // You may have no batch, so this is nullable
        private int? _batchId;
        public int? BatchId
        {
            get { return _batchId; }
        }

        ////<summary>
        /// Text represents <c>SendSmsStatus</c> format.
        ////</summary>       
        ////<returns>Text representation.</returns>
        public override string ToString()
        {
            // A missing batch prints as an empty first field, e.g. "|0|IN_PROGRESS" style output
            // has nothing before the first bar.
            return string.Format("{0}|{1}|{2}", BatchId, StatusCode, Description);
        }
    }
}
