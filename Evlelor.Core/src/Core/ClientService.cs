/*
 * Keeps the current client's profile in static fields. Each property setter follows the same path:
 * it replaces null with an empty string, raises AfterClientFieldUpdate with a ClientFields tag and
 * the value as text, and then calls Preferences.Save. The save is skipped while
 * OnUpdateFromPreferences is true, so code that fills the fields from stored preferences can do so
 * without saving again. The registration helpers read these fields and pass the remote work to
 * RemoteBusinessService.
 */
using System;
using System.Json;

namespace Evlelor.Core
{
	public static class ClientService
	{
		#region [ Event Handling ]
		public delegate void UpdateFieldHandler (ClientFields field, string value);
		public static event UpdateFieldHandler AfterClientFieldUpdate;
		#endregion

		#region [ Settings ]
		public static bool OnUpdateFromICloud;
		public static bool OnUpdateFromPreferences;
		#endregion

		#region [ Settings ]
		public static bool ShowRegistrationOnPresent = true;
		public static bool ShowRegistrationOnAction = true;
		public static bool ShowRegistrationOnApplicationStart = false;

		private static string signature = string.Empty;
		public static string Signature
		{
			get { 
				return signature; 
			}
			set {
				if (value == null)
					value = string.Empty;
				
				signature = value;
			
				if (AfterClientFieldUpdate != null)
					AfterClientFieldUpdate (ClientFields.SIGNATURE, value);

				if (!ClientService.OnUpdateFromPreferences)
					Preferences.Save ();
			}
		}

		private static string clientNumber = string.Empty;
		public static string ClientNumber
		{
			get { 
				return clientNumber; 
			}
			set {
				if (value == null)
					value = string.Empty;

				clientNumber = value;
			
				if (AfterClientFieldUpdate != null)
					AfterClientFieldUpdate (ClientFields.NUMBER, value);
				
				if (!ClientService.OnUpdateFromPreferences)
					Preferences.Save ();
			}
		}

	 	private static int clientId;
		public static int ClientId
		{
			get {  return ClientService.clientId; }
			set { 
				ClientService.clientId = value; 
				if (AfterClientFieldUpdate != null)
					AfterClientFieldUpdate (ClientFields.ID, value.ToString ());

				if (!ClientService.OnUpdateFromPreferences)
					Preferences.Save ();
			}
		}


		private static string clientName = string.Empty;
		public static string ClientName
		{
			// An empty name reads back as "New Guest", and the NAME event below passes this
			// getter's result, so clearing the name tells listeners "New Guest".
			get { return clientName == string.Empty ? "New Guest" : clientName; }
			set {
				if (value == null)
					value = string.Empty;

				clientName = value;
				if (AfterClientFieldUpdate != null)
					AfterClientFieldUpdate (ClientFields.NAME, ClientService.ClientName);

				if (!ClientService.OnUpdateFromPreferences)
					Preferences.Save ();
			}
		}

		private static string deviceToken = string.Empty;
		public static string DeviceToken
		{
			get {
				return deviceToken;
			}
			set {
				if (value == null)
					value = string.Empty;

				deviceToken = value;
				if (AfterClientFieldUpdate != null)
					AfterClientFieldUpdate (ClientFields.DEVICE_TOKEN, value);

				if (!ClientService.OnUpdateFromPreferences)
					Preferences.Save ();
			}
		}


		private static string clientPhone = string.Empty;
		public static string ClientPhone
		{
			get { return clientPhone; }
			set {
				if (value == null)
					value = string.Empty;
				
				clientPhone = value;
				if (AfterClientFieldUpdate != null)
					AfterClientFieldUpdate (ClientFields.PHONE, ClientService.ClientPhone);

				if (!ClientService.OnUpdateFromPreferences)
					Preferences.Save ();
			}
		}

		private static int clientBalance;
		public static int ClientBalance
		{
			get { return ClientService.clientBalance; }
			set { 
				ClientService.clientBalance = value; 
				if (AfterClientFieldUpdate != null)
					AfterClientFieldUpdate (ClientFields.BALANCE, value.ToString ());
				
				if (!ClientService.OnUpdateFromPreferences)
					Preferences.Save ();
			}
		}

		/// <summary>
		/// Starts at 1, which is also the lowest value the setter will store.
		/// </summary>
		private static int clientStatus = 1;
		public static int ClientStatus
		{
			get { return ClientService.clientStatus; }
			set { 
				ClientService.clientStatus = value; 
				// The clamp applies only to the stored field, while the event still receives the
				// raw value. For example, setting 0 stores 1 but reports "0".
				if (ClientService.clientStatus < 1)
					ClientService.clientStatus = 1;

				if (AfterClientFieldUpdate != null)
					AfterClientFieldUpdate (ClientFields.STATUS, value.ToString ());

				if (!ClientService.OnUpdateFromPreferences)
					Preferences.Save ();
			}
		}

		private static int clientRegistrationStatus;
		/// <summary>
		/// The status is stored as an int and cast both ways. Unlike the other setters, this one
		/// raises no AfterClientFieldUpdate event, so the only thing it triggers is the save.
		/// </summary>
		public static ClientRegStatus ClientRegStatus
		{
			get { 
				return (ClientRegStatus) ClientService.clientRegistrationStatus;
			}
			set { 
				ClientService.clientRegistrationStatus = (int)value;

				if (!ClientService.OnUpdateFromPreferences)
					Preferences.Save ();
			}
		}
		#endregion

		public static bool ShouldRegisterClient ()
		{
			// Registration is needed when there is no signature or the client id is still 0.
			if (ClientService.Signature == null || ClientService.Signature.Length == 0 ||
				ClientService.ClientId == 0)
			{
				return true;
			}

			return false;
		}

		public static bool ShouldShowRegistrationForm
		{
			get
			{
				// This reads the backing field rather than ClientName, so a blank or whitespace
				// name counts as missing, and so does a name stored literally as "New Guest".
				Console.WriteLine ("ClientService.clientName = " + clientName);
				Console.WriteLine ("ClientService.clientName.Trim ().Length = " + clientName.Trim ().Length);
				if (clientName.Trim().Length == 0 || clientName == "New Guest" ||
					ClientService.ClientRegStatus == ClientRegStatus.CARD_CONFIRMATION)
				{
					return true;
				}
					
				return false;
			}
		}

		public static void RegisterClient (Action<int> onProgress, Action<bool> onFinish, double latitude = 0, double longitude = 0)
		{
			// The device token is sent only when ClientRegister returns true and a token is
			// already known.
			if (RemoteBusinessService.ClientRegister (onProgress, onFinish, latitude, longitude))
			{
				if (DeviceToken != string.Empty && DeviceToken != null)
				{
					RemoteBusinessService.UpdateDeviceToken (DeviceToken);
				}
			}
		}

		public static void GetClientInfoFromServer ()
		{
			RemoteBusinessService.GetClientInfo ();
		}

		public static string GeneratePromoCode ()
		{
			string clientid = ClientId.ToString ();
			// This left-pads the id with zeros to six characters, so 42 becomes "000042". For ids
			// of six or more digits the count is zero or less, the loop does not run, and the id
			// is used unchanged.
			int count = 6 - clientid.Length;
			string code = string.Empty;
			for (int i = 0; i < count; i++)
				code += "0";
			code += clientid;
			string res = "\n\n При регистрации введи код купона " + code + " и получи еще больше бонусных баллов!";
			return res;
		}
	}
}
