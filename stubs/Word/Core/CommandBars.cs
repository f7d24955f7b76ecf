// Stand-in for Office's command bars (office.dll, namespace Microsoft.Office.Core) as Word's context menus: the
// bars by name ("Text" is the menu of a right click in the text), their controls and the button's Click. The host
// window shows the "Text" bar's buttons as the document view's context menu.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Core
{
    public enum MsoControlType
    {
        msoControlButton = 1
    }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    /// <summary>Word's command bars by name; a bar is made the first time its name is asked for.</summary>
    public class CommandBars
    {
        private readonly Dictionary<string, CommandBar> bars = new Dictionary<string, CommandBar>();

        public CommandBar this[object Index]
        {
            get
            {
                string name = (string)Index;
                if (!bars.ContainsKey(name)) bars[name] = new CommandBar();
                return bars[name];
            }
        }
    }

    public class CommandBar
    {
        public CommandBarControls Controls { get; } = new CommandBarControls();
    }

    /// <summary>The controls of a bar, in menu order.</summary>
    public class CommandBarControls : IEnumerable
    {
        internal readonly List<CommandBarControl> Items = new List<CommandBarControl>();

        /// <summary>Adds a button before the control at 1-based position Before (at the end when Before is missing).</summary>
        public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
        {
            CommandBarButton button = new CommandBarButton(this);
            if (Parameter is string) button.Parameter = (string)Parameter;
            int at = Before is int ? System.Math.Min((int)Before - 1, Items.Count) : Items.Count;
            Items.Insert(at, button);
            return button;
        }

        public IEnumerator GetEnumerator()
        {
            return Items.ToList().GetEnumerator();
        }
    }

    public class CommandBarControl
    {
        private readonly CommandBarControls owner;

        internal CommandBarControl(CommandBarControls owner)
        {
            this.owner = owner;
        }

        public string Tag { get; set; }
        public string Caption { get; set; }
        public string Parameter { get; set; }

        public void Delete()
        {
            owner.Items.Remove(this);
        }
    }

    public class CommandBarButton : CommandBarControl
    {
        internal CommandBarButton(CommandBarControls owner) : base(owner)
        {
        }

        public event _CommandBarButtonEvents_ClickEventHandler Click;

        /// <summary>The user chose the button in the menu.</summary>
        internal void PerformClick()
        {
            bool cancelDefault = false;
            if (Click != null) Click(this, ref cancelDefault);
        }
    }
}

namespace Microsoft.Office.Interop.Word
{
    public partial class Application
    {
        public Microsoft.Office.Core.CommandBars CommandBars { get; } = new Microsoft.Office.Core.CommandBars();
    }
}
