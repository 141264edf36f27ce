// Stand-in for Xam.Plugin.Media, which no package registry serves: a phone with no camera whose
// photo library is the file system; PickPhotoAsync asks on the console for the photo's path.
using System;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public class StoreCameraMediaOptions
    {
        public bool SaveToAlbum { get; set; }
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public void Dispose()
        {
        }
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static Media Current { get; } = new Media();
    }

    public class Media
    {
        public bool IsCameraAvailable => false;
        public bool IsTakePhotoSupported => false;
        public bool IsPickPhotoSupported => true;

        public Task<bool> Initialize() => Task.FromResult(true);

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            throw new NotSupportedException("This device has no camera.");
        }

        /// <summary>Reads one line from standard input: the photo's path; blank cancels (null).</summary>
        public Task<MediaFile> PickPhotoAsync()
        {
            Console.Out.Write("Path of the photo to pick (blank cancels): ");
            var path = Console.In.ReadLine();
            return Task.FromResult(string.IsNullOrWhiteSpace(path) ? null : new MediaFile(path.Trim()));
        }
    }
}
