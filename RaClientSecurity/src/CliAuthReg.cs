/*
 * Keeps per-server client connection settings (transport, DCOM authentication and impersonation
 * levels, gRPC port, certificate) under a subkey of HKLM named after the server. ReadServerConfig
 * resolves the server name, loads values from the registry, and then validates them. When there is
 * no server name, the server is local, no subkey exists, or the read fails, it falls back to
 * InitServerDefaultValues instead. WriteServerConfig creates the root key, records the server as
 * last used, and stores only the values that fit the chosen transport. The last read or
 * default-load result stays in m_ReadStatus.
 */
using Microsoft.Win32;
using System;
using System.Runtime.InteropServices;

namespace RaClientSecurity
{
    internal class CliAuthReg
    {
		#region Declarations
		private string m_ServerLocation;

		/// <summary>
		/// Only the gRPC port has a transport-specific default here; DCOM levels fall back to the
		/// two constants below.
		/// </summary>
		public const CliTransport DEFAULT_CLI_TRANSPORT_REMOTE = CliTransport.GRPC;
		private const AuthLevel DEFAULT_AUTH_LEVEL = AuthLevel.RPC_C_AUTHN_LEVEL_PKT_INTEGRITY;
		private const ImpLevel DEFAULT_IMP_LEVEL = ImpLevel.RPC_C_IMP_LEVEL_IMPERSONATE;
		private const ushort DEFAULT_RPC_PORT_LOCAL = 5320;
		private const ushort DEFAULT_RPC_PORT_REMOTE = 5321;

		private CliTransport m_CliTransport;
		private AuthLevel m_AuthLevel;
		private ImpLevel m_ImpLevel;
		private ushort m_Port;
		private string m_Certificate;
		private AuthError m_ReadStatus;
		#endregion

		#region Properties
		public string ServerLocation
        {
            get => m_ServerLocation; set => m_ServerLocation = value;
        }
        public CliTransport CliTransport
        {
            get => m_CliTransport;
            // Choosing a transport resets both DCOM levels to their defaults, so set CliTransport
            // before AuthLevel or ImpLevel, or those values are overwritten.
            set
            {
                m_CliTransport = value;
                m_AuthLevel = DEFAULT_AUTH_LEVEL;
                m_ImpLevel = DEFAULT_IMP_LEVEL;
            }
        }
        public AuthLevel AuthLevel
        {
            get => m_AuthLevel; set => m_AuthLevel = value;
        }
        public ImpLevel ImpLevel
        {
            get => m_ImpLevel; set => m_ImpLevel = value;
        }
        public ushort Port
        {
            get => m_Port; set => m_Port = value;
        }
        public string Certificate
        {
            get => m_Certificate;
            set => m_Certificate = value;
        }
        public AuthError ReadStatus
        {
            get => m_ReadStatus;
            set => m_ReadStatus = value;
        }
        #endregion

        #region SpecialMethods

        /// <summary>
        /// Transport and server location go in by ref, so the library call can change both; the
        /// results are copied back into the fields and cast to the local enums. The certificate is
        /// written straight into m_Certificate through the out argument.
        /// </summary>
        public AuthError InitServerDefaultValues(string serverLocation, CliTransport cliTransport = CliTransport.UNKNOWN)
        {
            var cliUtils = new RACLILib.RaCliUtils();
            m_ServerLocation = serverLocation;
            int transport = (int)cliTransport;
            int authLevel = 0; int impLevel = 0; int port = 0; 
            m_ReadStatus = (AuthError) cliUtils.InitServerDefaultValues(ref m_ServerLocation, ref transport, out authLevel, out impLevel, out port, out m_Certificate);
            m_CliTransport = (CliTransport)transport;
            m_AuthLevel = (AuthLevel)authLevel;
            m_ImpLevel = (ImpLevel)impLevel;
            m_Port = (ushort)port;
            return m_ReadStatus;
        }

        #endregion SpecialMethods

        #region InstanceMethods

        /// <summary>
        /// serverLocation must not be null because its Length is read; an empty string means the
        /// value of Utils.GetLastServer is used instead. Validation runs only when the registry
        /// read returns OK.
        /// </summary>
        public AuthError ReadServerConfig(string serverLocation)
		{
			if (serverLocation.Length == 0)
                m_ServerLocation = Utils.GetLastServer();
            else
                m_ServerLocation = serverLocation;
            

			m_ReadStatus = ReadRegistryValues();
			if (m_ReadStatus != AuthError.OK)
				return m_ReadStatus;

			m_ReadStatus = ValidateConfig();

			return m_ReadStatus;
		}

