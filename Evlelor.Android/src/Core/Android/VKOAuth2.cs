using System.Json;
using System.Collections.Generic;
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
	/// Класс для вк.
	/// </summary>
	public class VKOAuth2 : OAuth2
	{
		/// <summary>
		/// Vks the client unique identifier.
		/// </summary>
		public static string VK_CLIENT_ID = "YOUR_VK_CLIENT_ID";
		/// <summary>
		/// Created lazily by Instance.
		/// </summary>
		private static VKOAuth2 instance;
		
		/// <summary>
		/// Инициализация.
		/// </summary>
		public VKOAuth2 () : base()
		{
			currentNetWork = "VK";
			auth_clientId		= VK_CLIENT_ID;
			// The "wall" scope is what allows wall.post.
			auth_scope			= "wall";
			auth_authorizeUrl	= "https://oauth.vk.com/authorize";
			auth_redirectUrl	= "http://oauth.vk.com/blank.html";
			auth_title			= "Войти в ВКонтакте";
			post_wallUrl		= "https://api.vk.com/method/wall.post";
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
					instance = new VKOAuth2();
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
			// name and description follow the message, each after "\n ". ("Hi", "", "", "", "L")
			// gives "Hi\n \n ". pictureUrl is ignored, and the link is sent as "attachments".
			postParams.Add("message", message + "\n " + name + "\n " + description);
			postParams.Add("attachments", link);
			
			return(postParams);
		}
	}
}
