using LorlaTor.Properties;

using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;

using CaldeVan;

namespace LorlaTor
{
    #region TabHeader

    /// <summary>
    /// A control that represents a tab header like chrome
    /// </summary>
    public class TabHeader : System.Windows.Forms.Control
    {
        #region Member.

        /// <summary>
        /// List order is the left-to-right display order. Dragging swaps entries so the list keeps
        /// matching the tab positions.
        /// </summary>
        private TabPage m_ActiveTab;
        private List<TabPage> m_Tabs;

        private Color m_ActiveTabBackColor = Color.FromArgb(99, 99, 99);
        private Color m_InactiveTabBackColor = Color.FromArgb(33, 33, 33);

        private TabPage m_PressedTab;
        private Point m_PressedTabLocation;
        private Point m_PressedPoint;

        #endregion

        #region Constructor.

        /// <summary>
        /// Instansiate a new tab header object
        /// </summary>
        public TabHeader()
        {
            m_Tabs = new List<TabPage>();
        }

        #endregion

        #region Event.

        /// <summary>
        /// Called if the size of the control is changed
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            UpdateTabs();
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Called when the mouse left click the tab
        /// </summary>
        private void Tab_Click(object sender, EventArgs e)
        {
            TabPage tab = (TabPage)sender;
            ActivateTab(tab);
        }

        /// <summary>
        /// Called if a tab is about to close
        /// </summary>
        private void Tab_Close(object sender, EventArgs e)
        {
            TabPage tab = (TabPage)sender;
            // Closing requires Content to be an ITabContent. A tab whose content reports CanClose
            // false stays open, and TabClosed is not raised.
            if (!((ITabContent)tab.Content).CanClose)
            {
                return;
            }

            // The neighbour is activated while the tab is still in the list, so the index stays
            // valid. The left neighbour is preferred; the right one is used only when closing the
            // first tab.
            if (tab == m_ActiveTab)
            {
                int index = m_Tabs.IndexOf(tab);

                if (m_Tabs.Count > 1)
                {
                    if (index == 0)
                        ActivateTab(m_Tabs[index + 1]);
                    else
                        ActivateTab(m_Tabs[index - 1]);
                }
                else
                {
                    // The last tab leaves none active, and its content is hidden as a deactivated
                    // tab's is.
                    tab.Deactivate();
                    m_ActiveTab = null;
                }
            }

            // The tab leaves both the list and Controls, then the layout is recomputed so the
            // remaining tabs widen to fill the strip.
            m_Tabs.Remove(tab);
            this.Controls.Remove(tab);
            UpdateTabs();

            if (this.TabClosed != null)
                this.TabClosed(this, new TabClosedEventArgs { Tab = tab });

            // A closed tab is in no form any more, so it must not paint again (PaintTextAndIcon
            // needs FindForm).
            tab.Dispose();
        }

        /// <summary>
        /// Records where the tab was grabbed and its slot. m_PressedTabLocation is the slot the
        /// dragged tab snaps back to on release.
        /// </summary>
        private void Tab_MouseDown(object sender, MouseEventArgs e)
        {
            m_PressedTab = (TabPage)sender;
            m_PressedPoint = e.Location;
            m_PressedTabLocation = m_PressedTab.Location;
        }

        private void Tab_MouseMove(object sender,  MouseEventArgs e)
        {
            if (m_PressedTab != null)
            {
                // e.Location is relative to the dragged tab, which is itself moving. Going through
                // screen coordinates gives a stable point in header coordinates.
                var mouse = this.PointToClient(m_PressedTab.PointToScreen(e.Location));

                // Keeps the grab point under the cursor horizontally. Y is pinned to 0 so tabs
                // only slide along the strip.
                m_PressedTab.Location = new Point(mouse.X - m_PressedPoint.X, 0);

                // GetTabAt skips the pressed tab, so only a different tab under the cursor causes
                // a swap.
                TabPage tab = GetTabAt(mouse);

                if (tab != null)
                {
                    // The hovered tab jumps into the dragged tab's slot. The dragged tab takes
                    // over the hovered tab's old slot for when it is released.
                    var location = tab.Location;
                    tab.Location = m_PressedTabLocation;
                    m_PressedTabLocation = location;

                    int pressedTabIndex = m_Tabs.IndexOf(m_PressedTab);
                    int tabIndex = m_Tabs.IndexOf(tab);

                    var swap = m_Tabs[pressedTabIndex];
                    m_Tabs[pressedTabIndex] = m_Tabs[tabIndex];
                    m_Tabs[tabIndex] = swap;
                }
            }
        }

        private void Tab_MouseUp(object sender, MouseEventArgs e)
        {
            // On release the tab snaps into its recorded slot rather than staying where the cursor
            // left it. This relies on a preceding MouseDown on a tab.
            m_PressedTab.Location = m_PressedTabLocation;
            m_PressedTab = null;
        }

        #endregion

        #region Method.

