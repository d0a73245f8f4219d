/*
 * Inspector-serializable pair of movement floats with no behaviour of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerMovementProperties {
    public float movementSpeed;
    public float backMoveCoeficient;
}
