/*
 * Runs the app's single portrait launcher screen: it shows a splash image while a background
 * thread opens the database, then swaps in the main layout and keeps a stack of work views inside
 * its content container. SetAsWorkView pushes the displayed view onto a history list, which the
 * Back key pops before leaving the activity. OnResume drives client registration, data loading,
 * version checks and interview dialogs when a network connection exists. The activity also keeps
 * the latest location fix in a static field for registration, and static flags shared by all
 * instances track the splash and keep database opening and data loading from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Json;
using System.Threading;
using System.ComponentModel;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Android.Locations;
using Android.Hardware;

using Evlelor.Core;
using Evlelor.Core.PlatformUtilities;
using Evlelor.App.Experemental;
using System.IO;
using Android.Net;
using Android.Graphics.Drawables;

namespace Evlelor.App
{
	[Activity (MainLauncher = true, HardwareAccelerated = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : Activity, ILocationListener
	{
        private View currentWorkView;
        /// <summary>
        /// History of the views replaced by SetAsWorkView; the last entry is the one Back returns
        /// to.
        /// </summary>
        private List<View> previousWorkViews = new List<View>();
        private RelativeLayout menu;

        /// <summary>
        /// True while no interview dialog is open; it is cleared when one starts and set again only
        /// after the last question is answered.
        /// </summary>
        private bool isInterviewShow = true;

        private RelativeLayout contentView;

        /// <summary>
        /// These static flags survive activity recreation within the process. withSplash is true
        /// from OnCreate until the splash thread's UI work finishes, and it makes OnResume skip the
        /// registration checks. gettingConnection serialises splash threads around opening the
        /// database, and loadingTaskInProcess keeps UpdateData from starting a second loading task.
        /// </summary>
        private static bool withSplash = false;
        private static bool gettingConnection = false;
        private static bool loadingTaskInProcess = false;

        /// <summary>
        /// Loaded on each OnCreate from the app assets and exposed to other views through OCRFont.
        /// </summary>
        private static Typeface font = null;

		public static Typeface OCRFont
		{
			get{ return font; }
		}

        private LocationManager locMgr;

        private string locationProvider;

        /// <summary>
        /// Latest fix from OnLocationChanged; RegisterClient sends 0, 0 as coordinates while it is
        /// null.
        /// </summary>
        public static Location currentLocation;

        private bool isUpdatingLocation = false;

        private bool contentInited;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

            withSplash = true;
            ScreenSizeUtility.Init(1136, 640, this);

            var background = new ImageView (this);
            background.SetScaleType(ImageView.ScaleType.CenterCrop);
            background.SetImageResource(Resource.Drawable.statup_screen);
            // The splash image is the whole content until initContent replaces it with the main
            // layout.
            SetContentView(background);

            PlatformUtility.context = this;
            IPlatformUtility.Instance = new PlatformUtility();

            Configuration.Init ();

            // Starts the background thread that opens the database and later builds the main UI;
            // the font and content setup below run on the UI thread meanwhile.
            splashScreenTread ();

            font = Typeface.CreateFromAsset(Assets, "OCR_A_Std.ttf");
            ContentUtility.Init();
			new Thread(()=>
               ContentUtility.RestoreBundleContent()
            ).Start();

            // The loader is a process-wide singleton, so only the first activity creation starts
            // its thread and later ones reuse it.
            if (ImageLoaderThread.Instance == null) 
			{
				ImageLoaderThread.Instance = new ImageLoaderThread();
				new Thread(()=>
					ImageLoaderThread.Instance.Start()
		        ).Start();	
			}

            // subscribe for events
            EventsHandler.OnDataUpdateStarted += (object sender, DataUpdateStartedEvent e) =>
                {
                    Console.WriteLine("EventsHandler.OnDataUpdateStarted");
                };
             
            EventsHandler.OnDataUpdateFinished += (object sender, DataUpdateFinishedEvent e) => 
			    {
                    Console.WriteLine("EventsHandler.OnDataUpdateFinished");
                };

            EventsHandler.OnRiseMessage += (object sender, RiseMessageEvent e) => 
                {
                    Console.WriteLine("AppDelegate EventsHandler.OnErrorOccured");
                };

            InitializeLocationManager();
        }

        /// <summary>
        /// Picks among enabled providers that meet fine accuracy: the first whose lower-cased name
        /// contains "netw", otherwise the first one listed. With none available it stores an empty
        /// string, which OnResume treats the same as no provider.
        /// </summary>
        void InitializeLocationManager()
        {
            locMgr = GetSystemService(Context.LocationService) as LocationManager;
            Criteria criteriaForLocationService = new Criteria
            {
                Accuracy = Accuracy.Fine
            };
                
            IList<string> acceptableLocationProviders = locMgr.GetProviders(criteriaForLocationService, true);

          
            if (acceptableLocationProviders.Any())
            {
                foreach (string p in acceptableLocationProviders)
                {
                    if (p.ToLower().Contains("netw"))
                    {
                        locationProvider = p;
                        break;
                    }
                }
                if (locationProvider == null)
                    locationProvider = acceptableLocationProviders.First(); 
            }
            else
            {
                locationProvider = string.Empty;
            }
        }

        private void splashScreenTread()
        {
            new Thread (new ThreadStart (() =>
            {
                try
                {
                    // Waits for an earlier splash thread, for example one from a recreated
                    // activity, to finish opening the database before taking the flag.
                    while (gettingConnection)
                    {
                        Thread.Sleep(100);
                    }
                    
                    gettingConnection = true;
                    DBManager.GetConnection ();


                    // Ten 100 ms sleeps keep the splash visible for about one more second after
                    // the connection opens.
                    for (int i = 0; i < 1000; i += 100)
                    {
                        Thread.Sleep(100);
                    }
                }
                catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                    }
                finally {
                    // Cleared even when opening the database threw, so a recreated activity's
                    // splash thread does not wait for ever.
                    gettingConnection = false;
                }

				// Preferences are loaded on this background thread before the UI work is posted.
				Preferences.Load();

			    RunOnUiThread (() => {

					initContent();

                    // show registration on start if need
                    if (!ClientService.ShouldRegisterClient() && 
                            ClientService.ShouldShowRegistrationForm && 
                            ClientService.ShowRegistrationOnApplicationStart) {
                        RegistrationView registrationView = new RegistrationView(this);
                        registrationView.AfterFinishRegistration += delegate(object regSender, EventArgs regArgs) {
                            SetAsWorkView(CardView.Instance);
                        };
                        SetAsWorkView(registrationView);
                    }

				    // Cleared only after the main layout is in place, so OnResume calls before
				    // this point take the splash branch.
				    withSplash = false;

				});
			}
			)).Start ();
        }

		private void initContent()
		{
            // Replaces the splash; the menu container is sized to the ScreenSizeUtility original
            // height and repositioned before CardView becomes the first work view.
            SetContentView(Resource.Layout.Main);
            menu = FindViewById<RelativeLayout>(Resource.Id.MenuContainer);
            RelativeLayout.LayoutParams rParams = (RelativeLayout.LayoutParams)menu.LayoutParameters;
            rParams.Height = ScreenSizeUtility.OriginalHeight;
            menu.LayoutParameters = rParams;
            ScreenSizeUtility.UpdateRelativePosition(menu);

			SetAsWorkView (CardView.Instance);
			ClientService.GetClientInfoFromServer();
            contentInited = true;
        }

        /// <summary>
        /// Shows a view in the content container and pushes the previous one onto the history.
        /// Before initContent has set the main layout the container is not found, and the call does
        /// nothing.
        /// </summary>
        public void SetAsWorkView(View view) 
        {
            if (contentView == null) {
                contentView = FindViewById<RelativeLayout>(Resource.Id.ContentView);
            }
            if (contentView == null) {
                return;
            }

            // remember current view as previous 
            if (currentWorkView != null) {
                contentView.RemoveView(currentWorkView);
                previousWorkViews.Add(currentWorkView);
            }

            currentWorkView = view;

			// A view still attached elsewhere, such as a reused CardView.Instance, is detached
			// first because Android refuses to add a view that already has a parent.
			if (view.Parent != null && view.Parent is ViewGroup)
			{
				((ViewGroup)view.Parent).RemoveView(view);
			}

            contentView.AddView(view);
            view.Invalidate();
        }

        /// <summary>
        /// Drops every RegistrationView from the history in two passes, since removing from a List
        /// while enumerating it throws. It then points currentWorkView at the newest remaining
        /// entry without popping it or changing what the container displays. If the history is
        /// empty after filtering, the index is -1 and the lookup throws.
        /// </summary>
        public void RemoveRegistrationView() {
            List<View> removedPrevViews = new List<View>();
            foreach (var view in previousWorkViews) {
                if (view is RegistrationView){
                    removedPrevViews.Add(view);
                }
            }
            foreach (var view in removedPrevViews) {
                previousWorkViews.Remove(view);
            }
            removedPrevViews.Clear();
            currentWorkView = previousWorkViews[previousWorkViews.Count - 1];
        }

        /// <summary>
        /// Pops the newest history entry into the container in place of the current view; with an
        /// empty history nothing happens.
        /// </summary>
        public void BackToPreviousView() 
        {
            if (previousWorkViews.Count > 0) {
                if (currentWorkView != null) {                    
                    contentView.RemoveView(currentWorkView);
                }
                currentWorkView = previousWorkViews[previousWorkViews.Count - 1];
                previousWorkViews.RemoveAt(previousWorkViews.Count - 1);
                contentView.AddView(currentWorkView);
            }   
        }

        public override void OnBackPressed() {
            if (previousWorkViews.Count > 0) {
                BackToPreviousView();
            } else {
                base.OnBackPressed();    
            }            
        }

        /// <summary>
        /// Back pops the work-view history when it has entries, the same in both branches, and
        /// otherwise falls through to the base handling. Menu toggles the shared MenuView and is
        /// always consumed.
        /// </summary>
        public override bool OnKeyDown (Keycode keyCode, KeyEvent e)
        {            
            if (keyCode == Keycode.Back)
            {
                if (currentWorkView is RegistrationView) {
                    if (previousWorkViews.Count > 0) {
                        BackToPreviousView();
                        return true;
                    }
                }
                else {
                    if (previousWorkViews.Count > 0) 
                    {                        
                        BackToPreviousView();
                        return true;
                    }                    
                }
            }
            else if (keyCode == Keycode.Menu)
            {
                MenuView.Instance.ShowHideMenu ();
                return true;
            }
            return base.OnKeyDown (keyCode, e);
        }

        /// <summary>
        /// Registers the client when ClientService says it is needed, showing a progress dialog
        /// that the progress callback updates with the elapsed time. The modal-dialogs write lock
        /// is held while that dialog is up. It runs on a worker thread started from OnResume, and
        /// it starts itself again on a new thread from the retry alert.
        /// </summary>
        private void RegisterClient()
        {
            if (ClientService.ShouldRegisterClient())
            {
                ProgressDialog loadingView = null;
                // The dialog is created in an action posted to the UI thread; the later callbacks
                // reach it through the captured loadingView variable.
                RunOnUiThread (() => {
                    loadingView = new ProgressDialog(this);
                });

                string title = String.Empty;
                int dots = 0;
                // The callback receives the elapsed time and picks a title by range: 1000 to 9999,
                // 10000 to 100000 inclusive, or above 100000. For example, time 6000 selects the
                // first title and, being a multiple of 500 past 5000, shows it with one dot; the
                // next such tick shows two dots, cycling up to five.
                ClientService.RegisterClient((int time) => {
                        if (time >= 1000 && time < 10000) {
                            title = "Выпускаем для Вас карту постоянного гостя\n";
                        } 
                        else if(time >= 10000 && time <= 100000) {
                            title = "Медленный Интернет\nпожалуйста, подождите немного\n";
                        }
                        else if (time >= 100000) {
                            title = "Отсутствует подключение к Интернет\nПожалуйста, попробуйте позднее\n";
                        }
                        RunOnUiThread( () => 
                            {
                            if (time >= 5000 && time % 500 == 0) {
                                loadingView.SetMessage(title + new string('.', dots % 5 + 1));
                                dots++;    
                            }
                         });
                    // At exactly 1000 the write lock is taken, waiting without limit, and the
                    // dialog is shown with the first title.
                    if (time == 1000)
                        {

                            Synchronizer.ModalDialogsLock.TryEnterWriteLock(Timeout.Infinite);

                            RunOnUiThread( () => 
                                {
                                    loadingView.SetMessage(title);
                                    loadingView.Show();
                                });
                        }
                    }
                    , delegate(bool result) {
                        RunOnUiThread( () => {
                            loadingView.Hide();
                            Console.WriteLine("result is = " + result);
                            if (result)
                            {
                                var firstPresent = ActionController.GetAction(Evlelor.Core.Action.SpecialType.first_present);
                                Console.WriteLine("first present is = " + firstPresent);
                                if (firstPresent != null && ActionController.GetActionUsageCount(firstPresent.IdAction) == 0) {
                                    var firstPresentView = new ActionDetailsView(firstPresent);
                                    SetAsWorkView(firstPresentView);
                                }
                                else if (ClientService.ShouldShowRegistrationForm && ClientService.ShowRegistrationOnApplicationStart)
                                {
                                    RegistrationView registrationView = new RegistrationView(this);
                                    registrationView.AfterFinishRegistration += delegate(object regSender, EventArgs regArgs) {
                                        SetAsWorkView(CardView.Instance);
                                    };
                                    SetAsWorkView(registrationView);
                                }
                            }
                        });

                        if (Synchronizer.ModalDialogsLock.IsWriteLockHeld) 
                            Synchronizer.ModalDialogsLock.ExitWriteLock();
                    },
                    currentLocation == null ? 0d : currentLocation.Latitude,
                    currentLocation == null ? 0d : currentLocation.Longitude);
            }
            // If registration is still needed after the attempt, an alert offers a retry; the lock
            // is taken before the alert shows, and OK releases it and starts RegisterClient on a
            // new thread. Otherwise data loading starts. Client info is requested in both cases.
            if(ClientService.ShouldRegisterClient()) 
            {
                RunOnUiThread( () => 
                    {
                        Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                        alert.SetTitle("Регистрация");
                        alert.SetMessage("Возможно, из-за медленного соединения с Интернет произошла ошибка. Будет произведена повторная попытка");

                        alert.SetPositiveButton("OK", (s,e) => 
                            {
                                alert.Dispose();

                                if (Synchronizer.ModalDialogsLock.IsWriteLockHeld) {
                                    Synchronizer.ModalDialogsLock.ExitWriteLock();
                                }

                                new System.Threading.Thread(RegisterClient).Start();
                            });
                                
                        Synchronizer.ModalDialogsLock.TryEnterWriteLock(Timeout.Infinite);
                        alert.Show();    
                    });
                ClientService.GetClientInfoFromServer();
            }
            else {      
                UpdateData();
                ClientService.GetClientInfoFromServer();
            }
        }

        /// <summary>
        /// Runs on every return to the foreground. With an active connection it starts data loading
        /// and registration on a worker thread; without one it only shows a warning. Location
        /// updates resume with no minimum time or distance when a provider was found.
        /// </summary>
        protected override void OnResume() 
        {
            base.OnResume ();

            Preferences.Load ();
            ClientService.GetClientInfoFromServer();

            ConnectivityManager cm = (ConnectivityManager) GetSystemService (Context.ConnectivityService);
            var cmInfo = cm.ActiveNetworkInfo;
            if (cmInfo != null && cmInfo.IsConnected) {
                UpdateData();
                new Thread(RegisterClient).Start();
            } else {
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                alert.SetTitle("Предупреждение");
                alert.SetMessage("Отсутствует подключение к сети Интернет. Вам будут доступны не все функции приложения");

                alert.SetPositiveButton("ОК", (s,e) =>
                {
                    return;
                });
                alert.Create().Show();
            }

            if (locationProvider != null && locationProvider != string.Empty)
                locMgr.RequestLocationUpdates(locationProvider, 0, 0, this);

			// After the splash, a pending SMS card confirmation on the registration view refreshes
			// client info; otherwise the registration form is pushed when it should show on start.
			// During the splash only client info is requested, since splashScreenTread shows the
			// form itself.
			if (!withSplash) {
                if (ClientService.ClientRegStatus == ClientRegStatus.CARD_CONFIRMATION && 
                    currentWorkView is RegistrationView && 
                    (currentWorkView as RegistrationView).CurrentBlock == RegistrationView.Block.ConfirmSMS) {
					ClientService.GetClientInfoFromServer();
				}
                else if (!ClientService.ShouldRegisterClient() && 
                            ClientService.ShouldShowRegistrationForm && 
                            ClientService.ShowRegistrationOnApplicationStart) {
                    RegistrationView registrationView = new RegistrationView(this);
                    registrationView.AfterFinishRegistration += delegate(object regSender, EventArgs regArgs) {
                        SetAsWorkView(CardView.Instance);
                    };
                    SetAsWorkView(registrationView);
                    ClientService.GetClientInfoFromServer();
                }
                    
			} else {
				ClientService.GetClientInfoFromServer();	
			}
		}

		/// <summary>
		/// Sends a C2DM-style registration intent to the Google services framework package, with an
		/// empty broadcast PendingIntent identifying the app and the sender id string.
		/// </summary>
		protected void RegisterAndroidToken() {    
			string project_number= "YOUR_GCM_SENDER_ID";

			Intent intent = new Intent("com.google.android.c2dm.intent.REGISTER");
			intent.SetPackage("com.google.android.gsf");
			intent.PutExtra("app", PendingIntent.GetBroadcast(BaseContext, 0, new Intent(), 0));
			intent.PutExtra("sender", project_number);
			BaseContext.StartService(intent);
		}

        /// <summary>
        /// Starts the background DataLoadingTask one at a time, and only when no registration is
        /// pending. The task is created and executed on the UI thread. When it finishes it clears
        /// the static guard and runs the version check on a BackgroundWorker, whose completion may
        /// open the interview dialog.
        /// </summary>
        private void UpdateData() 
        {
            if (!loadingTaskInProcess && !ClientService.ShouldRegisterClient()) {
                loadingTaskInProcess = true;
                // run background job  
                RunOnUiThread(() => {
                    new DataLoadingTask(delegate () {
                        loadingTaskInProcess = false;

                        // test version update
                        BackgroundWorker bw = new BackgroundWorker();

                        bw.DoWork += VersionService.CheckForUpdateVersion;
                        bw.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs args) {
                            // No interview is shown while a card confirmation is pending, while
                            // the registration form is due to show, or while another interview is
                            // already open.
                            if (ClientService.ClientRegStatus == ClientRegStatus.CARD_CONFIRMATION) {
                                return;
                            }
                            if (!ClientService.ShouldRegisterClient() && ClientService.ShouldShowRegistrationForm && ClientService.ShowRegistrationOnApplicationStart) {
                                return;
                            }

                            // check for interviews on data loading
                            if (!isInterviewShow) {
                                return;
                            }
                            var interview = InterviewController.GetInterview();
                            if (interview != null && 
                                interview.Questions != null && 
                                interview.Questions.Count != 0) {
                                    isInterviewShow = false;
                                    ShowInterviewDialog(0, interview);
                            }
                            

                        };
                        bw.RunWorkerAsync();
                            
                    }).Execute();    
                });
                
                // The push token request is sent every time loading starts, right away rather than
                // after the task finishes.
                RegisterAndroidToken();
                // !run background job  
            }
        }

        /// <summary>
        /// Shows one question per dialog as a single-choice list and chains to the next question
        /// from the OK handler. answersDict maps list position to answer id in enumeration order;
        /// for example, answers {7: A, 9: B} give positions 0 and 1, mapped to 7 and 9.
        /// </summary>
        private void ShowInterviewDialog(int questionIndex, Interview interview) {
            Android.App.AlertDialog interviewDialog = null;

            // show first quetion 
            var alert = new Android.App.AlertDialog.Builder(this);
            alert.SetTitle(interview.Questions[questionIndex].Text);                    
            var question = interview.Questions[questionIndex];
            var answers = new List<string>();
            var answersDict = new Dictionary<int, int>();   // k - list index       v - answer id
            var i = 0;
            foreach (var answer in interview.Questions[questionIndex].Answers) {
                answers.Add(answer.Value);
                answersDict.Add(i++, answer.Key);
            }
            // -1 means nothing is chosen; pressing OK in that state reopens the same question.
            var selectedIndex = -1;
            alert.SetSingleChoiceItems(answers.ToArray(), -1, (dialogSender, dialogArgs) => { selectedIndex = dialogArgs.Which; });

            alert.SetPositiveButton("Ok", (button, args) => 
                {
                    if (!answersDict.ContainsKey(selectedIndex)) {
                        ShowInterviewDialog(questionIndex, interview);
                        return;
                    }
                    // With 3 questions, OK on index 2 makes questionIndex 3, equal to Count, so
                    // the last answer is uploaded and the interview ended. Only that path lets a
                    // later interview show.
                    questionIndex++;
                    if (questionIndex == interview.Questions.Count) {
                        RemoteBusinessService.UploadAnswer(question.Id, answersDict[selectedIndex], (res) => { 
                            if (res != null && ((string)res["status"]) == "ok") {
                                InterviewController.SetAnswer(question.Id, answersDict[selectedIndex]);
                                RemoteBusinessService.EndInterview(interview.Id);
                            }
                        } );
                        isInterviewShow = true;
                    }
                    else {
                        // Earlier answers are uploaded while the next question opens, and each is
                        // stored locally only if the server replies with status ok.
                        ShowInterviewDialog(questionIndex, interview);
                        RemoteBusinessService.UploadAnswer(question.Id, answersDict[selectedIndex], (res) => { 
                            if (res != null && ((string)res["status"]) == "ok") {
                                InterviewController.SetAnswer(question.Id, answersDict[selectedIndex]);
                            }
                        } );
                    }
                    interviewDialog.Dismiss();
                } );

            interviewDialog = alert.Create();
            interviewDialog.Show();
        }

        /// <summary>
        /// Pairs with the RequestLocationUpdates call in OnResume.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            //Freeze/Disable the GPS chipset to conserve battery power.
            locMgr.RemoveUpdates(this);
        }

        #region Implementation of ILocationListener interface
        /// <summary>
        /// Stores the fix for RegisterClient and raises the location-updated event even when the
        /// location is null.
        /// </summary>
        public void OnLocationChanged(global::Android.Locations.Location location)
        {
            currentLocation = location;
            if (currentLocation == null) {
                Console.WriteLine("ошибка геолокации");
            }

            EventsHandler.ReachedOnLocationUpdated(null);
        }

        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {
        }

        #endregion
    }
}
