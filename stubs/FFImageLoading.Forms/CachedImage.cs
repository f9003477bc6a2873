// Stand-in for FFImageLoading.Forms (not served by any registry here): an Image that holds the caching options it is given.
using Xamarin.Forms;
using FFImageLoading.Cache;

namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        Memory,
        Disk,
        All,
        None
    }
}

namespace FFImageLoading.Forms
{
    /// <summary>
    /// Only stores the options: the image loads as a plain Image with no caching, retries or
    /// fading. RetryCount, RetryDelay and FadeAnimationEnabled default to 0, 0 and false, unlike
    /// FFImageLoading's 3, 250 and true.
    /// </summary>
    public class CachedImage : Image
    {
        public static readonly BindableProperty RetryCountProperty = BindableProperty.Create(nameof(RetryCount), typeof(int), typeof(CachedImage));
        public static readonly BindableProperty RetryDelayProperty = BindableProperty.Create(nameof(RetryDelay), typeof(int), typeof(CachedImage));
        public static readonly BindableProperty FadeAnimationEnabledProperty = BindableProperty.Create(nameof(FadeAnimationEnabled), typeof(bool), typeof(CachedImage));
        public static readonly BindableProperty DownsampleToViewSizeProperty = BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage));
        public static readonly BindableProperty LoadingPlaceholderProperty = BindableProperty.Create(nameof(LoadingPlaceholder), typeof(ImageSource), typeof(CachedImage));
        public static readonly BindableProperty CacheTypeProperty = BindableProperty.Create(nameof(CacheType), typeof(CacheType?), typeof(CachedImage));

        public int RetryCount
        {
            get { return (int)GetValue(RetryCountProperty); }
            set { SetValue(RetryCountProperty, value); }
        }

        public int RetryDelay
        {
            get { return (int)GetValue(RetryDelayProperty); }
            set { SetValue(RetryDelayProperty, value); }
        }

        public bool FadeAnimationEnabled
        {
            get { return (bool)GetValue(FadeAnimationEnabledProperty); }
            set { SetValue(FadeAnimationEnabledProperty, value); }
        }

        public bool DownsampleToViewSize
        {
            get { return (bool)GetValue(DownsampleToViewSizeProperty); }
            set { SetValue(DownsampleToViewSizeProperty, value); }
        }

        public ImageSource LoadingPlaceholder
        {
            get { return (ImageSource)GetValue(LoadingPlaceholderProperty); }
            set { SetValue(LoadingPlaceholderProperty, value); }
        }

        public CacheType? CacheType
        {
            get { return (CacheType?)GetValue(CacheTypeProperty); }
            set { SetValue(CacheTypeProperty, value); }
        }
    }
}
