// Plain stand-in for the macOS binding Foundation: objects, strings, bundle, locale, notifications and the main-thread queue.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Xml.Linq;
using CoreGraphics;
using ObjCRuntime;

namespace Foundation
{
    /// <summary>Names a class for the nib loader and NSApplication.Main ("AppDelegate").</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute() { }
        public RegisterAttribute(string name) { Name = name; }
        public string Name { get; set; }
    }

    /// <summary>Gives a member a selector name; the `menu` command finds app delegate actions by it.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor)]
    public class ExportAttribute : Attribute
    {
        public ExportAttribute() { }
        public ExportAttribute(string selector) { Selector = selector; }
        public string Selector { get; set; }
    }

    /// <summary>An action method bound in the nib, by its selector name.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ActionAttribute : ExportAttribute
    {
        public ActionAttribute() { }
        public ActionAttribute(string selector) : base(selector) { }
    }

    /// <summary>A property that the nib loader fills with a new object.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class OutletAttribute : Attribute
    {
    }

    /// <summary>A managed object with nothing native behind it.</summary>
    public class NSObject : IDisposable
    {
        public NSObject() { }

        /// <summary>
        /// The handle is ignored in this stub, so the object wraps nothing; in the binding this
        /// constructor wraps the existing native object.
        /// </summary>
        protected NSObject(NativeHandle handle) { }

        public virtual void AwakeFromNib() { }

        /// <summary>Runs the action on the main thread and waits for it.</summary>
        public void InvokeOnMainThread(Action action) => MainThread.Send(action);

        /// <summary>Queues the action for the main thread and returns at once.</summary>
        public void BeginInvokeOnMainThread(Action action) => MainThread.Post(action);

        /// <summary>
        /// Any key gives null in this stub; Foundation raises NSUnknownKeyException for a key the
        /// object does not define.
        /// </summary>
        public virtual NSObject ValueForKey(NSString key) => null;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) { }
    }

    /// <summary>
    /// The main thread's work queue. Before NSApplication.Init there is no main thread, and posted
    /// work runs at once on the caller's thread. The main thread has no SynchronizationContext:
    /// awaits resume on the thread pool, and code reaches the main thread through these calls.
    /// </summary>
    internal static class MainThread
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static int threadId = -1;

        internal static bool IsStarted => threadId >= 0;

        internal static bool IsMain => threadId == Environment.CurrentManagedThreadId;

        internal static void MakeCurrentThreadMain() => threadId = Environment.CurrentManagedThreadId;

        internal static void Post(Action action)
        {
            if (!IsStarted)
            {
                action();
                return;
            }
            queue.Add(action);
        }

        internal static void Send(Action action)
        {
            if (!IsStarted || IsMain)
            {
                action();
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                queue.Add(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        internal static bool TryTake(out Action action, int millisecondsTimeout) =>
            queue.TryTake(out action, millisecondsTimeout);
    }

    public class NSThread : NSObject
    {
        /// <summary>True on the main loop's thread, and on any thread before the loop has a main thread.</summary>
        public static bool IsMain => !MainThread.IsStarted || MainThread.IsMain;
    }

    public class NSFileManager : NSObject
    {
        /// <summary>The user's home folder ($HOME).</summary>
        public static string HomeDirectory => System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile);
    }

    public class NSCoder : NSObject
    {
    }

    public sealed class NSAutoreleasePool : NSObject
    {
    }

    public class NSString : NSObject
    {
        public NSString(string value) { Value = value ?? throw new ArgumentNullException(nameof(value)); }

        public string Value { get; }

        public nint Length => Value.Length;

        /// <summary>Text is measured, not drawn: each character takes 0.6 of the font size, a line 1.2 of it.</summary>
        public CGSize StringSize(NSDictionary attributes)
        {
            nfloat size = 12;
            var font = attributes?[AppKit.NSStringAttributeKey.Font];
            if (font is CoreText.CTFont ctFont) size = ctFont.Size;
            else if (font is AppKit.NSFont nsFont) size = nsFont.PointSize;
            var lines = Value.Split('\n');
            return new CGSize(lines.Max(l => l.Length) * size * 0.6f, lines.Length * size * 1.2f);
        }

        public static explicit operator string(NSString value) => value?.Value;
        public static explicit operator NSString(string value) => value == null ? null : new NSString(value);

        public override bool Equals(object obj) => obj is NSString other && other.Value == Value;
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value;
    }

    public class NSNumber : NSObject
    {
        /// <summary>
        /// Every number is kept as a double in this stub, so a long or ulong beyond 2^53 loses its
        /// low digits; NSNumber keeps integers exactly.
        /// </summary>
        readonly double value;

        public NSNumber(int value) { this.value = value; }
        public NSNumber(ushort value) { this.value = value; }
        public NSNumber(long value) { this.value = value; }
        public NSNumber(ulong value) { this.value = value; }
        public NSNumber(double value) { this.value = value; }
        public NSNumber(bool value) { this.value = value ? 1 : 0; }

        public bool BoolValue => value != 0;
        public ushort UInt16Value => (ushort)value;

        public override bool Equals(object obj) => obj is NSNumber other && other.value == value;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString(CultureInfo.InvariantCulture);
    }

    public class NSArray : NSObject, IEnumerable<NSObject>
    {
        readonly NSObject[] items;

        public NSArray(params NSObject[] items) { this.items = items ?? Array.Empty<NSObject>(); }

        public nuint Count => (nuint)items.Length;
        public NSObject this[nuint index] => items[(int)index];

        public IEnumerator<NSObject> GetEnumerator() => ((IEnumerable<NSObject>)items).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class NSDictionary : NSObject
    {
        internal readonly Dictionary<NSObject, NSObject> Items = new Dictionary<NSObject, NSObject>();

        public NSDictionary() { }

        public NSDictionary(NSObject key, NSObject value) { Items[key] = value; }

        public nuint Count => (nuint)Items.Count;

        public NSObject this[NSObject key] => key != null && Items.TryGetValue(key, out var value) ? value : null;
        public NSObject this[string key] => this[new NSString(key)];

        public bool ContainsKey(NSObject key) => key != null && Items.ContainsKey(key);

        public override NSObject ValueForKey(NSString key) => this[key];
    }

    public class NSMutableDictionary : NSDictionary
    {
        public new NSObject this[NSObject key]
        {
            get => base[key];
            set => Items[key] = value;
        }

        public void SetValueForKey(NSObject value, NSString key) => Items[key] = value;

        /// <summary>
        /// A key already present throws ArgumentException in this stub; NSMutableDictionary.Add in
        /// the binding sets the value and replaces an existing one.
        /// </summary>
        public void Add(NSObject key, NSObject value) => Items.Add(key, value);
    }

    public class NSData : NSObject
    {
        internal byte[] Bytes;

        internal NSData(byte[] bytes) { Bytes = bytes; }

        public nuint Length => (nuint)Bytes.Length;

        public static NSData FromArray(byte[] buffer) => new NSData((byte[])buffer.Clone());

        public static NSData FromStream(Stream stream)
        {
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return new NSData(copy.ToArray());
            }
        }

        public byte[] ToArray() => (byte[])Bytes.Clone();

        public Stream AsStream() => new MemoryStream(Bytes, false);
    }

    public class NSMutableData : NSData
    {
        public NSMutableData() : base(Array.Empty<byte>()) { }

        internal void SetBytes(byte[] bytes) { Bytes = bytes; }
    }

    public class NSUrl : NSObject
    {
        readonly string url;

        public NSUrl(string urlString) { url = urlString ?? throw new ArgumentNullException(nameof(urlString)); }

        public static NSUrl FromFilename(string path) => new NSUrl(new Uri(System.IO.Path.GetFullPath(path)).AbsoluteUri);

        public string AbsoluteString => url;

        /// <summary>The file path of a file URL, else the URL's path part.</summary>
        public string Path => Uri.TryCreate(url, UriKind.Absolute, out var uri) ? (uri.IsFile ? uri.LocalPath : uri.AbsolutePath) : url;

        public override string ToString() => url;
    }

    public struct NSRange
    {
        public NSRange(nint location, nint length)
        {
            Location = location;
            Length = length;
        }

        public nint Location;
        public nint Length;
    }

    public class NSIndexSet : NSObject, IEnumerable<nuint>
    {
        readonly nuint[] indexes;

        public NSIndexSet(params nuint[] indexes) { this.indexes = indexes.Distinct().OrderBy(i => i).ToArray(); }

        public nuint Count => (nuint)indexes.Length;

        public IEnumerator<nuint> GetEnumerator() => ((IEnumerable<nuint>)indexes).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class NSAttributedString : NSObject
    {
        protected string text;

        public NSAttributedString(string str) { text = str ?? throw new ArgumentNullException(nameof(str)); }

        /// <summary>
        /// The attributes are dropped in this stub, unlike Foundation, which stores them with the
        /// text.
        /// </summary>
        public NSAttributedString(string str, AppKit.NSStringAttributes attributes) : this(str) { }

        public string Value => text;

        public nint Length => text.Length;

        /// <summary>The NSLink attribute's value, if one was added: what a click on the text opens.</summary>
        internal NSObject Link { get; set; }

        public override string ToString() => text;
    }

    /// <summary>Holds the text and its link; attributes are accepted and checked against the text, but nothing draws them.</summary>
    public class NSMutableAttributedString : NSAttributedString
    {
        public NSMutableAttributedString() : base(string.Empty) { }

        public NSMutableAttributedString(string str) : base(str) { }

        /// <summary>
        /// Only the text is copied in this stub; Foundation also copies the attributes, including
        /// the link.
        /// </summary>
        public NSMutableAttributedString(NSAttributedString other) : base(other.Value) { }

        public void AddAttribute(NSString attributeName, NSObject value, NSRange range)
        {
            CheckRange(range);
            if (attributeName.Equals(AppKit.NSStringAttributeKey.Link))
                Link = value;
        }

        public void BeginEditing() { }

        public void EndEditing() { }

        /// <summary>
        /// Only the text is appended in this stub, so the appended string's link is lost;
        /// Foundation keeps each appended run's attributes.
        /// </summary>
        public void Append(NSAttributedString attrString) { text += attrString.Value; }

        public void SetString(string str) { text = str ?? string.Empty; }

        protected void CheckRange(NSRange range)
        {
            // A bad range throws ArgumentOutOfRangeException in this stub, where Foundation raises
            // NSRangeException.
            if (range.Location < 0 || range.Length < 0 || range.Location + range.Length > text.Length)
                throw new ArgumentOutOfRangeException(nameof(range), $"Range {{{range.Location}, {range.Length}}} out of bounds; string length {text.Length}");
        }
    }

    public class NSNotification : NSObject
    {
        public NSNotification(NSString name, NSObject obj)
        {
            Name = name;
            Object = obj;
        }

        public NSString Name { get; }
        public NSObject Object { get; }
    }

    public class NSNotificationCenter : NSObject
    {
        public static NSNotificationCenter DefaultCenter { get; } = new NSNotificationCenter();

        readonly List<Observer> observers = new List<Observer>();

        sealed class Observer : NSObject
        {
            public NSString Name;
            public NSObject From;
            public Action<NSNotification> Notify;
        }

        /// <summary>Observes notifications of that name, from that object only when one is given.</summary>
        public NSObject AddObserver(NSString aName, Action<NSNotification> notify, NSObject fromObject = null)
        {
            var observer = new Observer { Name = aName, From = fromObject, Notify = notify };
            lock (observers) observers.Add(observer);
            return observer;
        }

        public void RemoveObserver(NSObject observer)
        {
            lock (observers) observers.Remove(observer as Observer);
        }

        internal void Post(NSNotification notification)
        {
            Observer[] matching;
            lock (observers)
                matching = observers.Where(o => (o.Name == null || o.Name.Equals(notification.Name)) && (o.From == null || o.From == notification.Object)).ToArray();
            foreach (var observer in matching)
                observer.Notify(notification);
        }
    }

    /// <summary>The bundle is the working directory, which holds Contents/Info.plist and Contents/Resources.</summary>
    public class NSBundle : NSObject
    {
        static NSBundle mainBundle;
        NSDictionary infoDictionary;

        NSBundle(string path) { BundlePath = path; }

        public static NSBundle MainBundle => mainBundle ??= new NSBundle(Directory.GetCurrentDirectory());

        public string BundlePath { get; }

        public string ResourcePath => System.IO.Path.Combine(BundlePath, "Contents", "Resources");

        /// <summary>Contents/Info.plist, read once; an absent file gives an empty dictionary.</summary>
        public NSDictionary InfoDictionary =>
            infoDictionary ??= PropertyList.Load(System.IO.Path.Combine(BundlePath, "Contents", "Info.plist")) as NSDictionary ?? new NSDictionary();

        public string BundleIdentifier => InfoDictionary["CFBundleIdentifier"]?.ToString();

        public NSObject ObjectForInfoDictionary(string key) => InfoDictionary[key];

        public string PathForResource(string name, string ofType)
        {
            // Only Contents/Resources itself is searched in this stub; NSBundle also looks in the
            // localized .lproj folders.
            var file = System.IO.Path.Combine(ResourcePath, string.IsNullOrEmpty(ofType) ? name : name + "." + ofType.TrimStart('.'));
            return File.Exists(file) || Directory.Exists(file) ? file : null;
        }
    }

    /// <summary>Reads XML property lists into Foundation objects.</summary>
    internal static class PropertyList
    {
        internal static NSObject Load(string path)
        {
            if (!File.Exists(path))
                return null;
            // Only XML property lists are read in this stub, and a binary one throws XmlException;
            // Foundation reads both.
            var root = XDocument.Load(path).Root;
            var first = root?.Elements().FirstOrDefault();
            return first == null ? null : Read(first);
        }

        static NSObject Read(XElement element)
        {
            switch (element.Name.LocalName)
            {
                case "dict":
                    var dict = new NSMutableDictionary();
                    var children = element.Elements().ToArray();
                    for (var i = 0; i + 1 < children.Length; i += 2)
                        dict[new NSString(children[i].Value)] = Read(children[i + 1]);
                    return dict;
                case "array":
                    return new NSArray(element.Elements().Select(Read).ToArray());
                case "integer":
                    return new NSNumber(long.Parse(element.Value.Trim(), CultureInfo.InvariantCulture));
                case "real":
                    return new NSNumber(double.Parse(element.Value.Trim(), CultureInfo.InvariantCulture));
                case "true":
                    return new NSNumber(true);
                case "false":
                    return new NSNumber(false);
                case "data":
                    return new NSData(Convert.FromBase64String(string.Concat(element.Value.Where(c => !char.IsWhiteSpace(c)))));
                // A date element also lands here and becomes a string in this stub, where
                // Foundation gives an NSDate.
                default:
                    return new NSString(element.Value);
            }
        }
    }

    /// <summary>The user's locale is the process culture, which .NET takes from LANG; with none set it is en_US.</summary>
    public class NSLocale : NSObject
    {
        readonly CultureInfo culture;

        NSLocale(CultureInfo culture) { this.culture = culture; }

        /// <summary>
        /// The system's locale: the setting that the process started with (LC_ALL, else LANG, such as
        /// "ko_KP.UTF-8"), which the app's own culture does not change; en_US when there is none.
        /// </summary>
        public static NSLocale CurrentLocale { get; } = new NSLocale(SystemCulture());

        static CultureInfo SystemCulture()
        {
            var setting = Environment.GetEnvironmentVariable("LC_ALL") is { Length: > 0 } all ? all : Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
            var name = setting.Split('.', '@')[0].Replace('_', '-');
            try
            {
                return name is "" or "C" or "POSIX" ? new CultureInfo("en-US") : new CultureInfo(name);
            }
            catch (CultureNotFoundException)
            {
                return new CultureInfo("en-US");
            }
        }

        public string LanguageCode => culture.TwoLetterISOLanguageName;

        public string CountryCode
        {
            get
            {
                try
                {
                    var specific = culture.IsNeutralCulture ? CultureInfo.CreateSpecificCulture(culture.Name) : culture;
                    return new RegionInfo(specific.Name).TwoLetterISORegionName;
                }
                catch (ArgumentException)
                {
                    return null;
                }
            }
        }

        public string Identifier => CountryCode == null ? LanguageCode : LanguageCode + "_" + CountryCode;
    }

    public class NSProcessInfo : NSObject
    {
        public static NSProcessInfo ProcessInfo { get; } = new NSProcessInfo();

        public string OperatingSystemVersionString
        {
            get
            {
                var version = System.Environment.OSVersion.Version;
                // This gives only the version numbers, such as "Version 13.4.0"; Foundation's
                // string also carries the build, as in "Version 13.4 (Build …)".
                return $"Version {version.Major}.{version.Minor}.{Math.Max(version.Build, 0)}";
            }
        }
    }

    /// <summary>Preferences domains are read from $HOME/Library/Preferences/&lt;domain&gt;.plist (XML).</summary>
    public class NSUserDefaults : NSObject
    {
        public static NSUserDefaults StandardUserDefaults { get; } = new NSUserDefaults();

        public NSDictionary PersistentDomainForName(string domainName)
        {
            var home = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile);
            try
            {
                return PropertyList.Load(System.IO.Path.Combine(home, "Library", "Preferences", domainName + ".plist")) as NSDictionary;
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
        }
    }
}
