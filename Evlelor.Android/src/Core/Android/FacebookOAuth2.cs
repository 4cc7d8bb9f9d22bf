using System.Collections.Generic;
using System.Json;
using Java.Net;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Xamarin.Auth;

namespace Evlelor.Core.Android
{
	/// <summary>
	/// Класс для фейсбука.
	/// </summary>
	public class FacebookOAuth2 : OAuth2
	{
		/// <summary>
		/// Facebooks the client unique identifier.
		/// </summary>
		public static string FACEBOOK_CLIENT_ID = "YOUR_FACEBOOK_CLIENT_ID";
		/// <summary>
		/// The constructor is protected, so instances come only through Instance.
		/// </summary>
		private static FacebookOAuth2 instance; /// Экземпляр класса.
		
		/// <summary>
		/// Инициализация.
		/// </summary>
		protected FacebookOAuth2 () : base()
		{
			currentNetWork = "Facebook";
			auth_clientId		= FACEBOOK_CLIENT_ID;
			// The publish_actions scope is what allows posting to the feed.
			auth_scope			= "publish_actions";
			auth_authorizeUrl	= "https://m.facebook.com/dialog/oauth/";
			auth_redirectUrl	= "http://www.facebook.com/connect/login_success.html";
			auth_title			= "Войти в Facebook";
			post_wallUrl		= "https://graph.facebook.com/me/feed";
		}
		
		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The экземпляр.</value>
		public static OAuth2 Instance
		{
			get
			{
				if(instance == null)
				{
					instance = new FacebookOAuth2();
				}
					
				return instance;
			}
		}
	
		/// <summary>
		/// Gets the post parameters.
		/// </summary>
		/// <returns>The post parameters.</returns>
		/// <param name="message">Message.</param>
		/// <param name="name">Name.</param>
		/// <param name="pictureUrl">Picture URL.</param>
		/// <param name="description">Description.</param>
		/// <param name="link">Link.</param>
		public override Dictionary<string, string> getPostParams(string message, string name, string pictureUrl, string description, string link)
		{
			Dictionary<string, string> postParams		= new Dictionary<string, string>();
			// Unlike VK, each argument goes in its own field, and empty strings are sent as empty
			// fields.
			postParams.Add("message", message);
			postParams.Add("picture", pictureUrl);
			postParams.Add("name", name);
			postParams.Add("caption", description);
			postParams.Add("link", link);
			return(postParams);
		}
	}
}
