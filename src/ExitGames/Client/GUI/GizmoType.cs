namespace ExitGames.Client.GUI
{
    /// <summary>
    /// Shapes that can be drawn as gizmos.
    /// </summary>
    public enum GizmoType
    {
        /// <summary>
        /// Wire shapes have even values and solid ones odd, with each wire form followed by its
        /// solid form.
        /// </summary>
        WireSphere = 0,
        Sphere = 1,
        WireCube = 2,
        Cube = 3
    }
}
