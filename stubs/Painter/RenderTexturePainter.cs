// Stand-in for the painting package's RenderTexturePainter: keeps the strokes it is given instead of drawing them.
using System;
using System.Collections.Generic;
using UnityEngine;

public class RenderTexturePainter : MonoBehaviour
{
    // One brush stroke in screen positions; a ClickDraw is a stroke of one point.
    public class Stroke
    {
        public readonly List<Vector3> points = new List<Vector3>();
        public bool erase;
        public float scale;
        public Material drawMat;
    }

    public float brushScale = 1f;
    public bool isErase;
    public Texture sourceTexture;
    public Material penMat;
    public Material canvasMat;
    public RenderTexture renderTexture;

    [NonSerialized] List<Stroke> strokes;
    [NonSerialized] Stroke current;

    // The strokes since the last ResetCanvas/ClearCanvas, oldest first (stand-in only).
    public List<Stroke> Strokes { get { return strokes ?? (strokes = new List<Stroke>()); } }

    void Awake()
    {
        if (penMat == null) penMat = new Material();
        if (canvasMat == null) canvasMat = new Material();
        if (renderTexture == null)
            renderTexture = sourceTexture != null ? new RenderTexture(sourceTexture.width, sourceTexture.height, 0) : new RenderTexture(512, 512, 0);
    }

    // Adds a point to the running stroke, starting one (with the current erase flag and brush) if none runs.
    public void Drawing(Vector3 screenPos, Camera camera = null, bool drawOutside = false)
    {
        if (current == null)
        {
            current = new Stroke { erase = isErase, scale = brushScale };
            Strokes.Add(current);
        }
        current.points.Add(screenPos);
    }

    public void ClickDraw(Vector3 screenPos, Camera camera = null, RenderTexture pen = null, float penScale = 1f, Material drawMat = null)
    {
        Stroke s = new Stroke { erase = isErase, scale = pen != null ? penScale : brushScale, drawMat = drawMat };
        s.points.Add(screenPos);
        Strokes.Add(s);
    }

    public void EndDraw()
    {
        current = null;
    }

    // Back to the source texture: every stroke goes.
    public void ResetCanvas()
    {
        Strokes.Clear();
        current = null;
    }

    // To a blank canvas: every stroke goes.
    public void ClearCanvas()
    {
        Strokes.Clear();
        current = null;
    }
}
