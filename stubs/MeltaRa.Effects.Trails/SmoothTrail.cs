// Stand-in for the "Better Trails" renderer (MeltaRa.Effects.Trails): keeps Emit and the trail settings; nothing is drawn.
using System;
using UnityEngine;

namespace MeltaRa.Effects.Trails
{
    [Serializable]
    public class PCTrailRendererData
    {
        public bool UsingSimpleSize;
        public float SimpleSizeOverLifeStart;
        public bool UsingSimpleColor;
        public Color SimpleColorOverLifeStart;
        public Color SimpleColorOverLifeEnd;
    }

    public abstract class TrailRenderer_Base : MonoBehaviour
    {
        public PCTrailRendererData TrailData = new PCTrailRendererData();
        public bool Emit = true;
    }

    public class SmoothTrail : TrailRenderer_Base
    {
    }
}
