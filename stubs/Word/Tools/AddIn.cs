// Stand-in for the VSTO runtime (Microsoft.Office.Tools.Common / .Word, namespaces Microsoft.Office.Tools and
// Microsoft.Office.Tools.Word): the add-in base class the host starts, the factory it hands the add-in, and the
// custom task panes, which dock at the right side of the host window.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.Office.Tools
{
    /// <summary>What the host gives the add-in to make its ribbons with.</summary>
    public class Factory
    {
        private readonly RibbonFactory ribbonFactory = new RibbonFactory();

        public RibbonFactory GetRibbonFactory() { return ribbonFactory; }
    }

    /// <summary>The add-in's start class derives from this; the host calls Start when it loads the add-in and Stop
    /// when it closes, as the VSTO runtime does.</summary>
    public abstract class AddInBase
    {
        private readonly IServiceProvider serviceProvider;

        protected AddInBase(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        /// <summary>Takes the host's objects (the Word Application) the add-in works on.</summary>
        protected abstract void Initialize();

        /// <summary>The add-in's ribbons, which the host shows.</summary>
        protected abstract RibbonBase[] CreateRibbonObjects();

        protected abstract void OnShutdown();

        /// <summary>The host's object of type T (the Word Application).</summary>
        protected T GetHostItem<T>()
        {
            return (T)serviceProvider.GetService(typeof(T));
        }

        internal RibbonBase[] Start()
        {
            Initialize();
            return CreateRibbonObjects();
        }

        internal void Stop()
        {
            OnShutdown();
        }
    }

    /// <summary>A task pane of the add-in: its control under a caption, docked at the right of the host window.</summary>
    public sealed class CustomTaskPane : IDisposable
    {
        internal readonly Panel Frame = new Panel { Dock = DockStyle.Right, Visible = false };
        private bool visible;

        internal CustomTaskPane(UserControl control, string title)
        {
            Title = title;
            Frame.Width = control.Width;
            control.Dock = DockStyle.Fill;
            Frame.Controls.Add(control);
            Frame.Controls.Add(new Label { Text = title, Dock = DockStyle.Top });
        }

        public string Title { get; }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Frame.Visible = value; }
        }

        public int Width { get { return Frame.Width; } set { Frame.Width = value; } }

        public int Height { get { return Frame.Height; } }

        /// <summary>Takes the pane out of the window and disposes it with its control.</summary>
        public void Dispose()
        {
            if (Frame.Parent != null) Frame.Parent.Controls.Remove(Frame);
            Frame.Dispose();
        }
    }

    /// <summary>The add-in's task panes (0-based); disposing it disposes every pane.</summary>
    public sealed class CustomTaskPaneCollection : IDisposable
    {
        private readonly Control host;
        private readonly List<CustomTaskPane> panes = new List<CustomTaskPane>();

        internal CustomTaskPaneCollection(Control host)
        {
            this.host = host;
        }

        public int Count { get { return panes.Count; } }

        public CustomTaskPane this[int index] { get { return panes[index]; } }

        public CustomTaskPane Add(UserControl control, string title)
        {
            CustomTaskPane pane = new CustomTaskPane(control, title);
            host.Controls.Add(pane.Frame);
            // Docked before the document view, so the pane keeps the right edge and the view fills the rest.
            pane.Frame.SendToBack();
            panes.Add(pane);
            return pane;
        }

        /// <summary>Takes the pane out of the collection and disposes it.</summary>
        public bool Remove(CustomTaskPane customTaskPane)
        {
            customTaskPane.Dispose();
            return panes.Remove(customTaskPane);
        }

        public void Dispose()
        {
            foreach (CustomTaskPane pane in panes) pane.Dispose();
            panes.Clear();
        }
    }
}

namespace Microsoft.Office.Tools.Word
{
    /// <summary>The factory a Word add-in gets: ribbons, and task panes docked in the Word window.</summary>
    public class ApplicationFactory : Microsoft.Office.Tools.Factory
    {
        /// <summary>The part of the host window where task panes dock.</summary>
        internal readonly Control TaskPaneHost;

        internal ApplicationFactory(Control taskPaneHost)
        {
            TaskPaneHost = taskPaneHost;
        }

        public CustomTaskPaneCollection CreateCustomTaskPaneCollection()
        {
            return new CustomTaskPaneCollection(TaskPaneHost);
        }
    }
}
