/*
 * Reports a failed camera answer through ErrorCode. No message is passed to the base, so Message
 * holds the default exception text.
 */
using System;

namespace DaldaLia.M5.VideoSystems.GenericVideoSystem
{
    public class GenericResponseException : Exception
    {
        internal GenericResponseException(GenericErrorCode errorCode)
        {
            ErrorCode = errorCode;
        }

        #region ...Properties...

        public GenericErrorCode ErrorCode { get; private set; }

        #endregion
    }
}
