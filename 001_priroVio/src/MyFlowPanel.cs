using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.ComponentModel;

namespace priroVio
{
    /// <summary>
    /// A flow panel whose own layout engine stacks visible children top to bottom, each stretched
    /// to full width.
    /// </summary>
    public class MyFlowPanel : FlowLayoutPanel
    {
        private MyFlowLayout m_layoutEngine;
        private IContainer components;

        public MyFlowPanel()
        {
            InitializeComponent();
        }
        public MyFlowPanel( IContainer container )
        {
            // Required for Windows.Forms Class Composition Designer support
            container.Add( this );

            this.InitializeComponent();
        }
        /// <summary>
        /// The engine is created on first request and reused for every later layout pass.
        /// </summary>
        public override LayoutEngine LayoutEngine
        {
            get
            {
                if( m_layoutEngine == null )
                {
                    m_layoutEngine = new MyFlowLayout();
                }
                return m_layoutEngine;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
    /// <summary>
    /// Places children in one column starting at the display rectangle's top-left corner, ignoring
    /// the flow direction and wrap settings.
    /// </summary>
    public class MyFlowLayout : LayoutEngine
    {
        public override bool Layout( Object container, LayoutEventArgs layoutEventArgs )
        {
            Control parent = container as Control;
            // The display rectangle's location moves with the scroll offset, so rows follow
            // vertical scrolling.
            Rectangle parentDisplayRectangle = parent.DisplayRectangle;
            Point nextcontrolLocation = parentDisplayRectangle.Location;

            foreach( Control c in parent.Controls )
            {
                // Skip non-visible controls
                if( !c.Visible )
                {
                    continue;
                }

                // Set the controls width to fill to the width of the list
                c.Width = parentDisplayRectangle.Width - c.Margin.Left - c.Margin.Right;

                nextcontrolLocation.Offset( c.Margin.Left, c.Margin.Top );
                c.Location = nextcontrolLocation;
                // X resets for every control, so left margins never accumulate, while Y keeps
                // growing through each height and bottom margin. Example: heights 30 and margins
                // of 3 put the second row at Y = 3 + 30 + 3 + 3 = 39.
                nextcontrolLocation.X = parentDisplayRectangle.X;

                nextcontrolLocation.Y += ( c.Height + c.Margin.Bottom );
            }
            // Returning false tells the parent its own size need not be recalculated after this
            // pass.
            return false;
        }
    }
}
