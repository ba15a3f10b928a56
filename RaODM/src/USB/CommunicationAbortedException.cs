/*
 * Exception that records, in AbortedMessageType, which message type was involved when
 * communication was aborted; it sets no custom message text.
 */
using System;

namespace DaldaLia.M5.ODM.USB
{
    [Serializable]
    class CommunicationAbortedException : Exception
    {
        public MessageType AbortedMessageType { get; private set; }

        public CommunicationAbortedException(MessageType abortedMessageType)
            : base()
        {
            AbortedMessageType = abortedMessageType;
        }
    }
}
