// Stand-in for the VSTO runtime's ribbon (Microsoft.Office.Tools.Common, namespace Microsoft.Office.Tools.Ribbon):
// the ribbon base class, its factory, the controls the add-in's ribbon designer creates and their events. Each
// control tells the host window when a shown property changes, so the host shows the change at once.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace Microsoft.Office.Tools.Ribbon
{
    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);

    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);

    public class RibbonControlEventArgs : EventArgs
    {
    }

    public class RibbonUIEventArgs : EventArgs
    {
    }

    public enum RibbonControlIdType
    {
        Office = 1
    }

    public class RibbonControlId
    {
        public RibbonControlIdType ControlIdType { get; set; }
    }

    /// <summary>Makes the ribbon, its tabs, groups and controls; keeps the ribbons made with it for the host.</summary>
    public class RibbonFactory
    {
        internal readonly List<RibbonBase> Ribbons = new List<RibbonBase>();

        public RibbonTab CreateRibbonTab() { return new RibbonTab(); }
        public RibbonGroup CreateRibbonGroup() { return new RibbonGroup(); }
        public RibbonButton CreateRibbonButton() { return new RibbonButton(); }
        public RibbonLabel CreateRibbonLabel() { return new RibbonLabel(); }
        public RibbonMenu CreateRibbonMenu() { return new RibbonMenu(); }
        public RibbonSeparator CreateRibbonSeparator() { return new RibbonSeparator(); }
    }

    /// <summary>Common part of the ribbon's pieces: name, label, visibility, enabled state and layout suspension.</summary>
    public class RibbonComponent : Component
    {
        private string label;
        private bool visible = true;
        private bool enabled = true;
        private int layoutSuspended;

        /// <summary>Raised when a shown property changes (not while the layout is suspended).</summary>
        internal event EventHandler Changed;

        public string Name { get; set; }

        public string Label { get { return label; } set { label = value; OnChanged(); } }

        public bool Visible { get { return visible; } set { visible = value; OnChanged(); } }

        public bool Enabled { get { return enabled; } set { enabled = value; OnChanged(); } }

        public void SuspendLayout() { layoutSuspended++; }

        public void ResumeLayout(bool performLayout)
        {
            layoutSuspended--;
            if (performLayout) PerformLayout();
        }

        public void PerformLayout() { OnChanged(); }

        protected void OnChanged()
        {
            if (layoutSuspended == 0 && Changed != null) Changed(this, EventArgs.Empty);
        }
    }

    public class RibbonControl : RibbonComponent
    {
    }

    public class RibbonTab : RibbonComponent
    {
        public RibbonControlId ControlId { get; } = new RibbonControlId();
        public IList<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
    }

    public class RibbonGroup : RibbonComponent
    {
        public IList<RibbonControl> Items { get; } = new List<RibbonControl>();
    }

    public class RibbonButton : RibbonControl
    {
        private Image image;
        private bool showImage;

        public Image Image { get { return image; } set { image = value; OnChanged(); } }
        public bool ShowImage { get { return showImage; } set { showImage = value; OnChanged(); } }
        public Microsoft.Office.Core.RibbonControlSize ControlSize { get; set; }
        public object Tag { get; set; }

        public event RibbonControlEventHandler Click;

        /// <summary>The host's click: raises Click as Office does when the user presses the button.</summary>
        internal void PerformClick()
        {
            if (Click != null) Click(this, new RibbonControlEventArgs());
        }
    }

    public class RibbonLabel : RibbonControl
    {
    }

    public class RibbonMenu : RibbonControl
    {
        public IList<RibbonControl> Items { get; } = new List<RibbonControl>();
    }

    public class RibbonSeparator : RibbonControl
    {
    }

    /// <summary>A ribbon of the add-in: made with the add-in's ribbon factory, shown by the host.</summary>
    public class RibbonBase : RibbonComponent
    {
        public RibbonBase(RibbonFactory factory)
        {
            Factory = factory;
            factory.Ribbons.Add(this);
        }

        public RibbonFactory Factory { get; }
        public string RibbonType { get; set; }
        public IList<RibbonTab> Tabs { get; } = new List<RibbonTab>();

        /// <summary>Raised by the host when the ribbon is first shown.</summary>
        public event RibbonUIEventHandler Load;

        internal void OnLoad()
        {
            if (Load != null) Load(this, new RibbonUIEventArgs());
        }
    }

    /// <summary>The add-in's ribbons, each found by its type among the ribbons made with the factory.</summary>
    public class RibbonCollectionBase
    {
        private readonly RibbonFactory factory;

        protected RibbonCollectionBase(RibbonFactory factory)
        {
            this.factory = factory;
        }

        /// <summary>The ribbon of type T made with this factory; made now if there is none yet.</summary>
        protected T GetRibbon<T>() where T : RibbonBase, new()
        {
            return factory.Ribbons.OfType<T>().FirstOrDefault() ?? new T();
        }
    }
}
