/*
 * Drives the device-selection screen. It fills in the localized texts, wires a table to the view
 * model's found-device list, and starts device discovery on a thread-pool task at the end of
 * InitializeViews. The view model reports progress and window visibility through callbacks that
 * this controller assigns, and each callback moves to the main thread before it touches AppKit
 * objects. Whenever the found-device list changes, the table gets a new data source built from a
 * copy of the list, and the earlier selection is restored by matching serial number and connection
 * type. Selection flows back through ModelListTableViewDelegate, which sets the view model's
 * SelectedDevice.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using AppKit;
using Foundation;
using Installer.Common.Log;
using Installer.Core;
using Installer.Core.Extensions;
using Installer.Core.Models;
using Installer.Core.Services;
using Installer.Core.ViewModels;
using Installer.Mac.Converters;
using Installer.Mac.Utilities;
using Installer.Resources.Strings;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Mac.Presenters.Attributes;
using ObjCRuntime;

namespace Installer.Mac.Views;
using Resources = Installer.Resources.Strings.Resources;

/// <summary>
/// Choose Device View Controller
/// </summary>
[MvxContentPresentationAttribute]
[Register(nameof(ChooseDeviceViewController))]
public class ChooseDeviceViewController : BaseController
{
    /// <summary>
    /// Resolved from the MvvmCross IoC container while the controller is being constructed, before
    /// any constructor body runs. The indicator callbacks and the list-change handler use it to
    /// reach the main thread.
    /// </summary>
    private IMainThreadService mainThreadService = Mvx.IoCProvider.Resolve<IMainThreadService>();

    public ChooseDeviceViewController(NativeHandle handle) : base(handle)
    {
        this.Initialize();
    }

    [Export("initWithCoder:")]
    public ChooseDeviceViewController(NSCoder coder) : base(coder)
    {
        this.Initialize();
    }

    public ChooseDeviceViewController() : base(nameof(ChooseDeviceView), NSBundle.MainBundle)
    {
        this.Initialize();
    }

    private void Initialize()
    {
    }

    /// <summary>
    /// Casts the base view to ChooseDeviceView; if the loaded view is of another type, the cast
    /// throws InvalidCastException.
    /// </summary>
    public new ChooseDeviceView View => (ChooseDeviceView)base.View;

    public new ChooseDeviceViewModel ViewModel
    {
        get => (ChooseDeviceViewModel)base.ViewModel;
        set => base.ViewModel = value;
    }

    protected override bool IsDialogViewController => false;

    public override void ViewDidLoad()
    {
        base.ViewDidLoad();
    }

    protected override void InitializeViews()
    {
        RefreshButton.ToolTip = Resources.CHOOES_DEVICE_VIEW_REFRESH_TOOLTIP;
        TitleLabel.StringValue = Resources.CHOOES_DEVICE_VIEW_TITLE;
        ProgressingLabel.StringValue = Resources.CHOOES_DEVICE_VIEW_SEARCHING;
        WifiButton.Title = Resources.CHOOES_DEVICE_VIEW_WIFI_SETUP;
        NextButton.Title = Resources.BTN_NEXT;

        // A carriage-return key equivalent lets the Return key press Next.
        NextButton.KeyEquivalent = "\r";
        CancelButton.Title = Resources.BTN_CANCEL;
        BackButton.Title = Resources.BTN_BACK;
        View.BackgroundColor = StringToColorUtility.ConvertNSColorFromString("#FFECECEC");

        //Found device list
        FoundDeviceTableView.UsesSingleLineMode = true;
        // The callback uses the table's selected row as an index into FoundDeviceList. This works
        // because the data source is rebuilt from that same list, in the same order, on every
        // change. When no row is selected, SelectedDevice is set to null.
        FoundDeviceTableView.Delegate = new ModelListTableViewDelegate(() =>
        {
            if (FoundDeviceTableView.SelectedRows.Any())
                ViewModel.SelectedDevice = ViewModel.FoundDeviceList[(int)FoundDeviceTableView.SelectedRow];
            else
                ViewModel.SelectedDevice = null;
        });
        FoundDeviceTableView.AllowsColumnSelection = false;
        FoundDeviceTableView.AllowsColumnResizing = false;
        FoundDeviceTableView.AllowsColumnReordering = false;

        // This indicator is started once here; SetBindings then shows or hides it through
        // SearchingOnBackground.
        this.BottomIndicator.StartAnimation(null);

        // The view model can invoke these callbacks from any thread, so each one switches to the
        // main thread. While the progress view is visible, the Wi-Fi button stays disabled, and it
        // is enabled again when the view is hidden.
        this.ViewModel.StartIndicatorAction = () =>
        {
            this.mainThreadService.InvokeOnMainThreadSynchronously(() =>
            {
                this.ProgressIndicator.StartAnimation(null);
                this.ProgressView.Hidden = false;
                this.WifiButton.Enabled = false;
            });
        };
        this.ViewModel.StopIndicatorAction = () =>
        {
            this.mainThreadService.InvokeOnMainThreadSynchronously(() =>
            {
                this.ProgressIndicator.StopAnimation(null);
                this.ProgressView.Hidden = true;
                this.WifiButton.Enabled = true;
            });
        };

        // When isHidden is true the app hides the window, and does nothing if there is no window.
        // Otherwise it activates the app and brings the window to the front. It uses the main
        // window, or ViewPresenter.FirstWindow when there is none.
        this.ViewModel.SetWindowsStatus = (isHidden) =>
        {
            NSApplication.SharedApplication.InvokeOnMainThread(() =>
            {
                try
                {
                    var window = NSApplication.SharedApplication.MainWindow ?? ViewPresenter.FirstWindow;
                    if (isHidden)
                    {
                        if (window is not null)
                            NSApplication.SharedApplication.Hide(window);
                    }
                    else
                    {
                        NSApplication.SharedApplication.ActivateIgnoringOtherApps(true);
                        window?.MakeKeyAndOrderFront(null);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions here are written to the debug log instead of being rethrown. The
                    // write is waited on because the enclosing action is not async.
                    LogOutput.GetInstance().WriteAsync(LogOutput.Event.Debug, $"{ex}", 8).Wait();
                }
            });
        };
        // On each change the table gets a data source holding a new collection copied from
        // FoundDeviceList. It then reloads, and the previously selected device is selected again
        // if it is still in the list.
        this.ViewModel.FoundDeviceList.CollectionChanged += (s, e) =>
        {
            this.mainThreadService.InvokeOnMainThreadSynchronously(() =>
            {
                this.FoundDeviceTableView.DataSource = new ModelListTableViewDataSource(new ObservableCollection<Core.Models.ModelInfoObject>(this.ViewModel.FoundDeviceList));
                this.FoundDeviceTableView.ReloadData();
                if (this.ViewModel.SelectedDevice is not null)
                {
                    // A device matches only on both serial number and connection type. For
                    // example, one serial number seen over two connection types gives two distinct
                    // rows. SingleOrDefault throws if more than one entry matches.
                    var selectedItem = this.ViewModel.FoundDeviceList.ToList().SingleOrDefault(x => x.SerialNumber == this.ViewModel.SelectedDevice.SerialNumber
                    && x.ConnectionType == this.ViewModel.SelectedDevice.ConnectionType);
                    if (selectedItem is not null)
                    {
                        // The list index is used directly as the table row, because the data
                        // source was just built from this list in the same order. Passing false
                        // replaces the current selection rather than extending it.
                        var selectedIndex = this.ViewModel.FoundDeviceList.ToList().IndexOf(selectedItem);
                        if (selectedIndex != -1)
                            this.FoundDeviceTableView.SelectRow(selectedIndex, false);
                    }
                }
            });
        };
        // Discovery runs on a thread-pool task, which is why the callbacks above marshal their UI
        // work onto the main thread.
        Task.Run(() => this.ViewModel.StartDiscover(true));
    }

    public override void ViewDidAppear()
    {
        base.ViewDidAppear();

        // Header styling is applied once the view has appeared, on the table's current columns.
        UpdateTableHeaderStyle(FoundDeviceTableView);
    }

    /// <summary>
    /// Gives localized titles to the columns with identifiers model_name, connection_type and ip.
    /// Every column header, including any with another identifier, then gets a light-gray
    /// attributed title. A table without a header view is left unchanged.
    /// </summary>
    public void UpdateTableHeaderStyle(NSTableView tableView)
    {
        if (tableView.HeaderView == null) return;

        var columns = tableView.TableColumns();
        foreach (var column in columns)
        {
            var headerCell = column.HeaderCell;
            if (headerCell is not null)
            {
                switch (column.Identifier)
                {
                    case "model_name":
                        headerCell.Title = Resources.CHOOES_DEVICE_VIEW_MODELNAME_COLUMN;
                        break;
                    case "connection_type":
                        headerCell.Title = Resources.CHOOES_DEVICE_VIEW_CONNECTION_COLUMN;
                        break;
                    case "ip":
                        headerCell.Title = Resources.CHOOES_DEVICE_VIEW_IPADDRESS_COLUMN;
                        break;
                }
                // The range covers the whole title, so a 10-character title gives a range starting
                // at 0 with length 10.
                var range = new NSRange(0, headerCell.Title.Length);
                var attributeString = new NSMutableAttributedString(headerCell.Title);
                attributeString.AddAttribute(NSStringAttributeKey.ForegroundColor, NSColor.LightGray, range);
                headerCell.AttributedStringValue = attributeString;
            }
        }
    }

    protected override void SetBindings()
    {
        var set = this.CreateBindingSet<ChooseDeviceViewController, ChooseDeviceViewModel>();

        #region value

        // The converter inverts the flag, so the indicator is hidden exactly when
        // SearchingOnBackground is false.
        set.Bind(this.BottomIndicator).For(v => v.Hidden)
            .To(vm => vm.SearchingOnBackground)
            .WithConversion(new InvertBoolConverter(), null);

        #endregion

        #region command

        // Each button is bound to its command, and where a view-model flag exists, also to that
        // flag for its enabled or hidden state.
        set.Bind(this.NextButton).To(vm => vm.NextCommand);
        set.Bind(this.NextButton).For(v => v.Enabled).To(vm => vm.CanNext);
        set.Bind(this.RefreshButton).To(vm => vm.RefreshCommand);
        set.Bind(this.RefreshButton).For(v => v.Enabled).To(vm => vm.CanRefresh);
        set.Bind(this.WifiButton).To(vm => vm.WifiSetupCommand);
        set.Bind(this.WifiButton).For(v => v.Hidden).To(vm => vm.NotSupportSetupWIFI);
        set.Bind(this.CancelButton).To(vm => vm.CancelCommand);
        set.Bind(this.BackButton).To(vm => vm.BackCommand);

        #endregion

        // None of the bindings above take effect until Apply is called.
        set.Apply();
    }

    protected override void OnWindowClose()
    {
        // Screen time (recorded as Back) and the search result are logged only when the
        // application's current step is still DeviceSearch. The base close handling runs
        // afterwards in every case.
        if (ApplicationService.Instance.CurrentStep == Core.Services.Step.DeviceSearch)
        {
            ViewModel.LogTimeOnScreen(ScreenResult.Back);
            ViewModel.LogSearchResult();
        }
        base.OnWindowClose();
    }

    [Outlet]
    private NSButton BackButton { get; set; }

    [Outlet]
    private NSProgressIndicator BottomIndicator { get; set; }

    [Outlet]
    private NSButton CancelButton { get; set; }

    [Outlet]
    private NSTableView FoundDeviceTableView { get; set; }

    [Outlet]
    private NSButton NextButton { get; set; }

    [Outlet]
    private NSProgressIndicator ProgressIndicator { get; set; }

    [Outlet]
    private NSTextField ProgressingLabel { get; set; }

    [Outlet]
    private NSView ProgressView { get; set; }

    [Outlet]
    private NSButton RefreshButton { get; set; }

    [Outlet]
    private NSTextField TitleLabel { get; set; }

    [Outlet]
    private NSButton WifiButton { get; set; }

    /// <summary>
    /// Disposes each outlet that is still set and sets it to null, so a second call skips outlets
    /// already released.
    /// </summary>
    private void ReleaseDesignerOutlets()
    {
        if (BackButton != null)
        {
            BackButton.Dispose();
            BackButton = null;
        }

        if (CancelButton != null)
        {
            CancelButton.Dispose();
            CancelButton = null;
        }

        if (FoundDeviceTableView != null)
        {
            FoundDeviceTableView.Dispose();
            FoundDeviceTableView = null;
        }

        if (NextButton != null)
        {
            NextButton.Dispose();
            NextButton = null;
        }

        if (ProgressIndicator != null)
        {
            ProgressIndicator.Dispose();
            ProgressIndicator = null;
        }

        if (ProgressingLabel != null)
        {
            ProgressingLabel.Dispose();
            ProgressingLabel = null;
        }

        if (ProgressView != null)
        {
            ProgressView.Dispose();
            ProgressView = null;
        }

        if (RefreshButton != null)
        {
            RefreshButton.Dispose();
            RefreshButton = null;
        }

        if (TitleLabel != null)
        {
            TitleLabel.Dispose();
            TitleLabel = null;
        }

        if (WifiButton != null)
        {
            WifiButton.Dispose();
            WifiButton = null;
        }

        if (BottomIndicator != null)
        {
            BottomIndicator.Dispose();
            BottomIndicator = null;
        }
    }
}

/// <summary>
/// Table delegate that passes every selection change to the action it was given. It also builds one
/// read-only text cell for each column and row, at a fixed row height.
/// </summary>
public class ModelListTableViewDelegate : NSTableViewDelegate
{
    private Action selectionDidChange;
    public ModelListTableViewDelegate(Action selectionDidChange) : base()
    {
        this.selectionDidChange = selectionDidChange;
    }

    [Export("tableViewSelectionDidChange:")]
    public override void SelectionDidChange(NSNotification notification)
    {
        this.selectionDidChange.Invoke();
    }

    [Export("tableView:viewForTableColumn:row:")]
    public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
    {
        // Reuses the view MakeView returns for the column identifier when that view is an
        // NSTextField. Otherwise it creates a borderless, transparent, non-editable field tagged
        // with the identifier.
        NSTextField view = tableView.MakeView(tableColumn.Identifier, this) as NSTextField ?? new NSTextField()
        {
            Editable = false,
            Bezeled = false,
            Bordered = false,
            BackgroundColor = NSColor.Clear,
            Identifier = tableColumn.Identifier
        };
        // Cell values are read from the collection held by the table's current data source.
        var foundDeviceCollection = (tableView.DataSource as ModelListTableViewDataSource).FoundDeviceCollection;
        // A row at or beyond the collection's count returns the cell unchanged; for example, with
        // 3 devices, row 3 gets no new text. A column identifier not listed below also leaves the
        // text as it is.
        if (foundDeviceCollection.Count > row)
        {
            switch (tableColumn.Identifier)
            {
                case "model_name":
                    view.StringValue = foundDeviceCollection[(int)row].ModelName;
                    break;
                case "connection_type":
                    view.StringValue = foundDeviceCollection[(int)row].ConnectionType.ToString();
                    break;
                case "ip":
                    view.StringValue = foundDeviceCollection[(int)row].IpAddress;
                    break;
            }
        }
        return view;
    }

    [Export("tableView:heightOfRow:")]
    public override nfloat GetRowHeight(NSTableView tableView, nint row)
    {
        // Every row has the same height of 18 points, whatever its content.
        return 18;
    }
}

/// <summary>
/// Supplies the row count from the collection passed to the constructor, which replaces the field's
/// initial empty collection.
/// </summary>
public class ModelListTableViewDataSource : NSTableViewDataSource
{

    public ObservableCollection<ModelInfoObject> FoundDeviceCollection = new();

    public ModelListTableViewDataSource(ObservableCollection<ModelInfoObject> foundDeviceCollection)
    {
        this.FoundDeviceCollection = foundDeviceCollection;
    }

    [Export("numberOfRowsInTableView:")]
    public override nint GetRowCount(NSTableView tableView)
    {
        return this.FoundDeviceCollection.Count;
    }
}
