/*
 * Moves app settings and client data between static properties, mostly on ClientService, and the
 * platform key-value store behind IPlatformUtility.Instance. Load and Save use the same keys,
 * named by ClientFields values and by the ClientRegStatus type name. Client id and signature go to
 * the permanent store and the rest to the default store.
 */
using System;
using System.Runtime.CompilerServices;

namespace Evlelor.Core
{
	public class Preferences
	{
		public Preferences ()
		{
		}
		
		public static bool UpdateOnlyByWiFi
		{
			get;
			set;
		}

		public static void Load() 
		{
			UpdateOnlyByWiFi = IPlatformUtility.Instance.GetDefaultBool("UpdateOnlyByWiFi");					

			LoadClient();
		}

		public static void Save() 
		{
			IPlatformUtility.Instance.SaveDefaultBool("UpdateOnlyByWiFi", UpdateOnlyByWiFi);
			
			SaveClient();
		}
			
		
		/// <summary>
		/// ClientRegStatus is stored as an int under typeof(ClientRegStatus).ToString(), its full
		/// type name.
		/// </summary>
		private static void SaveClient() 
		{
			IPlatformUtility.Instance.SavePermanentDefaultString (ClientFields.ID.ToString (), ClientService.ClientId.ToString());
			IPlatformUtility.Instance.SavePermanentDefaultString (ClientFields.SIGNATURE.ToString (), ClientService.Signature);
			IPlatformUtility.Instance.SaveDefaultString (ClientFields.NAME.ToString (), ClientService.ClientName);
			IPlatformUtility.Instance.SaveDefaultInteger (ClientFields.BALANCE.ToString (), ClientService.ClientBalance);	
			IPlatformUtility.Instance.SaveDefaultInteger (ClientFields.STATUS.ToString (), ClientService.ClientStatus);		
			IPlatformUtility.Instance.SaveDefaultString (ClientFields.NUMBER.ToString (), ClientService.ClientNumber);
			IPlatformUtility.Instance.SaveDefaultString (ClientFields.PHONE.ToString (), ClientService.ClientPhone);
			
			IPlatformUtility.Instance.SaveDefaultInteger (typeof (ClientRegStatus).ToString (), (int)ClientService.ClientRegStatus);
		}
		
		/// <summary>
		/// Id comes from the default store when the permanent value is missing, fails to parse or
		/// parses to 0, since TryParse leaves val at 0. Signature comes from the default store only
		/// when the permanent value is null.
		/// </summary>
		private static void LoadClient() {
			try {
				// Stays true only while this method runs; the finally block clears it even when a
				// read throws.
				ClientService.OnUpdateFromPreferences = true;
				int val = 0;
				int.TryParse (IPlatformUtility.Instance.GetPermanentDefaultString (ClientFields.ID.ToString ()), out val);
				if (val != 0) {
					ClientService.ClientId = val;
				}
				else {
					ClientService.ClientId = IPlatformUtility.Instance.GetDefaultInteger(ClientFields.ID.ToString ());
				}
				string sig = IPlatformUtility.Instance.GetPermanentDefaultString (ClientFields.SIGNATURE.ToString ());				
				if (sig == null) {
					ClientService.Signature = IPlatformUtility.Instance.GetDefaultString (ClientFields.SIGNATURE.ToString ());
				}
				else {
					ClientService.Signature = sig;					
				}
				ClientService.ClientName = IPlatformUtility.Instance.GetDefaultString (ClientFields.NAME.ToString ());
				ClientService.ClientBalance = IPlatformUtility.Instance.GetDefaultInteger (ClientFields.BALANCE.ToString ());
				ClientService.ClientStatus = IPlatformUtility.Instance.GetDefaultInteger (ClientFields.STATUS.ToString ());
				
				ClientService.ClientNumber = IPlatformUtility.Instance.GetDefaultString (ClientFields.NUMBER.ToString ());
				
				ClientService.ClientPhone = IPlatformUtility.Instance.GetDefaultString (ClientFields.PHONE.ToString ());
				
				ClientService.ClientRegStatus = (ClientRegStatus) IPlatformUtility.Instance.GetDefaultInteger (typeof (ClientRegStatus).ToString ());
			}
			catch(Exception e) {
				Console.WriteLine(e);
			}
			finally {
				ClientService.OnUpdateFromPreferences = false;
			}
		}
	}
}
