// Stand-in for the services a phone platform (Android/iOS) gives Xamarin.Forms, which cannot run here.
// It answers what the app reaches and no more: no drawing, timers, network or storage.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CashCalculator.Host
{
    class PlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => false;

        // The console is the one thread, so work meant for the main thread runs at once.
        public void BeginInvokeOnMainThread(Action action) => action();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        // Nothing is drawn, so one text size serves every named size (FontSize="Large" asks it).
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        public string RuntimePlatform => "Console";
        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
        public Ticker CreateTicker() => throw new NotSupportedException();
        public string GetHash(string input) => throw new NotSupportedException();
        public string GetMD5Hash(string input) => throw new NotSupportedException();
        public Color GetNamedColor(string name) => throw new NotSupportedException();
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => throw new NotSupportedException();
        public void QuitApplication() => throw new NotSupportedException();
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
    }

    class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
