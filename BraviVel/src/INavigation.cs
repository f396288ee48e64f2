namespace BraviVel {
    public interface INavigation {
        event NavigationSourceChangedHandler NavigationSourceChanged;
        void BrowseBack();
        void BrowseForward();
        void GoHome();
        void GoRefresh();
        bool CanBack();
        bool CanForward();
    }

    //this handler is used for NavigationSourceChanged
    public delegate void NavigationSourceChangedHandler(INavigation source);
}
