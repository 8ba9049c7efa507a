// Stand-in for the DevExpress WinForms controls, built on System.Windows.Forms.
// DevExpress.Utils: shared enums and the appearance objects of editors, labels and grid columns.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum HorzAlignment
    {
        Default, Near, Center, Far
    }

    public enum DefaultBoolean
    {
        True, False, Default
    }

    /// <summary>Font and colours of a control part; setting one raises Changed so the owner applies it.</summary>
    public class AppearanceObject
    {
        private Font font;
        private Color foreColor;
        private Color backColor;

        public AppearanceObject()
        {
            TextOptions = new TextOptions(OnChanged);
        }

        internal event Action Changed;

        public Font Font
        {
            get { return font; }
            set { font = value; OnChanged(); }
        }

        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; OnChanged(); }
        }

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; OnChanged(); }
        }

        public TextOptions TextOptions { get; }

        public AppearanceOptions Options { get; } = new AppearanceOptions();

        /// <summary>Copies the values that were set onto a control.</summary>
        internal void ApplyTo(Control control, bool backColorToo)
        {
            if (font != null)
                control.Font = font;
            if (!foreColor.IsEmpty)
                control.ForeColor = foreColor;
            if (backColorToo && !backColor.IsEmpty)
                control.BackColor = backColor;
        }

        private void OnChanged()
        {
            Changed?.Invoke();
        }
    }

    public class TextOptions
    {
        private readonly Action changed;
        private HorzAlignment hAlignment;

        internal TextOptions(Action changed)
        {
            this.changed = changed;
        }

        public HorzAlignment HAlignment
        {
            get { return hAlignment; }
            set { hAlignment = value; changed(); }
        }
    }

    /// <summary>The stand-in applies every value that was set, so these flags are only stored.</summary>
    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
    }
}
