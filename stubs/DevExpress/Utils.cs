// Stand-in for the DevExpress WinForms controls, built on System.Windows.Forms.
// DevExpress.Utils: shared enums and the appearance objects that editors, labels and grid columns use.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum HorzAlignment
    {
        Default,
        Near,
        Center,
        Far
    }

    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }

    /// <summary>Font and colours of a control part. Setting a value raises Changed so the owner can repaint.</summary>
    public class AppearanceObject
    {
        private Font font;
        private Color foreColor = Color.Empty;
        private Color backColor = Color.Empty;

        public AppearanceObject()
        {
            TextOptions = new TextOptions(this);
            Options = new AppearanceOptions();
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

        public TextOptions TextOptions { get; private set; }

        public AppearanceOptions Options { get; private set; }

        internal void OnChanged()
        {
            Changed?.Invoke();
        }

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

        /// <summary>Top-aligned label text placement for the horizontal alignment.</summary>
        internal ContentAlignment LabelAlignment()
        {
            switch (TextOptions.HAlignment)
            {
                case HorzAlignment.Center:
                    return ContentAlignment.TopCenter;
                case HorzAlignment.Far:
                    return ContentAlignment.TopRight;
                default:
                    return ContentAlignment.TopLeft;
            }
        }
    }

    public class TextOptions
    {
        private readonly AppearanceObject owner;
        private HorzAlignment hAlignment = HorzAlignment.Default;

        internal TextOptions(AppearanceObject owner)
        {
            this.owner = owner;
        }

        public HorzAlignment HAlignment
        {
            get { return hAlignment; }
            set { hAlignment = value; owner.OnChanged(); }
        }
    }

    /// <summary>Use* flags; the stand-in applies every value that was set, so these are only stored.</summary>
    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
    }
}
