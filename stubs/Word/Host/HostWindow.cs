// Stand-in for Microsoft Word's main window (class "OpusApp"): the active document's text, the add-in's ribbon
// tabs with their groups and controls as buttons, menus and labels, and the add-in's task panes at the right.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Ribbon;
using Word = Microsoft.Office.Interop.Word;

namespace WordStandIn
{
    class HostWindow : Form
    {
        readonly Word.Application application;
        readonly TabControl ribbon = new TabControl { Dock = DockStyle.Top, Height = 130 };
        readonly TextBox documentView = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = true };
        readonly Timer refresh = new Timer { Interval = 500 };
        /// <summary>The document's comments (Word shows them in the margin): author, comment, the text commented on.</summary>
        readonly ListBox commentView = new ListBox { Dock = DockStyle.Bottom, Height = 120, Visible = false };

        /// <summary>The part of the window below the ribbon, where task panes dock beside the document.</summary>
        internal readonly Panel TaskPaneArea = new Panel { Dock = DockStyle.Fill };

        internal HostWindow(Word.Application application)
        {
            this.application = application;
            Size = new Size(1200, 800);
            // Word's context menu of the text: the buttons of command bar "Text".
            ContextMenuStrip textMenu = new ContextMenuStrip();
            textMenu.Opening += (s, e) =>
            {
                textMenu.Items.Clear();
                foreach (CommandBarButton button in application.CommandBars["Text"].Controls.OfType<CommandBarButton>())
                    textMenu.Items.Add(button.Caption, null, (o, a) => button.PerformClick());
                e.Cancel = textMenu.Items.Count == 0;
            };
            documentView.ContextMenuStrip = textMenu;
            // Where the user clicks or selects in the text, Word's selection goes.
            documentView.MouseUp += (s, e) => SelectFromView();
            documentView.KeyUp += (s, e) => SelectFromView();
            TaskPaneArea.Controls.Add(documentView);
            TaskPaneArea.Controls.Add(commentView);
            documentView.BringToFront();
            Controls.Add(TaskPaneArea);
            Controls.Add(ribbon);
            // Word repaints when the add-in asks for it, and now and then while the screen is being updated.
            refresh.Tick += (s, e) => { if (application.ScreenUpdating) RefreshDocument(); };
            refresh.Start();
            application.Refreshed += () => BeginInvoke(new Action(RefreshDocument));
            // Word quits even while its window is locked; Mono does not close a disabled form, so it is enabled first.
            application.Quitting += () => BeginInvoke(new Action(() => { Enabled = true; Close(); }));
            // Word's process ends with its window: the files of the documents still open are let go.
            Disposed += (s, e) => { foreach (Word.Document d in application.Documents) d.Release(); };
            RefreshDocument();
        }

        /// <summary>Sets the active document's selection to the text selected (or the caret) in the view.</summary>
        void SelectFromView()
        {
            if (application.Documents.Count == 0) return;
            string text = application.ActiveDocument.Content.Text;
            // The view shows "\r\a" (end of cell) as one tab and "\r" as a line break "\r\n".
            Func<int, int> place = view =>
            {
                int d = 0;
                for (int v = 0; v < view && d < text.Length; d++)
                {
                    if (text[d] == '\r' && d + 1 < text.Length && text[d + 1] == '\a') { v += 1; d++; }
                    else v += text[d] == '\r' ? 2 : 1;
                }
                // as in Word, the caret stays before the document's last paragraph mark
                return Math.Min(d, Math.Max(text.Length - 1, 0));
            };
            application.ActiveDocument.Range(place(documentView.SelectionStart), place(documentView.SelectionStart + documentView.SelectionLength)).Select();
            application.SelectionChanged(application.Selection);
        }

        /// <summary>Shows the title and text of the active document.</summary>
        internal void RefreshDocument()
        {
            Word.Document document = application.Documents.Count == 0 ? null : application.ActiveDocument;
            string title = document == null ? "Microsoft Word" : document.Name + " - Microsoft Word";
            if (Text != title) Text = title;
            // Word ends paragraphs with '\r' and table cells with "\r\a".
            string text = document == null ? "" : document.Content.Text.Replace("\r\a", "\t").Replace("\r", "\r\n");
            if (documentView.Text != text) documentView.Text = text;
            string[] comments = document == null ? new string[0] : document.CommentList.Where(c => !c.Scope.Removed)
                .Select(c => c.Author + "：" + c.Range.Text + " — " + new Word.Range(c.Scope.Story, c.Scope.Start, c.Scope.End).Text.Replace("\r", " ")).ToArray();
            if (!comments.SequenceEqual(commentView.Items.Cast<string>()))
            {
                commentView.Items.Clear();
                commentView.Items.AddRange(comments);
                commentView.Visible = comments.Length > 0;
            }
        }

