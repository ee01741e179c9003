// Stand-in for the painting package's PaintCompleteChecker: a grid over the object's screen rectangle, cells marked under the brush.
using System;
using UnityEngine;

public class PaintCompleteChecker : MonoBehaviour
{
    public int gridX = 20;
    public int gridY = 20;
    // Brush radius in screen pixels.
    public float brushRadius = 40f;

    [NonSerialized] bool[] marked;
    [NonSerialized] int markedCount;
    [NonSerialized] Vector2 min, max;
    [NonSerialized] Vector3? last;

    // Marked cells over all cells.
    public float Progress { get { return marked == null ? 0f : (float)markedCount / marked.Length; } }

    public void Drawing(Vector3 screenPos)
    {
        Stamp(last ?? screenPos, screenPos);
        last = screenPos;
    }

    public void ClickDraw(Vector3 screenPos)
    {
        Stamp(screenPos, screenPos);
    }

    public void EndDraw()
    {
        last = null;
    }

    public void Reset()
    {
        marked = null;
        markedCount = 0;
        last = null;
    }

    // Marks every cell whose centre lies within brushRadius of the segment a-b.
    void Stamp(Vector3 a, Vector3 b)
    {
        if (marked == null)
        {
            ScreenRect();
            marked = new bool[gridX * gridY];
        }
        float cw = (max.x - min.x) / gridX, ch = (max.y - min.y) / gridY;
        float dx = b.x - a.x, dy = b.y - a.y, len2 = dx * dx + dy * dy;
        for (int j = 0; j < gridY; j++)
            for (int i = 0; i < gridX; i++)
            {
                if (marked[j * gridX + i]) continue;
                float px = min.x + (i + 0.5f) * cw, py = min.y + (j + 0.5f) * ch;
                float t = len2 > 0f ? Math.Clamp(((px - a.x) * dx + (py - a.y) * dy) / len2, 0f, 1f) : 0f;
                float ex = a.x + t * dx - px, ey = a.y + t * dy - py;
                if (ex * ex + ey * ey <= brushRadius * brushRadius)
                {
                    marked[j * gridX + i] = true;
                    markedCount++;
                }
            }
    }

    // The world rectangle of the BoxCollider2D, else of the sprite, else of the RectTransform's size,
    // taken to the screen through Camera.main (as is without a camera).
    void ScreenRect()
    {
        Vector3 p = transform.position, s = transform.lossyScale;
        Vector2 a = new Vector2(p.x, p.y), b = a;
        BoxCollider2D col = GetComponent<BoxCollider2D>();
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        RectTransform rt = transform as RectTransform;
        if (col != null) col.WorldRect(out a, out b);
        else if (sr != null && sr.sprite != null)
        {
            Sprite sp = sr.sprite;
            float k = 1f / sp.pixelsPerUnit;
            a = new Vector2(p.x - sp.pivot.x * k * s.x, p.y - sp.pivot.y * k * s.y);
            b = new Vector2(a.x + sp.rect.width * k * s.x, a.y + sp.rect.height * k * s.y);
        }
        else if (rt != null)
        {
            a = new Vector2(p.x - rt.pivot.x * rt.sizeDelta.x * s.x, p.y - rt.pivot.y * rt.sizeDelta.y * s.y);
            b = new Vector2(a.x + rt.sizeDelta.x * s.x, a.y + rt.sizeDelta.y * s.y);
        }
        Camera cam = Camera.main;
        Vector3 sa = cam != null ? cam.WorldToScreenPoint(new Vector3(a.x, a.y, p.z)) : new Vector3(a.x, a.y, 0);
        Vector3 sb = cam != null ? cam.WorldToScreenPoint(new Vector3(b.x, b.y, p.z)) : new Vector3(b.x, b.y, 0);
        min = new Vector2(Math.Min(sa.x, sb.x), Math.Min(sa.y, sb.y));
        max = new Vector2(Math.Max(sa.x, sb.x), Math.Max(sa.y, sb.y));
    }
}
