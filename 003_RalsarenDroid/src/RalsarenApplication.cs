/*
 * Android application entry point that runs once per process. At startup it registers platform
 * services and navigators in the Splat locator, installs a string-resource resolver for presenter
 * texts, initializes the presentation, data and domain layers, and starts App Center analytics and
 * crash reporting. It also receives its own activity lifecycle callbacks to track the latest
 * created, started or resumed activity. The locator hands that activity out on each resolve.
 */
using System;
using global::Android.App;
using global::Android.Content;
using global::Android.Net;
using global::Android.OS;
using global::Android.Runtime;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Ralsaren.Data;
using Ralsaren.Domain;
using Ralsaren.Domain.Services;
using Ralsaren.Droid.Navigation;
using Ralsaren.Droid.Receiver;
using Ralsaren.Droid.Services;
using Ralsaren.Presentation;
using Ralsaren.Presentation.Navigation;
using Domain.Services;
using Splat;
using Droid.Services;
using Presentation.UI.Common;

namespace Ralsaren.Droid;

[Application]
public class RalsarenApplication : global::Android.App.Application, global::Android.App.Application.IActivityLifecycleCallbacks
{
    /// <summary>
    /// Null until the first activity is created; afterwards it holds whichever activity most
    /// recently reached created, started or resumed.
    /// </summary>
    private Activity CurrentActivity { get; set; }

    /// <summary>
    /// The .NET Android runtime uses this constructor to wrap the Java-side application instance.
    /// </summary>
    public RalsarenApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

    public override void OnCreate()
    {
        base.OnCreate();
        // Init runs before the three layer configuration calls, so its locator registrations are
        // already in place when they run.
        Init();
        // Presenters' texts are string-resource names; a name with no string is shown as is.
        Localization.Resolver = key => Resources.GetIdentifier(key, "string", PackageName) is int id && id > 0 ? Resources.GetString(id) : key;

        PresenterConfiguration.Init();
        DataConfiguration.Init();
        DomainConfiguration.Init();

        // Yields values such as four-digit year, month and day, a literal T, then 24-hour time to
        // whole seconds, with no fraction or time zone.
        DomainConstants.DateFormat = "yyyy-MM-dd'T'HH:mm:ss";

        // Makes the lifecycle methods below fire for every activity of this app.
        RegisterActivityLifecycleCallbacks(this);
        AppCenter.Start("<appcenter-app-secret>",
            typeof(Analytics), typeof(Crashes));
        // Only analytics follows this flag; crash reporting stays started regardless.
        Analytics.SetEnabledAsync(DataConstants.SendAnalytics);
    }

    private void Init()
    {
        // A plain Register calls the lambda on every resolve, so callers get the activity current
        // at that moment rather than one captured at startup.
        Locator.CurrentMutable.Register(() => CurrentActivity);

        // Lazy singletons are built on first resolve and shared afterwards.
        Locator.CurrentMutable.RegisterLazySingleton<IAzureADService>(() => new AzureADService());
        Locator.CurrentMutable.RegisterLazySingleton<INetworkService>(() => new NetworkService());
        Locator.CurrentMutable.RegisterLazySingleton<ISettingsService>(() => new SettingsService());
        Locator.CurrentMutable.RegisterLazySingleton<IPDFService>(() => new PDFService());
        Locator.CurrentMutable.RegisterLazySingleton<IPrintService>(() => new PrintService());

        // Navigators are transient, so each resolve gets a new instance.
        Locator.CurrentMutable.Register<ISplashNavigator>(() => new Ralsaren.Droid.Navigation.SplashNavigator());
        Locator.CurrentMutable.Register<ILoginNavigator>(() => new Ralsaren.Droid.Navigation.LoginNavigator());
        Locator.CurrentMutable.Register<IMainNavigator>(() => new Ralsaren.Droid.Navigation.MainNavigator());
        Locator.CurrentMutable.Register<IStoresNavigator>(() => new Ralsaren.Droid.Navigation.StoresNavigator());
        Locator.CurrentMutable.Register<IProvidersNavigator>(() => new Ralsaren.Droid.Navigation.ProvidersNavigation());
        Locator.CurrentMutable.Register<ITrasiegosNavigator>(() => new Ralsaren.Droid.Navigation.TrasiegosNavigator());
        Locator.CurrentMutable.Register<IInspectionNavigator>(() => new Ralsaren.Droid.Navigation.InspectionNavigator());
        Locator.CurrentMutable.Register<IInspectionProviderNavigator>(() => new Ralsaren.Droid.Navigation.InspectionProviderNavigator());
        Locator.CurrentMutable.Register<IDibujoNavigator>(() => new Ralsaren.Droid.Navigation.DibujoNavigator());
        Locator.CurrentMutable.Register<ITrasiegosListNavigator>(() => new Ralsaren.Droid.Navigation.TrasiegosListNavigator());
        Locator.CurrentMutable.Register<IDocumentListNavigator>(() => new Ralsaren.Droid.Navigation.DocumentListNavigator());

        RegisterReceiver(new NetworkChangeReceiver(), new IntentFilter(ConnectivityManager.ConnectivityAction));
    }

    public override void OnTerminate()
    {
        base.OnTerminate();
        // Android does not call OnTerminate on production devices, so this unregistration seldom
        // runs there.
        UnregisterActivityLifecycleCallbacks(this);
    }

    public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
    {
        CurrentActivity = activity;
    }

    public void OnActivityDestroyed(Activity activity)
    {
    }

    public void OnActivityPaused(Activity activity)
    {
    }

    public void OnActivityResumed(Activity activity)
    {
        CurrentActivity = activity;
    }

    public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
    {
    }

    /// <summary>
    /// Stop and destroy leave the tracked activity unchanged, so it can remain an activity that has
    /// already gone away.
    /// </summary>
    public void OnActivityStarted(Activity activity)
    {
        CurrentActivity = activity;
    }

    public void OnActivityStopped(Activity activity)
    {
    }
}