        /// <summary>Adds the tabs of the add-in's ribbons and raises each ribbon's Load.</summary>
        internal void ShowRibbons(RibbonBase[] ribbons)
        {
            foreach (RibbonBase r in ribbons)
            {
                foreach (RibbonTab tab in r.Tabs)
                {
                    TabPage page = new TabPage();
                    Bind(tab, page, () => page.Text = tab.Label);
                    FlowLayoutPanel groups = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
                    foreach (RibbonGroup group in tab.Groups) groups.Controls.Add(GroupView(group));
                    page.Controls.Add(groups);
                    ribbon.TabPages.Add(page);
                }
                r.OnLoad();
            }
        }

        Control GroupView(RibbonGroup group)
        {
            FlowLayoutPanel box = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true, BorderStyle = BorderStyle.FixedSingle };
            FlowLayoutPanel items = new FlowLayoutPanel { AutoSize = true, WrapContents = false, MinimumSize = new Size(60, 70) };
            foreach (RibbonControl item in group.Items) items.Controls.Add(ControlView(item));
            Label caption = new Label { AutoSize = true, ForeColor = Color.DimGray };
            box.Controls.Add(items);
            box.Controls.Add(caption);
            Bind(group, box, () => { caption.Text = group.Label; box.Visible = group.Visible; box.Enabled = group.Enabled; });
            return box;
        }

        Control ControlView(RibbonControl item)
        {
            RibbonButton button = item as RibbonButton;
            RibbonMenu menu = item as RibbonMenu;
            if (button != null)
            {
                bool large = button.ControlSize == Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
                Button view = new Button { AutoSize = true, TextImageRelation = large ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText };
                view.Click += (s, e) => PressRibbonButton(button);
                Bind(button, view, () =>
                {
                    view.Text = button.Label;
                    view.Image = button.ShowImage ? button.Image : null;
                    view.Visible = button.Visible;
                    view.Enabled = button.Enabled;
                });
                return view;
            }
            if (menu != null)
            {
                Button view = new Button { AutoSize = true };
                ContextMenuStrip dropDown = new ContextMenuStrip();
                foreach (RibbonButton entry in menu.Items.OfType<RibbonButton>())
                {
                    ToolStripMenuItem menuItem = new ToolStripMenuItem();
                    menuItem.Click += (s, e) => PressRibbonButton(entry);
                    Bind(entry, dropDown, () =>
                    {
                        menuItem.Text = entry.Label;
                        menuItem.Image = entry.ShowImage ? entry.Image : null;
                        menuItem.Visible = entry.Visible;
                        menuItem.Enabled = entry.Enabled;
                    });
                    dropDown.Items.Add(menuItem);
                }
                view.Click += (s, e) => dropDown.Show(view, new Point(0, view.Height));
                Bind(menu, view, () => { view.Text = menu.Label + " ▾"; view.Visible = menu.Visible; view.Enabled = menu.Enabled; });
                return view;
            }
            if (item is RibbonSeparator)
            {
                Label line = new Label { Width = 2, Height = 80, BorderStyle = BorderStyle.Fixed3D };
                Bind(item, line, () => line.Visible = item.Visible);
                return line;
            }
            Label label = new Label { AutoSize = true };
            Bind(item, label, () => { label.Text = item.Label; label.Visible = item.Visible; });
            return label;
        }

        /// <summary>Shows the component's properties now and again whenever one changes (on the window's thread).</summary>
        static void Bind(RibbonComponent component, Control view, Action show)
        {
            show();
            component.Changed += (s, e) =>
            {
                if (view.InvokeRequired) view.BeginInvoke(show);
                else show();
            };
        }

        /// <summary>The user pressed a ribbon button: the add-in's handler runs, then the document view is refreshed.
        /// As in Office, an exception of the handler does not reach the user; the host writes it to its error output.</summary>
        void PressRibbonButton(RibbonButton button)
        {
            try
            {
                button.PerformClick();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("ribbon " + button.Name + ": " + e);
            }
            RefreshDocument();
        }
    }
}
