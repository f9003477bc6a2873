using System;
using System.Threading.Tasks;
using Wedding.Infrastructure.Navigation;
using Wedding.ViewModels;
using Xamarin.Forms;

namespace Wedding.Services
{
    public interface INavigationService
    {
        ViewModelBase PreviousPageViewModel { get; }

        bool CanNavigateBack { get; }

        Task InitializeAsync();

        Task PushAsync(Page page, bool animated);

        Task<Page> PopAsync(bool animated);

        Task NavigateToAsync<TViewModel>() where TViewModel : ViewModelBase;

        Task NavigateToAsync<TViewModel>(INavigationParameters parameters) where TViewModel : ViewModelBase;

        Task NavigateToAsync(Type viewModelType);

        Task NavigateToAsync(Type viewModelType, INavigationParameters parameters);

        Task NavigateBackAsync();

        Task NavigateBackAsync(INavigationParameters parameters);

        Task RemovePreviousFromBackStackAsync();

        Task RemoveBackStackAsync();
    }
}
