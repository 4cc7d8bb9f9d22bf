/*
 * Sends the client's account actions to the remote server as form posts and applies the JSON
 * replies to the static ClientService profile. Each URL is MAIN_LINK joined with one of the fixed
 * paths below. Most methods go through DoStandartUpdateRequestAsync, which posts via
 * HttpUtil.PostAsync, passes the reply bytes to ExtractResponse and hands the callback either the
 * parsed object or null. ClientRegister alone waits for its reply, polling a static flag that its
 * callback clears. Every method except ClientRegister, CheckPhone and RequestRecoverySMS sends
 * ClientService.ClientId, so those methods rely on registration having filled it.
 */
using System;
using System.Data.Common;
using System.Collections.Specialized;
using System.Text;
using System.Json;
using System.Threading;

namespace Evlelor.Core
{	
	public class RemoteBusinessService
	{
		/// <summary>
		/// Member names are sent verbatim as the network parameter through ToString, so renaming a
		/// member changes what the server receives.
		/// </summary>
		public enum SocialNetworkName
		{
			Facebook, 
			VK
		}
		
		/// <summary>
		/// Sent by name as objectType, the same way.
		/// </summary>
		public enum SocialNetworkShareType
		{
			Application, 
			News
		}

		/// <summary>
		/// Every request URL starts with this base address. It is not initialised in this class and
		/// must be assigned before the first request, because each path below is appended to it.
		/// </summary>
		public static string MAIN_LINK;
		/// <summary>
		/// Server paths, each appended to MAIN_LINK by the methods that use it.
		/// </summary>
		public static string CLIENT_REGISTER_URL = "/action/client/registration.php";
		public static string CLIENT_UPDATE_URL = "/action/client/update.php";
		public static string CLIENT_SOCIAL_NETWORK_SHARE_URL = "/action/client/socialnetworkshare.php";
		public static string CLIENT_RESPONSE_URL = "/action/client/response.php";
		public static string CLIENT_GET_INFO_URL = "/action/client/get.php";
		public static string CLIENT_CONFIRM_SMS = "/action/client/confirmsms.php";
		public static string CLIENT_REQUEST_SMS = "/action/client/requestsms.php";
		public static string CLIENT_CHECK_PHONE = "/action/client/check_phone.php";
		public static string CLIENT_REQUEST_RECOVERY_SMS = "/action/client/recovery_send_sms.php";
		public static string CLIENT_CONFIRM_RECOVERY_SMS = "/action/client/recovery.php";
		public static string CLIENT_INTERVIEW_ANSWER = "/action/poll/set_answer.php";
		public static string CLIENT_INTERVIEW_END = "/action/poll/end.php";
		/// <summary>
		/// Registers this device and blocks the calling thread until the reply arrives, then
		/// reports the outcome both to onFinish and as the return value. Success means
		/// ExtractResponse accepted the reply.
		/// </summary>
		public static bool ClientRegister (Action<int> onProgress, Action<bool> onFinish, double latitude = 0, double longitude = 0)
		{
			NameValueCollection param = new NameValueCollection ();
            // The device id is sent only on Android; other platforms register with coordinates
            // alone.
            if (IPlatformUtility.Instance.Platform == "Android") {
                param.Add("idAndroid", IPlatformUtility.Instance.DeviceId);
            }
			// The invariant culture keeps the decimal point whatever the device locale.
			param.Add ("latitude", latitude.ToString (System.Globalization.CultureInfo.InvariantCulture));
			param.Add ("longitude", longitude.ToString (System.Globalization.CultureInfo.InvariantCulture));
            // The flag must be raised before the request starts. If the callback finished first
            // and the flag were set afterwards, the wait loop below would never end.
            onRegistratingClient = true;
            DoStandartUpdateRequestAsync(param,
                                RemoteBusinessService.MAIN_LINK + RemoteBusinessService.CLIENT_REGISTER_URL, 
                                delegate(JsonObject result)
                                {
                                    try
                                    {
                                        if (result != null)
                                        {
                                            // The reply's info object supplies the new identity.
                                            // These five keys are read unconditionally, while
                                            // clientPhone and noFirstPresent are optional.
                                            ClientService.ClientNumber = (string)result["info"]["clientNumber"];
                                            ClientService.ClientId = (int)result["info"]["clientId"];
                                            ClientService.ClientName = (string)result["info"]["clientName"];
                                            ClientService.ClientStatus = (int)result["info"]["clientStatus"];
                                            ClientService.Signature = (string)result["info"]["clientSignature"];
                                            if (result["info"].ContainsKey("clientPhone")) {
                                                ClientService.ClientPhone = (string)result["info"]["clientPhone"];
                                            }
                                            // When the server sets noFirstPresent to true, the
                                            // locally stored first-present action, if one exists,
                                            // gets a usage count of 1.
                                            if (result["info"].ContainsKey("noFirstPresent") && (bool)result["info"]["noFirstPresent"]) {
                                                Console.WriteLine("no first present");
                                                Action action = ActionController.GetAction(Action.SpecialType.first_present);
                                                if (action != null) {
                                                    ActionController.SetActionUsageCount(action.IdAction, 1);
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        throw ex;
                                    }
                                    finally
                                    {
                                        // The finally block runs whether parsing succeeded or
                                        // threw. The result is therefore published and the flag
                                        // cleared on every callback, which is what lets the wait
                                        // loop exit.
                                        registratingClientResult = result;
                                        onRegistratingClient = false;
                                    }
                                });
            int progress = 0;
            int delay = 100;
            // Polls every 100 ms and passes the elapsed milliseconds to onProgress; three
            // iterations report 100, 200 and 300.
            while (onRegistratingClient)
            {
                Thread.Sleep(delay);
                if (onProgress != null)
                {
                    onProgress(progress += delay);
                }
            }
            // The result is non-null only when ExtractResponse accepted the reply, since
            // DoStandartUpdateRequestAsync passes null for any other outcome.
            bool success = registratingClientResult != null;
            if (onFinish != null)
            {
                onFinish(success);
            }
            return success;
		}

		/// <summary>
		/// Refreshes the stored profile from the server by client id, then persists it with
		/// Preferences.Save. Unlike registration, this fetch also updates the balance and leaves
		/// ClientId and Signature untouched.
		/// </summary>
		public static void GetClientInfo ()
		{
			NameValueCollection param = new NameValueCollection ();
			param.Add ("idClient", ClientService.ClientId.ToString ());
			DoStandartUpdateRequestAsync (param, 
                                RemoteBusinessService.MAIN_LINK + RemoteBusinessService.CLIENT_GET_INFO_URL,
                                delegate(JsonObject result)
                                {
                                    if (result != null)
                                    {
                                        ClientService.ClientNumber = (string)result["info"]["clientNumber"];
                                        ClientService.ClientName = (string)result["info"]["clientName"];
                                        ClientService.ClientStatus = (int)result["info"]["clientStatus"];
                                        ClientService.ClientBalance = (int)result["info"]["clientBalance"];
                                        if (result["info"].ContainsKey("clientPhone"))
                                        {
                                            ClientService.ClientPhone = (string)result["info"]["clientPhone"];
                                        }
                                        Preferences.Save();
                                    }
                                });
		}
		
		/// <summary>
		/// The local name changes only after the server accepts the update. The callback captures
		/// name, so it applies the value that was sent.
		/// </summary>
		public static void UpdateClientName (string name)
		{
			NameValueCollection param = new NameValueCollection ();
			param.Add ("idClient", ClientService.ClientId.ToString ());
			param.Add ("name", name);
			DoStandartUpdateRequestAsync (param, 
                                RemoteBusinessService.MAIN_LINK + RemoteBusinessService.CLIENT_UPDATE_URL,
                                delegate(JsonObject result)
                                {
                                    if (result != null)
                                    {
                                        ClientService.ClientName = name;
                                    }
                                });
		}
		
		/// <summary>
		/// Works like UpdateClientName but for the phone: ClientService.ClientPhone changes only on
		/// an accepted reply.
		/// </summary>
		public static void UpdateClientPhone (string phone)
		{
			NameValueCollection param = new NameValueCollection ();
			param.Add ("idClient", ClientService.ClientId.ToString ());
			param.Add ("phone", phone);
			DoStandartUpdateRequestAsync (param, 
                                RemoteBusinessService.MAIN_LINK + RemoteBusinessService.CLIENT_UPDATE_URL,
                                delegate(JsonObject result)
                                {
                                    if (result != null)
                                    {
                                        ClientService.ClientPhone = phone;
                                    }
                                });
		}

		/// <summary>
		/// Sends the same phone update but leaves ClientService untouched. The caller's action
		/// receives the parsed reply or null and must store the phone itself if it needs to.
		/// </summary>
		public static void UpdateClientPhone (string phone, Action<JsonObject> action)
		{
			NameValueCollection param = new NameValueCollection ();
			param.Add ("idClient", ClientService.ClientId.ToString ());
			param.Add ("phone", phone);
			DoStandartUpdateRequestAsync (param, 
                                RemoteBusinessService.MAIN_LINK + RemoteBusinessService.CLIENT_UPDATE_URL,
                                action);
		}
		
		public static void UpdateClientCoupon (string coupon)
		{
			NameValueCollection param = new NameValueCollection ();
			param.Add ("idClient", ClientService.ClientId.ToString ());
			param.Add ("coupon", coupon);
			RemoteBusinessService.DoStandartUpdateRequestAsync (param, 
                                RemoteBusinessService.MAIN_LINK + RemoteBusinessService.CLIENT_UPDATE_URL,
                                delegate(JsonObject result)
                                {
                                    if (result != null)
                                    {
                                    }
                                });
		}

        /// <summary>
        /// Returns true as soon as the request is started, before any reply, so the result says
        /// nothing about whether the server stored the token.
        /// </summary>
        public static bool UpdateAndroidDeviceToken(string deviceToken)
        {
            NameValueCollection param = new NameValueCollection();
            param.Add("idClient", ClientService.ClientId.ToString());
            param.Add("androidDeviceToken", deviceToken);
            DoStandartUpdateRequestAsync(param, RemoteBusinessService.MAIN_LINK + RemoteBusinessService.CLIENT_UPDATE_URL, 
                delegate(JsonObject obj) { System.Console.WriteLine(); }
            );
            return true;
        }

		/// <summary>
		/// Same as the Android variant but under the deviceToken key and with no callback; it also
		/// returns true without waiting.
		/// </summary>
		public static bool UpdateDeviceToken (string deviceToken)
		{
			NameValueCollection param = new NameValueCollection ();
			param.Add ("idClient", ClientService.ClientId.ToString ());
			param.Add ("deviceToken", deviceToken);
			DoStandartUpdateRequestAsync (param, RemoteBusinessService.MAIN_LINK + RemoteBusinessService.CLIENT_UPDATE_URL, null);
			return true;
		}
		
		public static void UpdateClientBirthdate (DateTime birthdate)
		{
			NameValueCollection param = new NameValueCollection ();
			param.Add ("idClient", ClientService.ClientId.ToString ());
			// .Date drops the time part, and the custom format writes the year, month and day
			// digits joined by dashes.
			param.Add ("birthdate", birthdate.Date.ToString ("yyyy-MM-dd"));
			DoStandartUpdateRequestAsync (param, RemoteBusinessService.MAIN_LINK + RemoteBusinessService.CLIENT_UPDATE_URL, null);
		}

        /// <summary>
        /// Coordinates are forwarded exactly as the caller formatted them, unlike ClientRegister,
        /// which formats doubles with the invariant culture. The choice of decimal separator
        /// therefore rests with the caller.
        /// </summary>
        public static void UpdateClientLocation(string latitude, string longitude)
        {
            NameValueCollection param = new NameValueCollection();
            param.Add("idClient", ClientService.ClientId.ToString());
            param.Add("latitude", latitude);
            param.Add("longitude", longitude);
            DoStandartUpdateRequestAsync(param, RemoteBusinessService.MAIN_LINK + RemoteBusinessService.CLIENT_UPDATE_URL, null);
        }
		
		/// <summary>
		/// Asks the server to text a code to the stored ClientService.ClientPhone. ConfirmSMS later
		/// sends that same stored phone with the code, so both calls rely on ClientPhone being set
		/// beforehand.
		/// </summary>
		public static void RequestSMS ()
		{
			NameValueCollection param = new NameValueCollection ();
			param.Add ("idClient", ClientService.ClientId.ToString ());
			param.Add ("phone", ClientService.ClientPhone);
			DoStandartUpdateRequestAsync (param, 
                                RemoteBusinessService.MAIN_LINK + RemoteBusinessService.CLIENT_REQUEST_SMS,
                                delegate(JsonObject result)
                                {
                                    if (result != null)
                                    {
                                        Console.WriteLine (result.ToString ());
                                    }
                                });
		}
		
		public static void ConfirmSMS (string smsCode, Action<JsonObject> action)
		{
			NameValueCollection param = new NameValueCollection ();
			param.Add ("idClient", ClientService.ClientId.ToString ());
			param.Add ("phone", ClientService.ClientPhone);
			param.Add ("smsCode", smsCode);
			DoStandartUpdateRequestAsync (param, RemoteBusinessService.MAIN_LINK + RemoteBusinessService.CLIENT_CONFIRM_SMS, action);			
		}
		
		/// <summary>
		/// objectId is added only when supplied; without it the request omits the key entirely.
		/// </summary>
		public static void SocialNetworkShare (SocialNetworkName network, SocialNetworkShareType objectType, int? objectId = null)
		{
			NameValueCollection param = new NameValueCollection ();
			param.Add ("idClient", ClientService.ClientId.ToString ());
			param.Add ("network", network.ToString ());
			param.Add ("objectType", objectType.ToString ());
			if (objectId.HasValue) {
				param.Add ("objectId", objectId.ToString ());
			}
			DoStandartUpdateRequestAsync (param, RemoteBusinessService.MAIN_LINK + RemoteBusinessService.CLIENT_SOCIAL_NETWORK_SHARE_URL, null);
		}
		
		public static void ClientResponse (int idLog, int grade)
		{
			NameValueCollection param = new NameValueCollection ();
			param.Add ("idClient", ClientService.ClientId.ToString ());
			param.Add ("idLog", idLog.ToString ());
			param.Add ("grade", grade.ToString ());
			DoStandartUpdateRequestAsync (param, RemoteBusinessService.MAIN_LINK + RemoteBusinessService.CLIENT_RESPONSE_URL, null);
		}
		
		/// <summary>
		/// Reads nothing from ClientService, so it needs no registered client id. The action gets
		/// the parsed reply or null.
		/// </summary>
		public static void CheckPhone (string phoneNumber, Action<JsonObject> action)
		{
			NameValueCollection param = new NameValueCollection ();
			param.Add ("phone", phoneNumber);
			DoStandartUpdateRequestAsync (param, RemoteBusinessService.MAIN_LINK + RemoteBusinessService.CLIENT_CHECK_PHONE, action);	
		}

		public static void RequestRecoverySMS (string phoneNumber, Action<JsonObject> action)
		{
			NameValueCollection param = new NameValueCollection ();
			param.Add ("phone", phoneNumber);
			DoStandartUpdateRequestAsync (param, RemoteBusinessService.MAIN_LINK + RemoteBusinessService.CLIENT_REQUEST_RECOVERY_SMS, action);	
		}
		
		/// <summary>
		/// Unlike ConfirmSMS, the phone comes from the argument rather than from ClientService, and
		/// the code is sent under the key code instead of smsCode.
		/// </summary>
		public static void ConfirmRecoverySMS (string smsCode, string phone, Action<JsonObject> action)
		{
			NameValueCollection param = new NameValueCollection ();
			param.Add ("idClient", ClientService.ClientId.ToString ());
			param.Add ("phone", phone);
			param.Add ("code", smsCode);
			DoStandartUpdateRequestAsync (param, RemoteBusinessService.MAIN_LINK + RemoteBusinessService.CLIENT_CONFIRM_RECOVERY_SMS, action);		
		}

		public static void UploadAnswer (int idQuestion, int idAnswer, Action<JsonObject> action)
		{
			NameValueCollection param = new NameValueCollection ();
			param.Add ("idClient", ClientService.ClientId.ToString ());
			param.Add ("idQuestion", idQuestion.ToString ());
			param.Add ("idAnswer", idAnswer.ToString ());
			DoStandartUpdateRequestAsync (param, RemoteBusinessService.MAIN_LINK + RemoteBusinessService.CLIENT_INTERVIEW_ANSWER, action);		
		}

		/// <summary>
		/// The interview id is sent under the parameter name idPoll.
		/// </summary>
		public static void EndInterview (int idInterview)
		{
			NameValueCollection param = new NameValueCollection ();
			param.Add ("idClient", ClientService.ClientId.ToString ());
			param.Add ("idPoll", idInterview.ToString ());
			DoStandartUpdateRequestAsync (param, RemoteBusinessService.MAIN_LINK + RemoteBusinessService.CLIENT_INTERVIEW_END, null);		
		}
		
		/// <summary>
		/// Shared between ClientRegister and its callback. The callback, on the HTTP callback's
		/// thread, stores the result and then clears the flag that the registering thread polls.
		/// </summary>
		protected static bool onRegistratingClient = false;
        protected static JsonObject registratingClientResult = null;
		/// <summary>
		/// The callback always runs. It gets null when the response is missing or its status is not
		/// "ok", and also when ExtractResponse throws; the exception then propagates on the HTTP
		/// callback's thread.
		/// </summary>
		protected static void DoStandartUpdateRequestAsync (NameValueCollection nameValueCollection, string url, Action<JsonObject> callBack)
		{
			// ExtractResponse is called with showErrorMessage false, so no error message is raised
			// on this path. A non-empty server message on success is still raised.
			HttpUtil.PostAsync (url, nameValueCollection, delegate(byte[] response) {
				JsonObject obj = null;
				try {
					obj = ExtractResponse (response, false);
				} catch (Exception e) {
					throw e;
				} finally {
					if (callBack != null) {
						callBack (obj);
					}	
				}
			});
		}
		
		/// <summary>
		/// Blocking counterpart of the async helper. It waits for HttpUtil.Post and returns
		/// ExtractResponse's result directly, so exceptions reach the caller.
		/// </summary>
		protected static JsonObject DoStandartUpdateRequest (NameValueCollection nameValueCollection, string url)
		{
			byte[] response = HttpUtil.Post (url, nameValueCollection);
			JsonObject obj = ExtractResponse (response, false);
			return obj;
		}
		
		/// <summary>
		/// Turns raw reply bytes into a JsonObject only when the UTF-8 text parses and its status
		/// is ok. Null bytes or any other status give null. Every caller in this class passes
		/// showErrorMessage false.
		/// </summary>
		protected static JsonObject ExtractResponse (byte[] response, bool showErrorMessage)
		{
			if (response != null) {
				if (Evlelor.App.Configuration.CONFIGURATION_MODE == Evlelor.App.ConfigurationMode.DEVELOPMENT) {
					Console.Out.WriteLine ("response: " + Encoding.UTF8.GetString (response, 0, response.Length));
				}
				string result = Encoding.UTF8.GetString (response, 0, response.Length);
				JsonObject jsonResult = null;
				if (result != null) {
					// The cast assumes the reply's top level is a JSON object, and the status must
					// equal the string ok exactly.
					jsonResult = (JsonObject)JsonValue.Parse (result);
					JsonValue status = jsonResult ["status"];
					if ((string)status == "ok") {
						// дополнительные действия при определенном флаге
						if (jsonResult.ContainsKey ("message") && jsonResult["message"] != null && (string)jsonResult["message"]!= string.Empty) {
							EventsHandler.ReachedOnRiseMessage(null, "Действие выполнено", (string)jsonResult["message"]);
						}
					} else {
						// In development mode the server's error message is logged before null is
						// returned.
						if (Evlelor.App.Configuration.CONFIGURATION_MODE == Evlelor.App.ConfigurationMode.DEVELOPMENT && jsonResult.ContainsKey ("message")) {
							Console.WriteLine (jsonResult ["message"].ToString ());
						}
						if (showErrorMessage) {
							EventsHandler.ReachedOnRiseMessage(null ,"Ошибка", (string)jsonResult ["message"]);
						}
						return null;
					}
				} else {
					if (showErrorMessage) {
						EventsHandler.ReachedOnRiseMessage(null ,"Ошибка", "Нет подключения к Интернет или сервер не доступен");
					}
					return null;
				}
				return jsonResult;
			}
			if (showErrorMessage) {
				EventsHandler.ReachedOnRiseMessage(null ,"Ошибка", "Нет подключения к Интернет или сервер не доступен");
			}
			return null;
		}
	}
}
