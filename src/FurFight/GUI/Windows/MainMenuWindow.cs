/*
 * Common base type for the main-menu windows, adding nothing to BaseViewer.
 */
using FurFight.GUI.Viewers;
using UnityEngine;
using UnityEngine.UI;

namespace FurFight.GUI.Windows
{
    public abstract class MainMenuWindow : BaseViewer
    {
    }
}
