/*
 * Registers a factory for each UI presenter with Splat's mutable locator, keyed by the presenter's
 * concrete type, so that later `Locator.Current.GetService<T>()` calls can build them.
 */
using Ralsaren.Presentation.UI.Features.Inspection;
using Ralsaren.Presentation.UI.Features.InspectionProvider;
using Ralsaren.Presentation.UI.Features.Login;
using Ralsaren.Presentation.UI.Features.DocumentList;
using Ralsaren.Presentation.UI.Features.Main;
using Ralsaren.Presentation.UI.Features.Providers;
using Ralsaren.Presentation.UI.Features.Splash;
using Ralsaren.Presentation.UI.Features.Stores;
using Ralsaren.Presentation.UI.Features.Trasiegos;
using Ralsaren.Presentation.UI.Features.TrasiegosList;
using Splat;

namespace Ralsaren.Presentation
{
    public static class PresenterConfiguration
    {
        /// <summary>
        /// Call once at startup, before any screen resolves its presenter. Each registration stores
        /// a factory rather than an instance, so every resolution builds a new presenter with its
        /// own state. Registering the same type again makes the newer factory the one that is
        /// resolved.
        /// </summary>
        public static void Init()
        {
            // Splash
            Locator.CurrentMutable.Register(() => new SplashPresenter());
            Locator.CurrentMutable.Register(() => new LoginPresenter());
            Locator.CurrentMutable.Register(() => new MainPresenter());

            Locator.CurrentMutable.Register(() => new StoresPresenter());
            Locator.CurrentMutable.Register(() => new ProvidersPresenter());

            Locator.CurrentMutable.Register(() => new TrasiegosPresenter());

            Locator.CurrentMutable.Register(() => new InspectionPresenter());

            Locator.CurrentMutable.Register(() => new InspectionProviderPresenter());

            Locator.CurrentMutable.Register(() => new DibujoPresenter());

            Locator.CurrentMutable.Register(() => new TrasiegosListPresenter());

            Locator.CurrentMutable.Register(() => new DocumentListPresenter());
        }
    }
}
