using BravoRa.Engine.Utilities;

namespace BravoRa.Engine
{
    /// <summary>
    /// The shell's IUCAD, set by the shell's UCAD, so library controls (CompilerControl's
    /// Undock/Dock) reach the host's panels and child form without referencing the exe.
    /// </summary>
    public static class UCADInterfaceControl
    {
        public static IUCAD _UCAD_Interface;
    }
}
