#region

using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;

#endregion

namespace DaldaLia.M5.RcardService.MessageBase
{
    /// <summary>
    /// Base for every response. Defaults report success, so a handler has to set MessageResponse
    /// and Message explicitly on failure.
    /// </summary>
    [DataContract]
    public abstract class ResponseBase
    {
        /// <summary>
        /// The id to correlate the request and the response. The correlation id is generated during the creation of the request and will be copied to the response.
        /// </summary>
        [DataMember]
        public string CorrelationId;
        [DataMember]
        public string Message;
        [DataMember]
        public MessageResponseType MessageResponse = MessageResponseType.Success;
        [DataMember]
        public string ReservationId;
        [DataMember]
        public DateTime ReservationExpires;
        [DataMember]
        public string ExceptionType = "UserDefault";

        /// <summary>
        /// Both values come from the assembly that holds this contract and are read each time a
        /// response is constructed, so they report the server build and not the client's.
        /// </summary>
        [DataMember]
        public string Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        [DataMember]
        public string Build = Assembly.GetExecutingAssembly().GetName().Version.Build.ToString(CultureInfo.InvariantCulture);
        [DataMember]
        public int RowsAffected;

        protected ResponseBase()
        {
        }

        /// <summary>
        /// Copies the caller's correlation id unchanged so the client can match this response to
        /// its request.
        /// </summary>
        protected ResponseBase(string correlationId)
        {
            CorrelationId = correlationId;
        }
    }
}
