using System.Windows.Forms;

namespace priroVio
{
    /// <summary>
    /// One row of the palette's list: the level group's block name and its description.
    /// </summary>
    public partial class ucLevelGroup : UserControl
    {
        public csLevelInfo m_levelinfo;

        public ucLevelGroup( csLevelInfo cli )
        {
            InitializeComponent();
            m_levelinfo = cli;
            RefreshRow();
        }

        // Shows the group held in m_levelinfo; called again after the row has been recoloured.
        public void RefreshRow()
        {
            lblName.Text = m_levelinfo.m_blk_name;
            lblDescription.Text = m_levelinfo.GetDescription();
        }
    }
}
