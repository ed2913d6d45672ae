namespace Presentation.UI.Base
{
    /// <summary>
    /// The lifecycle a screen forwards to its presenter.
    /// </summary>
    public interface IBasePresenter
    {
        void OnCreate();

        void OnResume();

        void OnPause();

        void OnDestroy();
    }
}