		/// <summary>
		/// Steps stop at the first failure and return ERROR_SET_REG, leaving m_ServerLocation
		/// unchanged. It must be assigned before WriteRegistryValues, which builds the subkey path
		/// from it.
		/// </summary>
		public AuthError WriteServerConfig(string serverLocation)
		{
			if (SetRootValues() == false)
				return AuthError.ERROR_SET_REG;

			if (Utils.SetLastServer(serverLocation, false) == false)
				return AuthError.ERROR_SET_REG;

			m_ServerLocation = serverLocation;
			return WriteRegistryValues();
		}

		#endregion InstanceMethods

		#region PrivateInstanceMethods

		/// <summary>
		/// Values that do not belong to the stored transport are not read and keep whatever the
		/// fields already held; for example, a gRPC entry leaves m_AuthLevel and m_ImpLevel as they
		/// were.
		/// </summary>
		private AuthError ReadRegistryValues()
		{
			if (m_ServerLocation.Length == 0  || Utils.IsLocalHostServer (m_ServerLocation))
				return InitServerDefaultValues (m_ServerLocation, CliTransport.UNKNOWN);

			//	Reading values from registry
			try
			{
				RegistryKey theRegkey = Registry.LocalMachine.OpenSubKey(Utils.REG_FENVATIA_SECURITY + "\\" + m_ServerLocation);
				if (theRegkey == null)
					return InitServerDefaultValues (m_ServerLocation, CliTransport.UNKNOWN);

				// A missing AllowAll value defaults to gRPC. A stored value of the wrong type
				// throws a cast exception, and the catch below then loads defaults.
				m_CliTransport = (CliTransport)theRegkey.GetValue("AllowAll", CliTransport.GRPC);
				switch (m_CliTransport)
				{
					case CliTransport.DCOM_DOMAIN:  //  = DCOM transport
					case CliTransport.DCOM_WORKGROUP:  //  = DCOM transport
						m_AuthLevel = (AuthLevel)theRegkey.GetValue("AuthLevel", AuthLevel.RPC_C_AUTHN_LEVEL_PKT_INTEGRITY);
						m_ImpLevel = (ImpLevel)theRegkey.GetValue("ImpLevel", ImpLevel.RPC_C_IMP_LEVEL_IMPERSONATE);
						break;
					case CliTransport.GRPC:
						m_Port = (ushort)(int)theRegkey.GetValue("Port", (int)DEFAULT_RPC_PORT_REMOTE);
						break;
					default:
						return AuthError.ERROR_REG_ALLOWALL;
				}
			}
			catch (Exception)
			{
				return InitServerDefaultValues (m_ServerLocation, CliTransport.UNKNOWN);
			}

			return AuthError.OK;
		}

		/// <summary>
		/// CreateSubKey opens the key or creates it. AllowAll is written before the transport is
		/// checked, so an unknown transport leaves AllowAll stored while returning
		/// ERROR_REG_ALLOWALL.
		/// </summary>
		private AuthError WriteRegistryValues()
		{
			try
			{
				RegistryKey theRegkey = Registry.LocalMachine.CreateSubKey (Utils.REG_FENVATIA_SECURITY + "\\" + m_ServerLocation);
				theRegkey.SetValue("AllowAll", (int)m_CliTransport);
				switch (m_CliTransport)
				{
					case CliTransport.DCOM_DOMAIN:  //  = DCOM transport
					case CliTransport.DCOM_WORKGROUP:  //  = DCOM transport
						theRegkey.SetValue("AuthLevel", (int)m_AuthLevel);
						theRegkey.SetValue("ImpLevel", (int)m_ImpLevel);
						break;
					case CliTransport.GRPC:
						theRegkey.SetValue("Port", (int)m_Port);
						break;
					default:
						return AuthError.ERROR_REG_ALLOWALL;
				}
			}
			catch (Exception)
			{
				return AuthError.ERROR_SEC_ALREADY_SET;
			}

			return AuthError.OK;
		}
		#endregion PrivateInstanceMethods

