// Stand-in for FFImageLoading (not served by any registry here): preloading opens the image's URL so a missing image fails.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        public TaskParameter LoadUrl(string url)
        {
            return new TaskParameter(url);
        }
    }

    public class TaskParameter
    {
        private static readonly HttpClient Http = new HttpClient();
        private readonly string _url;

        internal TaskParameter(string url)
        {
            _url = url;
        }

        /// <summary>
        /// Reads the image once: a file:// URL must name an existing file, an http(s) one must answer with success.
        /// </summary>
        public async Task PreloadAsync()
        {
            var uri = new Uri(_url);
            if (uri.IsFile)
            {
                File.OpenRead(uri.LocalPath).Dispose();
                return;
            }

            using (var response = await Http.GetAsync(uri).ConfigureAwait(false))
            {
                response.EnsureSuccessStatusCode();
            }
        }
    }
}
