/*
 * Runs on each broadcast this receiver gets and ignores the intent's contents. It reads the
 * current status from INetworkService instead, and on a Wifi or Mobile connection it resolves
 * SincroPendingUseCase and executes it. INetworkService and SincroPendingUseCase must both be
 * registered in Splat's locator before a broadcast arrives.
 */
using Android.Content;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Services;
using Ralsaren.Domain.UseCase;
using Splat;
using Java.Lang;
using Microsoft.AppCenter.Crashes;
using Android.Runtime;

namespace Ralsaren.Droid.Receiver
{
    /// <summary>
    /// Exported = false keeps other apps from addressing this receiver directly.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = false, Label = "Connectivity Plugin Broadcast Receiver")]
    [Preserve(AllMembers = true)]
    public class NetworkChangeReceiver : BroadcastReceiver
    {
        /// <summary>
        /// Pending data syncs only when the status is Wifi or Mobile. Other states do nothing.
        /// </summary>
        public override void OnReceive(Context context, Intent intent)
        {
            var networkService = Locator.Current.GetService<INetworkService>();
            switch (networkService.GetConnectivityStatus()){
                case NetworkType.Wifi:
                    // Each branch resolves the use case again, and both branches run the same
                    // sync.
                    var sincroPendingUseCaseFromWifi = Locator.Current.GetService<SincroPendingUseCase>();
                    sincroPendingUseCaseFromWifi.Execute();
                    break;
                
                case NetworkType.Mobile:
                    var sincroPendingUseCase = Locator.Current.GetService<SincroPendingUseCase>();
                    sincroPendingUseCase.Execute();
                    break;
                case NetworkType.Not_Conected:
                    break;
            }

        }
    }
}