        /// <summary>
        /// Update all the tab items position and size
        /// </summary>
        private void UpdateTabs()
        {
            // With no tabs the width division below would divide by zero.
            if (m_Tabs.Count == 0)
                return;

            // For example, Width 845 with 4 tabs, and so 3 gaps, gives w = (845 - 12) / 4 = 208.
            // The tabs sit at x 0, 212, 424 and 636. Integer division leaves 1 px unused on the
            // right.
            int numberOfGaps = m_Tabs.Count - 1;
            int tabSpace = 4;

            int w = (this.Width - (numberOfGaps * tabSpace)) / m_Tabs.Count;

            for (int i=0; i < m_Tabs.Count; i++)
            {
                m_Tabs[i].Location = new Point((w * i) + (tabSpace * i), 0);
                m_Tabs[i].Size = new Size(w, this.Height);
            }
        }

        /// <summary>
        /// The previous tab is deactivated first, so only one content is visible at a time.
        /// Re-activating the current tab hides its content, then shows it again.
        /// </summary>
        private void ActivateTab(TabPage tab)
        {
            if(m_ActiveTab != null)
            {
                m_ActiveTab.Deactivate();
                m_ActiveTab.BackColor = m_InactiveTabBackColor;
            }

            tab.Activate();
            tab.BackColor = m_ActiveTabBackColor;
            m_ActiveTab = tab;
        }

        /// <summary>
        /// Add a new tab into header
        /// </summary>
        /// <param name="text">The text that needs to diplay on window</param>
        /// <param name="content">The content of the tab</param>
        public TabPage AddTab(string text, Control content)
        {
            // Every new tab becomes the active tab, and all tabs are resized to share the width.
            TabPage tab = new TabPage();
            tab.Text = text;
            tab.Content = content;
            tab.CloseButtonImage = LorlaTor.Properties.Resources.cancel;
            tab.Click += Tab_Click;
            tab.Close += Tab_Close;
            tab.MouseDown += Tab_MouseDown;
            tab.MouseMove += Tab_MouseMove;
            tab.MouseUp += Tab_MouseUp;
            m_Tabs.Add(tab);
            this.Controls.Add(tab);

            ActivateTab(tab);
            UpdateTabs();

            return tab;
        }

        /// <summary>
        /// Select tab from specified index
        /// </summary>
        /// <param name="index">The zero-base index of the tab to select</param>
        public void SelectTab(int index)
        {
            // An out-of-range index is ignored without error.
            if (index >= 0 && index < m_Tabs.Count)
            {
                ActivateTab(m_Tabs[index]);
            }
        }

        /// <summary>
        /// Close tab
        /// </summary>
        /// <param name="tab">The tab to remove</param>
        public void CloseTab(TabPage tab)
        {
            // Goes through the same path as the close button, including the CanClose check and the
            // TabClosed event.
            Tab_Close(tab, EventArgs.Empty);
        }

        private TabPage GetTabAt (Point p)
        {
            for (int i = 0; i < m_Tabs.Count; i++)
            {
                // Returns the first tab in list order whose bounds contain p.
                if (m_Tabs[i].Bounds.Contains(p) && m_Tabs[i] != m_PressedTab)
                    return m_Tabs[i];
            }

            return null;
        }

        #endregion

        #region Properties.

        /// <summary>
        /// Getter and Setter of <see cref="ActiveTabBackColor"/> property
        /// </summary>
        public Color ActiveTabBackColor
        {
            get { return m_ActiveTabBackColor; }
            set { m_ActiveTabBackColor = value; }
        }

        /// <summary>
        /// Getter and Setter of <see cref="InactiveTabBackColor"/> property
        /// </summary>
        public Color InactiveTabBackColor
        {
            get { return m_InactiveTabBackColor; }
            set { m_InactiveTabBackColor = value; }
        }

        /// <summary>
        /// Getter of <see cref="ActiveTab"/> property
        /// </summary>
        public TabPage ActiveTab
        {
            get { return m_ActiveTab; }
        }

        /// <summary>
        /// Getter of <see cref="TabCount"/> property
        /// </summary>
        public int TabCount
        {
            get { return m_Tabs.Count; }
        }

        #endregion

        #region Event.

        public event EventHandler<TabClosedEventArgs> TabClosed;

        #endregion
    }
    #endregion

    #region TabClosedEventArgs

    /// <summary>
    /// Event argument for tab header event `<see cref="TabHeader.TabClosed"/>`
    /// </summary>
    public class TabClosedEventArgs : EventArgs
    {
        /// <summary>
        /// Getter and Setter of <see cref="Tab"/> property
        /// </summary>
        public TabPage Tab { get; set; }
    }

    #endregion

    #region TabPage

    /// <summary>
    /// A specific page used for the <see cref="TabHeader"/> class
    /// </summary>
    public class TabPage : Control
    {
        #region Member.

        private Rectangle m_CloseButtonRect;
        private Image m_Icon;
        private Image m_CloseButtonImage;
        private Control m_Content;

        private StringFormat m_StringFormat;

        #endregion

        #region Constructor.

