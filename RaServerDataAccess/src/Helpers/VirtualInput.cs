using System;

namespace DaldaLia.M5.RaServerDataAccess.Helpers
{
    /// <summary>
    /// Unit IO numbers that stand for virtual inputs rather than physical ones.
    /// </summary>
    public static class VirtualInput
    {
        /// <summary>
        /// The first of the virtual input
        /// </summary>
        public const int AlarmexFirstIoVirtual = 128;

        /// <summary>
        /// The first virtual input
        /// </summary>
        public const int AlarmexMinIoVirtual = 239;

        /// <summary>
        /// UserSum1
        /// </summary>
        public const int AlarmexIoVirUsersum1 = 239;

        /// <summary>
        /// UserSum2
        /// </summary>
        public const int AlarmexIoVirUsersum2 = 240;

        /// <summary>
        /// UserSum3
        /// </summary>
        public const int AlarmexIoVirUsersum3 = 241;

        /// <summary>
        /// UserSum4
        /// </summary>
        public const int AlarmexIoVirUsersum4 = 242;

        /// <summary>
        /// Boltfault
        /// </summary>
        public const int AlarmexIoVirBoltfault = 243;

        /// <summary>
        /// Keylocked
        /// </summary>
        public const int AlarmexIoVirKeylocked = 244;

        /// <summary>
        /// Gsmerr
        /// </summary>
        public const int AlarmexIoVirGsmerr = 245;

        /// <summary>
        /// Pstnerr
        /// </summary>
        public const int AlarmexIoVirPstnerr = 246;

        /// <summary>
        /// Syserr
        /// </summary>
        public const int AlarmexIoVirSyserr = 247;

        /// <summary>
        /// Comerr
        /// </summary>
        public const int AlarmexIoVirComerr = 248;

        /// <summary>
        /// Lrmsend
        /// </summary>
        public const int AlarmexIoVirLrmsend = 249;

        /// <summary>
        /// Battery
        /// </summary>
        public const int AlarmexIoVirBattery = 250;

        /// <summary>
        /// Power
        /// </summary>
        public const int AlarmexIoVirPower = 251;

        /// <summary>
        /// Tamper
        /// </summary>
        public const int AlarmexIoVirTamper = 252;

        /// <summary>
        /// Unclosed
        /// </summary>
        public const int AlarmexIoVirUnclosed = 253;

        /// <summary>
        /// Forced
        /// </summary>
        public const int AlarmexIoVirForced = 254;

        /// <summary>
        /// Duress
        /// </summary>
        public const int AlarmexIoVirDuress = 255;

        /// <summary>
        /// Door Opened
        /// </summary>
        public const int AlarmexIoVirDoorOpen = 238;

        /// <summary>
        /// The last virtual input
        /// </summary>
        public const int AlarmexMaxIoVirtual = 255;

        /// <summary>
        /// Any number from AlarmexFirstIoVirtual (128) up counts as virtual, not just the named
        /// range 238 to 255.
        /// </summary>
        public static bool IsVirtualInput(int ? unitIoNumber)
        {
            // A null number throws instead of being treated as physical.
            if (!unitIoNumber.HasValue) throw new ArgumentNullException("unitIoNumber");

            return unitIoNumber >= AlarmexFirstIoVirtual;
        }
    }
}
