// Stand-in for Plugin.FirebaseStorage (not served by any registry here): keeps the stored objects as files under storage/ in the WEDDING_DATA folder.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Plugin.FirebaseStorage
{
    public static class CrossFirebaseStorage
    {
        public static FirebaseStorage Current { get; } = new FirebaseStorage();
    }

    public class FirebaseStorage
    {
        internal FirebaseStorage()
        {
        }

        public Storage Instance { get; } = new Storage();
    }

    public class Storage
    {
        internal Storage()
        {
        }

        /// <summary>
        /// Copies every seed file that the folder lacks.
        /// </summary>
        public IStorageReference RootReference
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("WEDDING_DATA");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "wedding");
                }
                folder = Path.Combine(folder, "storage");

                var assembly = typeof(Storage).Assembly;
                foreach (var name in assembly.GetManifestResourceNames())
                {
                    var file = Path.Combine(folder, name);
                    if (!File.Exists(file))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(file));
                        using (var seed = assembly.GetManifestResourceStream(name))
                        using (var output = File.Create(file))
                        {
                            seed.CopyTo(output);
                        }
                    }
                }
                // This root names a local folder with an empty path; in Firebase the root
                // reference names the top of the storage bucket on the server.
                return new StorageReference(folder, "");
            }
        }
    }

    public class MetadataChange
    {
        public string ContentType { get; set; }
    }

    public interface IStorageReference
    {
        IStorageReference GetChild(string path);

        /// <summary>
        /// A file:// Uri; a missing object fails.
        /// </summary>
        Task<Uri> GetDownloadUrlAsync();

        Task<Stream> GetStreamAsync();

        Task PutStreamAsync(Stream stream, MetadataChange metadata);
    }

    internal class StorageReference : IStorageReference
    {
        private readonly string _folder;
        private readonly string _path;

        internal StorageReference(string folder, string path)
        {
            _folder = folder;
            _path = path;
        }

        private string FullPath => Path.Combine(_folder, _path);

        public IStorageReference GetChild(string path)
        {
            return new StorageReference(_folder, (_path + "/" + path).Trim('/'));
        }

        public Task<Uri> GetDownloadUrlAsync()
        {
            return Task.FromResult(new Uri(Existing()));
        }

        public Task<Stream> GetStreamAsync()
        {
            return Task.FromResult<Stream>(new MemoryStream(File.ReadAllBytes(Existing())));
        }

        /// <summary>
        /// The metadata is ignored here, so no content type is kept with the file; Firebase Storage
        /// keeps the content type with the uploaded object.
        /// </summary>
        public async Task PutStreamAsync(Stream stream, MetadataChange metadata)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FullPath));
            using (var output = File.Create(FullPath))
            {
                await stream.CopyToAsync(output).ConfigureAwait(false);
            }
        }

        private string Existing()
        {
            if (!File.Exists(FullPath))
            {
                throw new FileNotFoundException("Object does not exist at location.", _path);
            }
            return FullPath;
        }
    }
}
