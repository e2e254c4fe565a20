/*
 * Shows the product licenses in a modal, read-only text view. For each product returned by the
 * view model it adds the product name as a bold heading, followed by the full text of each license
 * file. The Close button runs the view model's CloseAction through a stored handler, which is
 * removed again when the window closes. The view model's bindings are not used here.
 */
using System;
using System.Linq;

using AppKit;
using Foundation;
using ObjCRuntime;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Mac.Binding.Views;
using MvvmCross.Platforms.Mac.Presenters.Attributes;
using Installer.Core.Extensions;
using Microsoft.Extensions.Logging;
using BfLogger;
using Installer.Core.Const;
using Installer.Core.ViewModels;
using Installer.Resources.Strings;
using Installer.Mac.Utilities;
using System.Text;
using CoreGraphics;
using CoreText;
using System.IO;

namespace Installer.Mac.Views
{
    using Resources = Installer.Resources.Strings.Resources;
    /// <summary>
    /// Presented modally, on top of the current content.
    /// </summary>
    [MvxModalPresentation]
    [Register(nameof(LicenseViewController))]
    public class LicenseViewController : BaseController
    {
        /// <summary>
        /// Kept as a field so the same delegate instance can be removed from Activated in
        /// OnWindowClose; an inline lambda could not be detached.
        /// </summary>
        EventHandler OkAction;

        public LicenseViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public LicenseViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public LicenseViewController() : base("LicenseView", NSBundle.MainBundle)
        {
            Initialize();
        }

        void Initialize()
        {
        }

        public new LicenseView View => (LicenseView)base.View;

        public new LicenseViewModel ViewModel
        {
            get => (LicenseViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        protected override bool IsDialogViewController => false;

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        protected override void InitializeViews()
        {
            LicenseDescription.StringValue = Resources.LICENSE_TITLE;
            SetLicenseText();
            CloseButton.Title = Resources.BTN_CLOSE;
            CloseButton.KeyEquivalent = "\r"; // ENTER key
            LicenseContent.Editable = false;
            LicenseContent.Font = NSFont.SystemFontOfSize(13);
            LicenseContent.Layer.BackgroundColor = StringToColorUtility.ConvertNSColorFromString("#FFFFFFFF").CGColor;

            // If the view model has no CloseAction, the null-conditional call makes the click do
            // nothing.
            OkAction = new EventHandler((s, e) => this.ViewModel.CloseAction?.Invoke());

            CloseButton.Activated += OkAction;
        }

        /// <summary>
        /// BeginEditing and EndEditing group all appends into one text storage update.
        /// contentLength tracks where the next heading starts, so bold applies only to that
        /// heading. Example: heading "ABC" plus two "\n" newlines has length 5 and is bolded at
        /// (0,5); a 100-character file plus its newline moves the offset to 106, where the next
        /// heading starts.
        /// </summary>
        private void SetLicenseText()
        {
            var contentLength = 0;
            LicenseContent.TextStorage.BeginEditing();
            // This is a relative path, so DirectoryInfo resolves it against the process's current
            // working directory.
            var licenses = ViewModel.GetLicenses(new DirectoryInfo("Contents/Resources/License"));
            foreach (var license in licenses)
            {
                var formattedProductName = $"{license.ProductName}{Environment.NewLine}{Environment.NewLine}";
                var attributeProductName = new NSAttributedString(formattedProductName);
                LicenseContent.TextStorage.Append(attributeProductName);
                // NSRange and string.Length both count UTF-16 units, so the offsets line up with
                // the text storage.
                LicenseContent.TextStorage.ApplyFontTraits(NSFontTraitMask.Bold, new NSRange(contentLength, formattedProductName.Length));
                contentLength += formattedProductName.Length;
                foreach (var licenseFile in license.LicenseFiles)
                {
                    string fileContents = string.Empty;
                    // Each file is read whole as UTF-8 and then followed by a newline to separate
                    // it from the next file.
                    using (var reader = new StreamReader(licenseFile.FullName, Encoding.UTF8))
                    {
                        fileContents = reader.ReadToEnd();
                    }

                    fileContents += Environment.NewLine;
                    var attributeLicenseFile = new NSAttributedString(fileContents);
                    LicenseContent.TextStorage.Append(attributeLicenseFile);
                    contentLength += fileContents.Length;
                }
            }
            LicenseContent.TextStorage.EndEditing();

        }

        protected override void SetBindings()
        {
        }

        protected override void OnWindowClose()
        {
            base.OnWindowClose();
            // Detaches the handler after the base close handling, using the instance saved in
            // OkAction.
            CloseButton.Activated -= OkAction;
        }

        [Outlet]
        NSButton CloseButton { get; set; }

        [Outlet]
        NSTextView LicenseContent { get; set; }

        [Outlet]
        NSTextField LicenseDescription { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (CloseButton != null)
            {
                CloseButton.Dispose();
                CloseButton = null;
            }


            if (LicenseContent != null)
            {
                LicenseContent.Dispose();
                LicenseContent = null;
            }

            if (LicenseDescription != null)
            {
                LicenseDescription.Dispose();
                LicenseDescription = null;
            }
        }
    }
}
