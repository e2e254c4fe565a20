/*
 * Drives the screen where the user types or picks a model name. A text field is bound to the view
 * model's DeviceName, and a drop-down table lists MatchedDeviceNameList. InitializeViews wires the
 * table delegate and the property-change handler. It then either reuses device lists cached in
 * ApplicationService's server data or fetches them on a background task and caches them. A local
 * key-down monitor lets VoiceOver users commit the highlighted row with Space or Enter, and the
 * view model can remove that monitor through StopKeyDownAction. OnWindowClose logs time on screen
 * when closing from this step and unsubscribes from the view model.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using AppKit;
using Foundation;
using ObjCRuntime;
using Installer.Core.ViewModels;
using Installer.Mac.Custom;
using Installer.Mac.Utilities;
using Installer.Resources.Strings;
using Installer.Core.Services;
using Installer.Core.Extensions;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Mac.Presenters.Attributes;
using Installer.Common.Log;


using CoreGraphics;
using MvvmCross;

namespace Installer.Mac.Views
{
    using Resources = Installer.Resources.Strings.Resources;
    [MvxContentPresentation]
    [Register ("SelectDeviceViewController")]
    public class SelectDeviceViewController : BaseController
    {
        private const ushort SpaceKeyCode = 0x31;
        private const ushort EnterKeyCode = 0x24;
        /// <summary>
        /// Token returned by AddLocalMonitorForEventsMatchingMask. It is kept so StopKeyDownAction
        /// can remove the monitor, and it is null once removed.
        /// </summary>
        private NSObject _keyMonitor;
        private readonly IMainThreadService mainThreadService = Mvx.IoCProvider.Resolve<IMainThreadService>();
        protected override bool IsDialogViewController => false;

        #region Constructors

        // Called when created from unmanaged code
        public SelectDeviceViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public SelectDeviceViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        // Call to load from the XIB/NIB file
        public SelectDeviceViewController() : base("SelectDeviceView", NSBundle.MainBundle)
        {
            Initialize();
        }

        // Shared initialization code
        void Initialize()
        {
        }

        #endregion

        /// <summary>
        /// Hides the base members with typed casts. Both casts throw if the XIB view or the
        /// assigned view model is of another type.
        /// </summary>
        public new SelectDeviceView View => (SelectDeviceView)base.View;

        public new SelectDeviceViewModel ViewModel
        {
            get { return (SelectDeviceViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // Returning null from the monitor swallows the key event, so a handled Space or Enter
            // never reaches the text field or NextButton's Enter key equivalent. Returning e lets
            // the event continue normally.
            _keyMonitor = NSEvent.AddLocalMonitorForEventsMatchingMask(
                NSEventMask.KeyDown,
                delegate (NSEvent e)
                {
                    if (HandleKey(e))
                    {
                        return null;
                    }
                    return e;
                });
        }

        private bool HandleKey(NSEvent e)
        {
            // Only Space and Enter count, and only while VoiceOver is on and the table itself has
            // accessibility focus. Without VoiceOver, selection is handled by the table delegate's
            // callback instead.
            if (e.KeyCode != SpaceKeyCode && e.KeyCode != EnterKeyCode)
            {
                return false;
            }

            if (!IsVoiceOverEnabled() || !DeviceDropDownTableView.AccessibilityFocused)
            {
                return false;
            }

            // SelectedRow is -1 when no row is selected, so the key is passed through.
            int selectedIndex = (int)DeviceDropDownTableView.SelectedRow;
            if (selectedIndex < 0)
            {
                return false;
            }

            // Writing DeviceName updates the bound text field. The list is then hidden and dropped
            // from the accessibility tree so VoiceOver focus leaves it; UpdateScrollViewHeight
            // turns it back on when the matches change.
            ViewModel.DeviceName = ViewModel.MatchedDeviceNameList[selectedIndex];
            DeviceDropDownTableView.AccessibilityElement = false;
            ScrollViewer.Hidden = true;

            return true;
        }

        private bool IsVoiceOverEnabled()
        {
            // Reads the VoiceOver on/off flag from the universal access defaults domain. A missing
            // domain or key counts as off.
            var users = NSUserDefaults.StandardUserDefaults.PersistentDomainForName("com.apple.universalaccess");
            var voEnabled = users?.ValueForKey(new NSString("voiceOverOnOffKey")) as NSNumber;

            return voEnabled != null && voEnabled.BoolValue;
        }

        protected override void InitializeViews()
        {
            ModelNameTitle.StringValue = Resources.SELECT_MODEL_VIEW_TITLE;
            HowToFind.Title = Resources.MODEL_NAME_CONFIRMATION_LINK_FUNCTION;
            InputDeviceName.PlaceholderString = Resources.SELECT_MODEL_NAME_DEFAULT_MESSAGE;
            CancelButton.Title = Resources.BTN_CANCEL;
            NextButton.Title = Resources.BTN_NEXT;
            // Makes Return trigger NextButton, except when the key monitor above consumes Enter
            // first.
            NextButton.KeyEquivalent = "\r";

            // set background color for SelectDeviceViewController
            View.BackgroundColor = StringToColorUtility.ConvertNSColorFromString("#FFECECEC");
            DeviceDropDownTableView.UsesSingleLineMode = true;
            // Without VoiceOver, a selection change commits the picked row and closes the list
            // straight away. With VoiceOver on, moving through rows only changes the selection,
            // and committing waits for Space or Enter in HandleKey.
            DeviceDropDownTableView.Delegate = new DeviceNameViewTableViewDelegate(() =>
            {
                if (!IsVoiceOverEnabled())
                {
                    if (DeviceDropDownTableView.SelectedRows.Any())
                    {
                        ViewModel.DeviceName = ViewModel.MatchedDeviceNameList[(int)DeviceDropDownTableView.SelectedRow];
                    }

                    ScrollViewer.Hidden = true;
                }
            });

            // Subscribed here and removed in OnWindowClose. Skipping that removal would leave the
            // view model holding this controller.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;

            //Get device name
            if (ApplicationService.Instance.ServerData.RemoteDeviceList.Any() && ApplicationService.Instance.ServerData.DeviceMap.Any())
            {
                // Both cached collections must be non-empty to be reused. The early return also
                // means this path does not reach the StopKeyDownAction assignment below.
                ViewModel.SourceDeviceList = ApplicationService.Instance.ServerData.RemoteDeviceList;
                ViewModel.DeviceMapForSearch = ApplicationService.Instance.ServerData.DeviceMap;
                return;
            }
            else
            {
                // When the reported OS major version is 15 or higher, the view model's permission
                // prompt runs on a background task after a 500 ms delay. The task is discarded, so
                // InitializeViews does not wait for it.
                if (Environment.OSVersion.Version.Major >= 15)
                {
                    _ = System.Threading.Tasks.Task.Run(async () =>
                    {
                        await System.Threading.Tasks.Task.Delay(500);
                        await ViewModel.TriggerPermissionAsync().ConfigureAwait(false);
                    });
                }

                // get device data
                _ = System.Threading.Tasks.Task.Run(async () =>
                {
                    // Item1 is the device list and Item2 the device map. Both are stored in the
                    // shared server data so a later visit takes the cached branch above. They are
                    // written on the main thread because the view model properties feed the UI.
                    var target = await ViewModel.GetTargetDeviceDataAsync();
                    InvokeOnMainThread(() =>
                    {
                        ApplicationService.Instance.ServerData.RemoteDeviceList = target.Item1;
                        ApplicationService.Instance.ServerData.DeviceMap = target.Item2;
                        ViewModel.SourceDeviceList = target.Item1;
                        ViewModel.DeviceMapForSearch = target.Item2;
                    });
                });
            }

            ViewModel.StopKeyDownAction = () =>
            {
                // Runs synchronously on the main thread so the monitor is gone before the action
                // returns. Nulling the token makes a second call do nothing.
                mainThreadService.InvokeOnMainThreadSynchronously(() =>
                {
                    if (_keyMonitor != null)
                    {
                        NSEvent.RemoveMonitor(_keyMonitor);
                        _keyMonitor = null;
                    }
                });
            };
        }

        public void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A fresh data source wraps the new collection each time, then the table reloads and
            // the drop-down is resized, or hidden when empty.
            if (e.PropertyName == nameof(ViewModel.MatchedDeviceNameList))
            {
                DeviceDropDownTableView.DataSource = new DeviceNameViewTableViewDataSource(ViewModel.MatchedDeviceNameList);
                DeviceDropDownTableView.ReloadData();
                UpdateScrollViewHeight();
            }

            // Clearing the text field, so that DeviceName is empty, hides the drop-down.
            if (e.PropertyName == nameof(ViewModel.DeviceName) 
                && ViewModel.DeviceName == string.Empty)
            {
                ScrollViewer.Hidden = true;
            }
        }

        public void UpdateScrollViewHeight()
        {
            var rowCount = ViewModel.MatchedDeviceNameList?.Count ?? 0;
            var rowHeight = DeviceDropDownTableView.RowHeight;
            var intercellSpacing = DeviceDropDownTableView.IntercellSpacing.Height;
            // Height is the rows plus the gaps between them plus 4, capped at 200. For example, 3
            // rows of 17 with spacing 2 give 51 + 4 + 4 = 59, while 20 such rows give 382, which
            // is capped to 200 and scrolls. Zero rows give 0, which hides the scroll view.
            var totalHeight = rowCount == 0 ? 0d : Math.Min((rowCount * rowHeight) + (rowCount - 1) * intercellSpacing + 4, 200);

            ScrollViewHeightConstraint.Constant = (NFloat)totalHeight;
            ScrollViewer.Hidden = totalHeight == 0;
            // Puts the table back into the accessibility tree, undoing what HandleKey does after a
            // commit.
            DeviceDropDownTableView.AccessibilityElement = true;
        }

        protected override void SetBindings()
        {
            var set = this.CreateBindingSet<SelectDeviceViewController, SelectDeviceViewModel>();
            set.Bind(CancelButton).To(vm => vm.CancelCommand);

            set.Bind(NextButton).To(vm => vm.NextCommand);
            // NextButton's enabled state follows the view model's IsEnabled, so the view model
            // decides when Next is allowed.
            set.Bind(NextButton).For(v => v.Enabled).To(vm => vm.IsEnabled);

            // Two-way binding of the typed text to DeviceName. Programmatic writes from a row
            // selection show up in the field, and typing updates the view model.
            set.Bind(InputDeviceName).For(v => v.StringValue).To(vm => vm.DeviceName);

            set.Bind(HowToFind).To(vm => vm.ShowHowToFindWindowCommand);

            set.Apply();
        }

        protected override void OnWindowClose()
        {
            // Time on screen is logged as Back only when the shared current step is still
            // SelectDevice at close time.
            if (ApplicationService.Instance.CurrentStep == Step.SelectDevice)
            {
                ViewModel.LogTimeOnScreen(ScreenResult.Back);
            }
            base.OnWindowClose();
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }

        [Outlet]
        private NSButton CancelButton { get; set; }

        [Outlet]
        private NSTableView DeviceDropDownTableView { get; set; }

        [Outlet]
        private NSImageView DeviceIcon { get; set; }

        [Outlet]
        private NSImageView ErrorIcon { get; set; }

        [Outlet]
        private LinkButton HowToFind { get; set; }

        [Outlet]
        private NSTextField InputDeviceName { get; set; }

        [Outlet]
        private NSTextField ModelNameTitle { get; set; }

        [Outlet]
        private NSButton NextButton { get; set; }

        [Outlet]
        private NSScrollView ScrollViewer { get; set; }

        [Outlet]
        private NSLayoutConstraint ScrollViewHeightConstraint { get; set; }

        /// <summary>
        /// Disposes each designer outlet and clears the property so a repeated call skips it.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (CancelButton != null)
            {
                CancelButton.Dispose();
                CancelButton = null;
            }

            if (DeviceDropDownTableView != null)
            {
                DeviceDropDownTableView.Dispose();
                DeviceDropDownTableView = null;
            }

            if (DeviceIcon != null)
            {
                DeviceIcon.Dispose();
                DeviceIcon = null;
            }

            if (ErrorIcon != null)
            {
                ErrorIcon.Dispose();
                ErrorIcon = null;
            }

            if (HowToFind != null)
            {
                HowToFind.Dispose();
                HowToFind = null;
            }

            if (InputDeviceName != null)
            {
                InputDeviceName.Dispose();
                InputDeviceName = null;
            }

            if (ModelNameTitle != null)
            {
                ModelNameTitle.Dispose();
                ModelNameTitle = null;
            }

            if (NextButton != null)
            {
                NextButton.Dispose();
                NextButton = null;
            }

            if (ScrollViewer != null)
            {
                ScrollViewer.Dispose();
                ScrollViewer = null;
            }

            if (ScrollViewHeightConstraint != null)
            {
                ScrollViewHeightConstraint.Dispose();
                ScrollViewHeightConstraint = null;
            }
        }
    }

    /// <summary>
    /// Table delegate that forwards selection changes to the supplied callback and builds one text
    /// cell per row.
    /// </summary>
    public class DeviceNameViewTableViewDelegate : NSTableViewDelegate
    {
        private Action selectionDidChange;
        public DeviceNameViewTableViewDelegate(Action selectionDidChange)
        {
            this.selectionDidChange = selectionDidChange;
        }
        [Export("tableViewSelectionDidChange:")]
        public override void SelectionDidChange(NSNotification notification)
        {
            // The callback is invoked with no null check, so the constructor must be given a
            // non-null action.
            selectionDidChange.Invoke();
        }

        [Export("tableView:viewForTableColumn:row:")]
        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            // This pattern allows you reuse existing views when they are no-longer in use.
            // If the returned view is null you instance up a new view
            // If a non-null view is returned, you modify it enough to reflect the new data
            var view = tableView.MakeView(tableColumn.Identifier, this) as NSTextField ?? new NSTextField()
            {
                Editable = false,
                Bezeled = false,
                Bordered = false,
                BackgroundColor = NSColor.Clear,
                Identifier = tableColumn.Identifier
            };

            // Populate the cell contents
            var deviceNameList = (tableView.DataSource as DeviceNameViewTableViewDataSource).MatchedDeviceCollection;
            // Rows past the end of the list keep whatever text a reused cell already had.
            if (deviceNameList.Count > row)
            {
                view.StringValue = deviceNameList[(int)row];
                view.AccessibilityLabel = deviceNameList[(int)row];
            }

            return view;
        }
    }

    /// <summary>
    /// Row-count source over the matched names. Cell content comes from the delegate, which reads
    /// MatchedDeviceCollection back through tableView.DataSource.
    /// </summary>
    public class DeviceNameViewTableViewDataSource : NSTableViewDataSource
    {
        /// <summary>
        /// The initial empty collection is always replaced by the constructor argument.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> MatchedDeviceCollection = new System.Collections.ObjectModel.ObservableCollection<string>();

        public DeviceNameViewTableViewDataSource(System.Collections.ObjectModel.ObservableCollection<string> matchedDeviceCollection)
        {
            MatchedDeviceCollection = matchedDeviceCollection;
        }

        [Export("numberOfRowsInTableView:")]
        public override nint GetRowCount(NSTableView tableView)
        {
            return MatchedDeviceCollection.Count;
        }
    }
}
