// Plain stand-in for the macOS binding AppKit: controls and cells that hold their values (nothing is drawn).
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
    public enum NSCellStateValue : long
    {
        Mixed = -1,
        Off = 0,
        On = 1,
    }

    public enum NSButtonType : ulong
    {
        MomentaryLightButton = 0,
        PushOnPushOff = 1,
        Toggle = 2,
        Switch = 3,
        Radio = 4,
        MomentaryChange = 5,
        OnOff = 6,
        MomentaryPushIn = 7,
    }

    public class NSCell : NSObject
    {
        public NSCell() { }

        public NSCell(NativeHandle handle) : base(handle) { }

        public virtual string Title { get; set; } = string.Empty;

        public virtual NSAttributedString AttributedStringValue
        {
            // Gives a plain string made from Title, and keeps only the text of a value that is
            // set, so fonts, colours and other attributes are lost. AppKit's cell keeps the
            // attributes it was given.
            get => new NSAttributedString(Title);
            set => Title = value?.Value ?? string.Empty;
        }

        public virtual bool Highlighted { get; set; }

        public virtual bool Enabled { get; set; } = true;

        public virtual NSFont Font { get; set; }
    }

    public class NSActionCell : NSCell
    {
        public NSActionCell() { }

        public NSActionCell(NativeHandle handle) : base(handle) { }
    }

    /// <summary>A button cell; on its own (as an outlet) it can be clicked, which raises Activated.</summary>
    public class NSButtonCell : NSActionCell
    {
        public NSButtonCell() { }

        public NSButtonCell(NativeHandle handle) : base(handle) { }

        public virtual string KeyEquivalent { get; set; } = string.Empty;

        public event EventHandler Activated;

        public virtual void PerformClick(NSObject sender) => Activated?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Draws nothing and returns the frame it was given. AppKit draws the title and returns the
        /// rectangle the title took up.
        /// </summary>
        public virtual CGRect DrawTitle(NSAttributedString title, CGRect frame, NSView controlView) => frame;

        /// <summary>
        /// Only records the flag, while AppKit also redraws the cell as highlighted.
        /// </summary>
        public virtual void Highlight(bool flag, CGRect withFrame, NSView inView) => Highlighted = flag;

        public virtual void ResetCursorRect(CGRect cellFrame, NSView inView) { }
    }

    public class NSTextFieldCell : NSActionCell
    {
        public virtual NSColor TextColor { get; set; }
    }

    public class NSTableHeaderCell : NSTextFieldCell
    {
    }

    public class NSControl : NSView
    {
        NSCell cell;
        string stringValue = string.Empty;
        NSAttributedString attributed;

        public NSControl() { }

        public NSControl(CGRect frameRect) : base(frameRect) { }

        public NSControl(NativeHandle handle) : base(handle) { }

        public NSControl(NSCoder coder) : base(coder) { }

        public virtual bool Enabled { get; set; } = true;

        public virtual string StringValue
        {
            get => stringValue;
            set => stringValue = value ?? string.Empty;
        }

        /// <summary>The attributed string set last, while the text is still its text.</summary>
        public virtual NSAttributedString AttributedStringValue
        {
            get => attributed?.Value == StringValue ? attributed : new NSAttributedString(StringValue);
            set
            {
                attributed = value;
                StringValue = value?.Value;
            }
        }

        public virtual NSFont Font { get; set; }

        public virtual NSCell Cell
        {
            get => cell ??= CreateCell();
            set => cell = value;
        }

        internal virtual NSCell CreateCell() => new NSActionCell();

        public virtual bool RefusesFirstResponder { get; set; }

        /// <summary>The control's action: subscribers run when it is clicked.</summary>
        public event EventHandler Activated;

        /// <summary>What a click does when nobody subscribed to Activated (an alert's button ends the alert).</summary>
        internal Action DefaultAction;

        public virtual void PerformClick(NSObject sender)
        {
            if (Activated != null)
                Activated(this, EventArgs.Empty);
            else
                DefaultAction?.Invoke();
        }
    }

    public class NSButton : NSControl
    {
        public NSButton() { }

        public NSButton(CGRect frameRect) : base(frameRect) { }

        public NSButton(NativeHandle handle) : base(handle) { }

        internal NSButtonType ButtonType { get; private set; } = NSButtonType.MomentaryPushIn;

        internal override NSCell CreateCell() => new NSButtonCell();

        public new NSButtonCell Cell
        {
            get => (NSButtonCell)base.Cell;
            set => base.Cell = value;
        }

        public virtual string Title
        {
            get => Cell.Title;
            set => Cell.Title = value ?? string.Empty;
        }

        public virtual NSAttributedString AttributedTitle
        {
            get => new NSAttributedString(Title);
            set => Title = value?.Value;
        }

        public virtual string KeyEquivalent
        {
            get => Cell.KeyEquivalent;
            set => Cell.KeyEquivalent = value;
        }

        public virtual NSCellStateValue State { get; set; }

        public virtual void SetButtonType(NSButtonType aType) => ButtonType = aType;

        internal bool Toggles => ButtonType == NSButtonType.Switch || ButtonType == NSButtonType.Radio ||
            ButtonType == NSButtonType.PushOnPushOff || ButtonType == NSButtonType.Toggle || ButtonType == NSButtonType.OnOff;

        /// <summary>A checkbox (or other toggle) flips its state first, then the action runs.</summary>
        public override void PerformClick(NSObject sender)
        {
            if (Toggles)
                State = State == NSCellStateValue.On ? NSCellStateValue.Off : NSCellStateValue.On;
            base.PerformClick(sender);
        }
    }

    public class NSTextField : NSControl
    {
        public NSTextField() { }

        public NSTextField(CGRect frameRect) : base(frameRect) { }

        public NSTextField(NativeHandle handle) : base(handle) { }

        internal override NSCell CreateCell() => new NSTextFieldCell();

        public new NSTextFieldCell Cell
        {
            get => (NSTextFieldCell)base.Cell;
            set => base.Cell = value;
        }

        public virtual bool Editable { get; set; } = true;
        public virtual bool Selectable { get; set; } = true;
        public virtual bool Bezeled { get; set; } = true;
        public virtual bool Bordered { get; set; }
        public virtual bool AllowsEditingTextAttributes { get; set; }
        public virtual NSColor BackgroundColor { get; set; }
        public virtual string PlaceholderString { get; set; }

        /// <summary>Raised when the user's typing changes the text.</summary>
        public event EventHandler Changed;

        internal void TypeText(string text)
        {
            StringValue = text;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class NSTextStorage : NSMutableAttributedString
    {
        /// <summary>
        /// Only checks the range and leaves the text and its fonts as they were. AppKit adds the
        /// traits to the fonts in that range.
        /// </summary>
        public void ApplyFontTraits(NSFontTraitMask traitMask, NSRange range) => CheckRange(range);
    }

    public class NSTextView : NSView
    {
        public NSTextView() { }

        public NSTextView(CGRect frameRect) : base(frameRect) { }

        public NSTextView(NativeHandle handle) : base(handle) { }

        public virtual NSTextStorage TextStorage { get; } = new NSTextStorage();

        public virtual string Value
        {
            get => TextStorage.Value;
            set => TextStorage.SetString(value);
        }

        public virtual bool Editable { get; set; } = true;
        public virtual bool Selectable { get; set; } = true;
        public virtual NSFont Font { get; set; }
    }

    public class NSScrollView : NSView
    {
        public NSScrollView() { }

        public NSScrollView(NativeHandle handle) : base(handle) { }
    }

    public class NSImageView : NSControl
    {
        public NSImageView() { }

        public NSImageView(NativeHandle handle) : base(handle) { }

        public virtual NSImage Image { get; set; }
    }

    public class NSProgressIndicator : NSView
    {
        public NSProgressIndicator() { }

        public NSProgressIndicator(NativeHandle handle) : base(handle) { }

        internal bool Animating { get; private set; }

        public virtual void StartAnimation(NSObject sender) => Animating = true;

        public virtual void StopAnimation(NSObject sender) => Animating = false;
    }

    public class NSMenu : NSObject
    {
    }

    public class NSMenuItem : NSObject
    {
        public virtual string Title { get; set; } = string.Empty;
    }

    public class NSLayoutConstraint : NSObject
    {
        public virtual nfloat Constant { get; set; }
    }

    public class NSTableHeaderView : NSView
    {
    }

    public class NSTableColumn : NSObject
    {
        public NSTableColumn() { }

        public NSTableColumn(string identifier) { Identifier = identifier; }

        public virtual string Identifier { get; set; } = string.Empty;

        public virtual NSTableHeaderCell HeaderCell { get; set; } = new NSTableHeaderCell();
    }

    public class NSTableViewDelegate : NSObject
    {
        public virtual void SelectionDidChange(NSNotification notification) { }

        public virtual NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row) => null;

        public virtual nfloat GetRowHeight(NSTableView tableView, nint row) => tableView.RowHeight;
    }

    public class NSTableViewDataSource : NSObject
    {
        public virtual nint GetRowCount(NSTableView tableView) => 0;
    }

    /// <summary>Rows come from the data source and their views from the delegate; MakeView has no nib cells to give.</summary>
    public class NSTableView : NSControl
    {
        readonly SortedSet<nint> selection = new SortedSet<nint>();
        readonly List<NSTableColumn> columns = new List<NSTableColumn>();

        public NSTableView() { }

        public NSTableView(NativeHandle handle) : base(handle) { }

        public virtual NSTableViewDelegate Delegate { get; set; }
        public virtual NSTableViewDataSource DataSource { get; set; }
        public virtual NSTableHeaderView HeaderView { get; set; } = new NSTableHeaderView();
        public virtual bool UsesSingleLineMode { get; set; }
        public virtual bool AllowsColumnSelection { get; set; }
        public virtual bool AllowsColumnResizing { get; set; } = true;
        public virtual bool AllowsColumnReordering { get; set; } = true;
        public virtual nfloat RowHeight { get; set; } = 17;
        public virtual CGSize IntercellSpacing { get; set; } = new CGSize(3, 2);

        public virtual nint RowCount => DataSource?.GetRowCount(this) ?? 0;

        /// <summary>The columns that the nib names (the nib loader adds them), else none.</summary>
        public virtual NSTableColumn[] TableColumns() => columns.ToArray();

        public virtual void AddColumn(NSTableColumn tableColumn) => columns.Add(tableColumn);

        /// <summary>
        /// Gives the lowest selected row, while AppKit gives the last row selected or added to the
        /// selection. For example, selecting 2 and then extending with 5 gives 2 here, where AppKit
        /// gives 5.
        /// </summary>
        public virtual nint SelectedRow => selection.Count == 0 ? -1 : selection.Min;

        public virtual NSIndexSet SelectedRows => new NSIndexSet(selection.Select(i => (nuint)i).ToArray());

        public virtual void SelectRow(nint row, bool byExtendingSelection)
        {
            if (!byExtendingSelection)
                selection.Clear();
            if (row >= 0 && row < RowCount)
                selection.Add(row);
        }

        /// <summary>Rows past the new end drop out of the selection.</summary>
        public virtual void ReloadData() => selection.RemoveWhere(i => i >= RowCount);

        public virtual NSView MakeView(string identifier, NSObject owner) => null;
    }
}
