/*
 * Process-wide startup hook that installs a PlatformUtility as the shared IPlatformUtility
 * instance before any activity runs.
 */
using Android.App;
using Android.Runtime;
using Evlelor.Core.PlatformUtilities;
using Evlelor.Core;

namespace Evlelor.App
{
    public class EvlelorApplication : Application
    {        
        public EvlelorApplication()
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();

            IPlatformUtility.Instance = new PlatformUtility ();            
        }

    }
}