		#region OtherMethods
		/// <summary>
		/// When the subkey is absent, OpenSubKey returns null and the GetValue call throws; the
		/// catch turns that into false, so true means the key exists and holds AllowAll.
		/// </summary>
		public static bool IsServerExisting (string serverLocation)
        {
            try
            {
                var theRegkey = Registry.LocalMachine.OpenSubKey(Utils.REG_FENVATIA_SECURITY + "\\" + serverLocation, false);
                var allowAll = theRegkey.GetValue("AllowAll", null);
                return (allowAll != null);
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Each failed check overwrites res, so the last failure wins. For example, DCOM_DOMAIN
        /// with an auth level above PKT_PRIVACY and an impersonation level below IDENTIFY returns
        /// ERROR_REG_IMPLEVEL. Workgroup DCOM is checked only against upper bounds; domain DCOM
        /// also gets lower bounds.
        /// </summary>
        public AuthError ValidateConfig()
		{
			AuthError res = AuthError.OK;
			switch (m_CliTransport)
			{
				case CliTransport.DCOM_DOMAIN:  //  = DCOM transport
				case CliTransport.DCOM_WORKGROUP:  //  = DCOM transport
					if ((int)m_AuthLevel > (int)AuthLevel.RPC_C_AUTHN_LEVEL_PKT_PRIVACY)
						res = AuthError.ERROR_REG_AUTHLEVEL;
					if ((int)m_ImpLevel > (int)ImpLevel.RPC_C_IMP_LEVEL_DELEGATE)
						res = AuthError.ERROR_REG_IMPLEVEL;
					if (m_CliTransport == CliTransport.DCOM_DOMAIN)
					{
						if ((int)m_AuthLevel < (int)AuthLevel.RPC_C_AUTHN_LEVEL_CONNECT)
							res = AuthError.ERROR_REG_AUTHLEVEL;
						if ((int)m_ImpLevel < (int)ImpLevel.RPC_C_IMP_LEVEL_IDENTIFY)
							res = AuthError.ERROR_REG_IMPLEVEL;
					}
					break;
				case CliTransport.GRPC:
					if (m_Port == 0)
						res = AuthError.ERROR_PORT;
					break;
				default:
					res = AuthError.ERROR_REG_ALLOWALL;
					break;
			}
			return res;
		}

		private static bool SetRootValues()
		{
			try
			{
				Registry.LocalMachine.CreateSubKey (Utils.REG_FENVATIA_SECURITY, false);
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Always returns OK. A failed or absent subkey delete is ignored. If the removed server
		/// was the last one used, the value from Utils.GetDefaultServer replaces it.
		/// </summary>
		public AuthError RemoveServer(string serverLocation)
		{
			//	Removing storage locations
			try
			{
				var strRegPath = Utils.REG_FENVATIA_SECURITY;
				var rk = Registry.LocalMachine.OpenSubKey (strRegPath, true);
				if (rk != null)
					rk.DeleteSubKeyTree (serverLocation);
			}
			catch (Exception)
			{
			}

			//	Remove last connected settings
			var last = Utils.GetLastServer();
			if (serverLocation == last)
			{
				last = Utils.GetDefaultServer();
				Utils.SetLastServer (last, true);
			}

			//	Remove last server
			if (m_ServerLocation == serverLocation)
				m_ServerLocation = "";

			return AuthError.OK;
		}

		/// <summary>
		/// Copies every setting except m_ReadStatus, which keeps this instance's own value.
		/// </summary>
		public void Copy (CliAuthReg reg)
		{
			m_ServerLocation = reg.m_ServerLocation; 
			m_CliTransport = reg.m_CliTransport; 
			m_AuthLevel = reg.m_AuthLevel; 
			m_ImpLevel = reg.m_ImpLevel;
			m_Port = reg.m_Port;
			m_Certificate = reg.m_Certificate;
		}

		/// <summary>
		/// Produces a one-line summary of the active transport; for example, a gRPC entry with port
		/// 5321 gives "RPC port: 5321".
		/// </summary>
		public string GetLogDcomSettings()
		{
			string str;
			switch (m_CliTransport)
			{
				case CliTransport.DCOM_DOMAIN:  //  = DCOM transport
				case CliTransport.DCOM_WORKGROUP:  //  = DCOM transport
					str =		"DCOM type, authLevel, impLevel: ";
					str +=		m_CliTransport.ToString () + ", ";
					str +=		m_AuthLevel.ToString() + ", ";
					str +=		m_ImpLevel.ToString();
					break;
				case CliTransport.GRPC:
					str =		"RPC port: ";
					str +=		m_Port.ToString();
					break;
				default:
					str =		"Illegal connection type: ";
					str +=		m_CliTransport.ToString ();
					break;
			}

			return str;
		}

		/// <summary>
		/// Deletes the Security subtree under the per-user VirtualStore path; an absent key or
		/// failed delete is silently ignored.
		/// </summary>
		public static void CleanVirtualStore()
		{
			// Remove wrong setttings in VirtualStore
			var rootSoft = @"SOFTWARE\Classes\VirtualStore\MACHINE\SOFTWARE\WOW6432Node\FENVATIA";
			try
			{
				var rkRoot = Registry.CurrentUser.OpenSubKey(rootSoft, true);
				if (rkRoot != null)
					rkRoot.DeleteSubKeyTree("Security");
			}
			catch (Exception)
			{
			}
		}
		#endregion OtherMethods
	};
}
