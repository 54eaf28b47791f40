using BravoRa.Engine.Physics;
using System.Windows.Forms;
using BravoRa.Engine.Globals;
using BravoRa.Engine.Audio;
namespace BravoRa.Engine.Utilities
{
    /// <summary>
    /// defines a form or usercontrol that is used to display a filewalker
    /// </summary>
    public interface IUCAD
    {
        /// <summary>
        /// The window that hosts this control; a control implementing IUCAD_Control reaches the
        /// main form through it for event handling.
        /// </summary>
        Form UCAD_ParentForm { get; set; }
        Form UCAD_ChildForm { get; set; }
        /// <summary>
        /// The control itself, so callers can place or size it without a cast.
        /// </summary>
        UserControl UCAD_Self { get; set; }
        string UCAD_FormName { get; set; }
        Panel UCAD_Main_Panel { get; set; }
        Panel UCAD_Left_Panel { get; set; }
        Panel UCAD_Bottom_Panel { get; set; }
        Panel UCAD_Top_Panel { get; set; }
        /// <summary>
        /// Only an extra panel slot; no behaviour is attached to it here.
        /// </summary>
        Panel RandomVar { get; set; }
        void LeftPanelCollapse();
        /// <summary>
        /// There is no right panel property, yet right collapse and expand are still required.
        /// </summary>
        void RightPanelCollapse();
        void BottomPanelCollapse();
        void LeftPanelExpand();
        void RightPanelExpand();
        void BottomPanelExpand();
    }
    /// <summary>
    /// defines a interface that will provide
    /// a gateway to the main form for event handling
    /// </summary>
    public interface IUCAD_Control
    {
        /// <summary>
        /// Lets a control call back into its host window, such as to collapse or expand a panel.
        /// </summary>
        IUCAD UCAD_Interface { get; set; }
    } 
}
