// Stand-in for the G2DX 2D particle plugin (Particle2DUGUI, Particle2DSystem, Native2DLayerScaler); nothing is drawn.
using UnityEngine;

// An empty namespace is not written to the assembly, so one public type keeps `using G2DX;` valid.
namespace G2DX
{
    public static class G2DXNamespace
    {
    }
}

public class Particle2DUGUI : MonoBehaviour
{
    public bool isPlaying { get; private set; }

    public void Play() { isPlaying = true; }

    public void Stop(bool clear = false) { isPlaying = false; }
}

public class Particle2DSystem : MonoBehaviour
{
    public bool isPlaying { get; private set; }

    public void Play() { isPlaying = true; }
}

// Scales a 2D layer to the screen; headless it only keeps its enabled flag.
public class Native2DLayerScaler : MonoBehaviour
{
}
