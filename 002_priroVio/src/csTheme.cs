/*
 * Holds a dark and a light colour set and recolours a whole control tree with one of them.
 * ApplyTheme sets a control's back and fore colours, recurses into every child, and only then
 * applies per-type adjustments, so those adjustments override the generic colours.
 */
using System.Drawing;
using System.Windows.Forms;

namespace priroVio
{
    #region - Theme -

    public static class csTheme
    {
        public static Color _dark_background = Color.FromArgb(92, 92, 92);
        public static Color _dark_titlebkg = Color.FromArgb(82, 82, 82);
        public static Color _dark_foreground = Color.FromArgb(255, 255, 255);
        public static Color _dark_border = Color.FromArgb(230, 230, 230);
        public static Color _dark_hilite = Color.FromArgb(83, 106, 140);

        public static Color _light_background = Color.FromArgb(240, 240, 240);
        public static Color _light_titlebkg = Color.FromArgb(230, 230, 230);
        public static Color _light_foreground = Color.FromArgb(0, 0, 0);
        public static Color _light_border = Color.FromArgb(82, 82, 82);
        public static Color _light_hilite = Color.FromArgb(198, 232, 247);

        /// <summary>
        /// SuspendLayout and ResumeLayout bracket the whole pass, including the recursion, so
        /// layout is not recalculated after each colour change.
        /// </summary>
        public static void ApplyTheme(Control ctrl, bool bDark)
        {
            ctrl.SuspendLayout();

            ctrl.BackColor = bDark ? _dark_background : _light_background;
            ctrl.ForeColor = bDark ? _dark_foreground : _light_foreground;

            // Apply to all subcontrols
            foreach (Control c in ctrl.Controls)
            {
                ApplyTheme(c, bDark);
            }

            
            // Process controls individually
             if (ctrl is Button)
            {
                Button ctl = ctrl as Button;
                ctl.FlatAppearance.BorderColor = bDark ? _dark_border : _light_border;
            }
            

            // Called only after the group's own children have been recoloured.
            if (ctrl is ucLevelGroup)
            {
                ucLevelGroup ug = ctrl as ucLevelGroup;
                ug.RefreshRow();
            }

            // Runs after the generic BackColor assignment, so splitters end up with the title
            // background instead of the normal background.
            if (ctrl is SplitContainer || ctrl is Splitter)
            {
                ctrl.BackColor = bDark ? _dark_titlebkg : _light_titlebkg;
            }

            
            ctrl.ResumeLayout();
        }
    }

    #endregion - Theme -

}
