using System;
using System.Json;
using System.Collections.Generic;
using System.IO;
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
	/// Класс, описывающий авторизацию через OAuth2.
	/// </summary>
	public abstract class OAuth2
	{
		/// <summary>
		/// A subclass constructor fills auth_* and post_wallUrl; Login and PostOnWall read them.
		/// </summary>
		protected OAuth2Authenticator       auth;
		protected Account					account;		/// Аккаунт.
		protected OnAuthCompletedDelegat    onAuthCompleted; /// При выполнении авторизации.
		protected OnPostCompletedDelegat    onPostCompleted; /// При окончании попытки запоста.
		protected Context					currentContext;	/// Текущий контекст.
		public 	  delegate 					void OnAuthCompletedDelegat(bool isAuthenticated);
		public 	  delegate 					void OnPostCompletedDelegat();
		protected string auth_clientId; /// Номер клиента.
		protected string auth_scope; /// Скоуп.
		protected string auth_authorizeUrl; /// Url аутентификации.
		protected string auth_redirectUrl; /// Url для переадресация от logout и т.д.
		protected string auth_title; /// Титл для диалога с типа "Войдите в" + title.
		protected string post_wallUrl; /// Урл для запоста.
		/// <summary>
		/// Each subclass instance keeps its own. IsLogined, PostOnWall and the account save all use
		/// it as the AccountStore service name.
		/// </summary>
		protected string currentNetWork = string.Empty; /// Текущая соц сеть.
		
		/// <summary>
		/// Инициализация.
		/// </summary>
		protected OAuth2 ()
		{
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
		public abstract Dictionary<string, string> getPostParams(string message, string name, string pictureUrl, string description, string link);
		
		/// <summary>
		/// Логин.
		/// </summary>
		/// <param name="context">Контекст.</param>
		/// <param name="onAuthCompleted">Колбэк на завершение авторизации.</param>
		public void Login(Context context, OnAuthCompletedDelegat onAuthCompleted)
		{
			// The Completed handler saves the account through this context.
			currentContext = context;
			this.onAuthCompleted = onAuthCompleted;
			
			auth = new OAuth2Authenticator
				(
				clientId:      auth_clientId,
				scope:         auth_scope,
				authorizeUrl:  new Uri(auth_authorizeUrl),
				redirectUrl:   new Uri(auth_redirectUrl)
				);
			auth.Title 		= auth_title;
			auth.AllowCancel = true;
			
			// The account is cached before the callback, so IsLogined inside the callback already
			// sees it. The save happens after the callback. On cancel, Account is null and the
			// callback gets false.
			auth.Completed +=	(object sender, AuthenticatorCompletedEventArgs eventArgs) => {
				account = eventArgs.Account;
			
				onAuthCompleted(eventArgs.IsAuthenticated);
								
				if(eventArgs.Account != null)
				{
					AccountStore.Create(currentContext).Save(eventArgs.Account, currentNetWork);
				}
			};

			// Login returns at once; the result arrives only through Completed.
			currentContext.StartActivity(auth.GetUI(context));
		}
		
		/// <summary>
		/// Бул, если залогинен клиент.
		/// </summary>
		/// <returns><c>true</c>, если is залогинен, <c>false</c> otherwise.</returns>
		/// <param name="context">Контекст.</param>
		public bool IsLogined(Context context)
		{
			// The first stored account is cached. After that the store is not read again until
			// LogOut or Logout clears the field.
			currentContext = context;
			
			if(account == null)
			{
				var listAccount = new List<Account>(AccountStore.Create(currentContext).FindAccountsForService(currentNetWork));
				if(listAccount.Count > 0)
				{
					account = listAccount[0];
				}
			}
			
			return(account != null);
		}

		/// <summary>
		/// Log out.
		/// </summary>
		/// <param name="snKeys">Sn keys.</param>
		public void LogOut(List<string> snKeys)
		{
			// For each key, only the first stored account is deleted. This uses currentContext
			// from an earlier Login or IsLogined call.
			foreach (string key in snKeys) {
				var listAccount = new List<Account>(AccountStore.Create(currentContext).FindAccountsForService(key));
				if(listAccount.Count > 0)
				{
					AccountStore.Create(currentContext).Delete(listAccount[0], key);
				}
			}
			
			account = null;
		}
		
		/// <summary>
		/// Логаут.
		/// </summary>
		/// <param name="context">Контекст.</param>
		/// <param name="onAuthCompleted">Колбэк по окончанию.</param>
		public void Logout(Context context, OnAuthCompletedDelegat onAuthCompleted)
		{
			// Only the cached account is cleared. The stored account stays, so the next IsLogined
			// loads it back.
			account = null;
			onAuthCompleted.Invoke (false);
		}
		
		/// <summary>
		/// Posts the on wall.
		/// </summary>
		/// <param name="message">Message.</param>
		/// <param name="name">Name.</param>
		/// <param name="pictureUrl">Picture URL.</param>
		/// <param name="description">Description.</param>
		/// <param name="link">Link.</param>
		public void PostOnWall(string message, string name, string pictureUrl, string description, string link, Context context)
		{	
			// The parameters are built before any login, so the login callback can post them.
			Dictionary<string, string> postParams = getPostParams(message, name, pictureUrl, description, link);
			
			if(account == null)
			{
				var listAccount = new List<Account>(AccountStore.Create(context).FindAccountsForService(currentNetWork));
				if(listAccount.Count > 0)
				{
					account = listAccount[0];
				}
			}
			
			if(account == null)
			{
				// The post is sent only if this login succeeds; otherwise it is dropped.
				Login(context, (bool isAuthenticated) => {
					if(isAuthenticated)
					{
						doPost(postParams, true);
					}
					else
					{
					}
				});
			}
			else
			{
				doPost(postParams, true);
			}
		}
		
		/// <summary>
		/// Posts on wall.
		/// </summary>
		/// <param name="postParams">Post parameters.</param>
		/// <param name="first">First.</param>
		private void doPost(Dictionary<string, string> postParams, bool first)
		{
			var request = new OAuth2Request("POST", new Uri(post_wallUrl), postParams, account);
			
			// The request is asynchronous, and PostOnWall returns before it finishes. On the first
			// fault one more attempt runs with first=false and the same account, then the cached
			// account is cleared; a second fault ends it.
			request.GetResponseAsync().ContinueWith (t =>
			      {
		        	if (t.IsFaulted)
					{
						if(first)
						{
							doPost(postParams, false);
							account = null;
						}
				  	}
				  	else
				  	{
						var json = t.Result.GetResponseText();
				  }
			});
		}
	}
}
