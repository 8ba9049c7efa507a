// Stand-in for the DevExpress WinForms controls, built on System.Windows.Forms.
// DevExpress.XtraTab: a TabControl whose pages are XtraTabPages, with a page-changed event.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    /// <summary>
    /// This is only a WinForms TabPage, so none of the DevExpress page's own members, such as
    /// PageVisible, are present.
    /// </summary>
    public class XtraTabPage : TabPage
    {
    }

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page)
        {
            PrevPage = prevPage;
            Page = page;
        }

        public XtraTabPage PrevPage { get; private set; }
        public XtraTabPage Page { get; private set; }
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private XtraTabPage pendingPage;
        private XtraTabPage shownPage;

        public event TabPageChangedEventHandler SelectedPageChanged;

        /// <summary>The selected page. A page not added yet is selected once it is added.</summary>
        [Browsable(false)]
        public XtraTabPage SelectedTabPage
        {
            get
            {
                return SelectedTab as XtraTabPage;
            }
            set
            {
                pendingPage = null;
                if (value != null && !TabPages.Contains(value))
                    pendingPage = value;
                else
                    SelectedTab = value;
            }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            SelectPending();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control == pendingPage)
                SelectPending();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            XtraTabPage page = SelectedTabPage;
            if (page == shownPage)
                return;
            XtraTabPage previous = shownPage;
            shownPage = page;
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(previous, page));
        }

        private void SelectPending()
        {
            if (pendingPage != null && TabPages.Contains(pendingPage))
            {
                SelectedTab = pendingPage;
                pendingPage = null;
            }
        }
    }
}
