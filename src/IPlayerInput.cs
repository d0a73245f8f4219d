/*
 * Abstract base for player input sources. Subclasses expose read-only aim, movement and action
 * vectors, flags for each action with and without auto-aim, the current ability and whether to
 * draw an aimer. They also implement a reset.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public abstract class IPlayerInput : MonoBehaviour
{
    public abstract bool isAimActive { get; }
    public abstract bool isAiming { get; }

    public abstract Vector2 aimingVector { get; }
    public abstract Vector2 movementVector { get; }
    public abstract Vector2 basicActionVector { get; }
    public abstract Vector2 specialActionVector { get; }

    public abstract int currentAbility { get; }
    public abstract bool drawAimer { get; }

    public abstract bool doBasicAction { get; }
    public abstract bool doSpecialAction { get; }
    public abstract bool doPowerupAction { get; }

    public abstract bool doBasicActionAutoAim { get; }
    public abstract bool doSpecialActionAutoAim { get; }
    public abstract bool doPowerupActionAutoAim { get; }

    public abstract void DoResetPlayerInput();

    /// <summary>
    /// The default does nothing, so only subclasses that need per-frame work override it.
    /// </summary>
    public virtual void DoUpdate() { }
}