        public TabPage()
        {
            // With Opaque and AllPaintingInWmPaint set, no background erase happens, so OnPaint
            // must clear the whole surface itself. Standard clicks are turned off because
            // OnMouseDown raises Click itself.
            this.SetStyle(ControlStyles.UserPaint |
                ControlStyles.Opaque |
                ControlStyles.ResizeRedraw |
                ControlStyles.SupportsTransparentBackColor |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.CacheText |
                ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, false);

            this.ForeColor = Color.White;
            // The font size shrinks as the system scaling grows. A factor of 150 gives 26 / 1.5 ≈
            // 17.3 points.
            this.Font = new Font("Verdana", 26 / (SystemUtility.GetScalingFactor() / 100F), FontStyle.Regular);
            m_StringFormat = new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center,
            };
        }

        #endregion

        #region Event.

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(this.BackColor);
            PaintCloseButton(e.Graphics);
            PaintTextAndIcon(e.Graphics);
            
            base.OnPaint(e);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            Invalidate();
            base.OnBackColorChanged(e);
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            Invalidate();
            base.OnForeColorChanged(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            Invalidate();
            base.OnTextChanged(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            Invalidate();
            base.OnFontChanged(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Click fires on press, not release. It fires only outside the close button, so
                // pressing the close button never activates the tab.
                if (ClientRectangle.Contains(e.Location) && !m_CloseButtonRect.Contains(e.Location))
                {
                    OnClick(EventArgs.Empty);
                    OnMouseClick(e);
                }
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Close fires on release over the close button. base.OnMouseUp runs first, so the
            // header's MouseUp handler has already put the tab back in its slot.
            if (e.Button == MouseButtons.Left && m_CloseButtonRect.Contains(e.Location))
            {
                if (this.Close != null)
                    this.Close(this, EventArgs.Empty);
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // A 20x20 box at x 19, centred vertically. A height of 30 gives y = 5.
            m_CloseButtonRect = new Rectangle(19, (this.Height / 2) - 10, 20, 20);
            base.OnSizeChanged(e);
        }

        #endregion

        #region Method.

        /// <summary>
        /// The font and the string format were made for this tab alone, so they go with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_StringFormat.Dispose();
                Font.Dispose();
            }
            base.Dispose(disposing);
        }

        public void Activate()
        {
            if (m_Content != null)
            {
                m_Content.Enabled = m_Content.Visible = true;
            }
        }

        public void Deactivate()
        {
            if (m_Content != null)
            {
                m_Content.Enabled = m_Content.Visible = false;
            }
        }

        private void PaintCloseButton(Graphics g)
        {
            if (m_CloseButtonImage == null)
                return;

            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;

            g.DrawImage(m_CloseButtonImage, m_CloseButtonRect);
        }

        private void PaintTextAndIcon (Graphics g)
        {
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;

            // FindForm must find a form here. A maximized form shifts the text and icon down 4 px.
            int y = this.FindForm().WindowState == FormWindowState.Maximized ? 4 : 0;
            Size tsize = TextRenderer.MeasureText(this.Text, this.Font);

            // The text width is capped at Width - 90, then 40 is added. For example, Width 300
            // with text 250 px wide gives min(210, 250) + 40 = 250.
            int w = Math.Min(this.Width - 20 - 40 - 30, tsize.Width) + 40;

            Rectangle rectTxt = new Rectangle((this.Width / 2) - (w / 2),
                y, 
                w, 
                this.Height);
            
            // The text box starts at least 79 px from the left edge. This leaves room for the
            // close button and the icon, which sits 30 px left of the text but never closer than
            // 39 px.
            if (rectTxt.X < (25 + 40 + 14))
            {
                //minumun distance from bound left and icon
                rectTxt.X = 25 + 40 + 14;
            }

            Rectangle rectIcon = new Rectangle(rectTxt.X - 30, (this.Height / 2) - 20 + y, 40, 40);

            if (rectIcon.X < 25 + 14)
            {
                rectIcon.X = 25 + 14;
            }

            //draw image
            try
            {
                if (m_Icon != null)
                    g.DrawImage(m_Icon, rectIcon);
            }
            catch
            {

            }

            //truncate text and fix the text width
            string text = null;
            // Any exception from Truncate leaves text null.
            try
            {
                text = this.Text.Truncate(this.Font, w, false);
            }
            catch
            {
            }
            using (var brush = new SolidBrush(this.ForeColor))
            {
                g.DrawString(text, this.Font, brush, rectTxt, m_StringFormat);
            }
        }

        #endregion

        #region Properties.

        /// <summary>
        /// Getter and setter of <see cref="Icon"/> property
        /// </summary>
        public Image Icon
        {
            get { return m_Icon; }
            set
            {
                m_Icon = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Getter and Setter of <see cref="CloseButtonImage"/> property
        /// </summary>
        public Image CloseButtonImage
        {
            get { return m_CloseButtonImage; }
            set
            {
                m_CloseButtonImage = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Getter and Setter of <see cref="Content"/> property
        /// </summary>
        public Control Content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        #endregion

        #region Event.

        public event EventHandler Close;

        #endregion
    }
    #endregion
}
