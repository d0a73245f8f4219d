/*
 * Declares a viewer that adds no members to what BaseViewer provides.
 */
namespace FurFight.GUI.Viewers
{
    public sealed class TermsOfServiceViewer : BaseViewer
    {
    }
}
