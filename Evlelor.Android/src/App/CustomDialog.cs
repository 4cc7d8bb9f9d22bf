/*
 * Builds and shows alert dialogs that hold the write lock of ModalDialogsLock while open. The lock
 * is taken just before Show and released from the OK, Cancel or cancel handlers, and only after
 * that does any caller action run.
 */
using System;
using System.Threading;
using Android.Content;
using Android.Widget;
using static Evlelor.Core.Synchronizer;
using Android.App;
namespace Evlelor.App
{
	public class CustomDialog
	{
		public CustomDialog ()
		{
		}
		
		/// <summary>
		/// The Cancel button is added only when showCanel is true. okAction and cancelAction may be
		/// null, and each runs after the lock is released.
		/// </summary>
		public static void ShowDialog (Context context, String titleText, String messageText, bool showCanel, Action okAction = null, Action cancelAction = null) 
		{
	   AlertDialog.Builder alert = new AlertDialog.Builder(context);
	   alert.SetTitle(titleText);
	   alert.SetMessage(messageText); 
	   
	   alert.SetPositiveButton("OK",  delegate( object s , DialogClickEventArgs e1) {
        alert.Dispose();
			// Exits only while the lock is held, so a second release path cannot exit it twice.
			if (ModalDialogsLock.IsWriteLockHeld) {
				ModalDialogsLock.ExitWriteLock();
			}        
        if (okAction != null) {
        	okAction();
        }
    });
         
   	 if ( showCanel ) {
	   	alert.SetNegativeButton("Отмена",  delegate( object s , DialogClickEventArgs e1) {
	            alert.Dispose();
			  if (ModalDialogsLock.IsWriteLockHeld) {
					ModalDialogsLock.ExitWriteLock();
				}
	            if (cancelAction != null) {
	            	cancelAction();
	            }
	   	    });
   	 }

        // Waits without limit for the lock, so a new dialog's caller blocks while another dialog
        // holds it.
        ModalDialogsLock.TryEnterWriteLock ( Timeout.Infinite );
        // Back or a tap outside cancels the dialog without a button, so the lock is released there too.
        alert.Show().CancelEvent += delegate {
			if (ModalDialogsLock.IsWriteLockHeld) {
				ModalDialogsLock.ExitWriteLock();
			}
        };
   }
	  
		public static void ShowAlrert (Context context, String titleText, String alertText)
		{
	   AlertDialog.Builder alert = new AlertDialog.Builder(context);
	   alert.SetTitle(titleText);
	   alert.SetMessage(alertText);
	   
	   alert.SetPositiveButton("OK",  delegate( object s , DialogClickEventArgs e) {
        alert.Dispose();
			if (ModalDialogsLock.IsWriteLockHeld) {
				ModalDialogsLock.ExitWriteLock();
			}
    });

        ModalDialogsLock.TryEnterWriteLock ( Timeout.Infinite );
        // Back or a tap outside cancels the dialog without a button, so the lock is released there too.
        alert.Show().CancelEvent += delegate {
			if (ModalDialogsLock.IsWriteLockHeld) {
				ModalDialogsLock.ExitWriteLock();
			}
        };
   }
	}
}
