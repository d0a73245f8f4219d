/*
 * A credits panel that relies on BaseViewer entirely and adds no behaviour of its own.
 */
using UnityEngine;

namespace FurFight.GUI.Viewers
{
    public sealed class CreditsViewer : BaseViewer
    {
    }
}
