using Presentation.Navigation.Base;
using Splat;

namespace Presentation.UI.Base
{
    /// <summary>
    /// Base of every presenter: its screen (View, set by the screen before OnCreate) and its
    /// navigator, taken from the locator when the presenter is built.
    /// </summary>
    public abstract class BasePresenter<TUI, TNavigator> : IBasePresenter
        where TUI : IBaseUI
        where TNavigator : IBaseNavigator
    {
        protected TNavigator navigator;

        public TUI View { get; set; }

        protected BasePresenter()
        {
            navigator = Locator.Current.GetService<TNavigator>();
        }

        public virtual void OnCreate()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnDestroy()
        {
        }
    }
}
