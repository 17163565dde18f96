// Part of the stand-in for the phone's Xamarin.Forms platform: the app's own folder on this machine.
// It keeps Application.Properties across restarts, as a phone does, and is the user store whose
// cache folder UriImageSource makes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms.Internals;

namespace Host
{
    public class AppFolder : IIsolatedStorageFile, IDeserializer
    {
        readonly string root;

        public AppFolder(string root)
        {
            this.root = root;
            Directory.CreateDirectory(root);
        }

        string Full(string path) => Path.Combine(root, path);

        string PropertiesFile => Full("properties.json");

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        // Only a renderer reads or writes the cached photos, and there is none.

        public Task<bool> GetFileExistsAsync(string path) => throw new NotSupportedException();

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => throw new NotSupportedException();

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => throw new NotSupportedException();

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => throw new NotSupportedException();

        public Task<IDictionary<string, object>> DeserializePropertiesAsync() =>
            Task.FromResult<IDictionary<string, object>>(File.Exists(PropertiesFile)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(PropertiesFile))
                : new Dictionary<string, object>());

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            File.WriteAllText(PropertiesFile, JsonConvert.SerializeObject(properties));
            return Task.CompletedTask;
        }
    }
}
