using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// Adds an outline to a graphic using several rings of shadow copies, with control over the effect distance
/// and the number of samples per ring.
/// </summary>
public class CircleOutline : ModifiedShadow
{
    [SerializeField]
    private int m_circleCount = 2;

    [SerializeField]
    private int m_firstSample = 4;
    
    [SerializeField]
    private int m_sampleIncrement = 2;

    /// <summary>
    /// Values below 1 are raised to 1, and every change marks the mesh for rebuild so the outline
    /// redraws.
    /// </summary>
    public int circleCount {
        get {
            return m_circleCount;
        }
        set {
            m_circleCount = Mathf.Max(value, 1);
            if (graphic != null) {
                graphic.SetVerticesDirty();
            }
        }
    }
    
    /// <summary>
    /// The number of samples on the first circle.
    /// </summary>
    public int firstSample {
        get {
            return m_firstSample;
        }
        set {
            m_firstSample = Mathf.Max(value, 2);
            if (graphic != null) {
                graphic.SetVerticesDirty();
            }
        }
    }

    /// <summary>
    /// Increment of samples between one circle and the next. 
    /// </summary>
    public int sampleIncrement {
        get {
            return m_sampleIncrement;
        }
        set {
            m_sampleIncrement = Mathf.Max(value, 1);
            if (graphic != null) {
                graphic.SetVerticesDirty();
            }   
        }
    }
    
    public override void ModifyVertices(List<UIVertex> verts)
    {
        if (!this.IsActive())
        return;

        // Total shadow copies, an arithmetic series over the rings. With 2 circles, 4 first
        // samples and increment 2 this gives (8+2)*2/2 = 10, that is 4 + 6. The product is always
        // even, so the division is exact.
        int totalSampleCount = (m_firstSample * 2 + m_sampleIncrement * (m_circleCount - 1)) * m_circleCount / 2;

        // Each copy needs verts.Count vertices, plus one set for the original glyphs. For example,
        // 6 vertices and 10 copies need 66.
        int neededCpacity = verts.Count * (totalSampleCount + 1);
        if (verts.Capacity < neededCpacity)
            verts.Capacity = neededCpacity;

        int start = 0;
        int end = verts.Count;
        
        int sampleCount = m_firstSample;

        // Rings are spaced evenly, so the outermost ring sits at the full effectDistance.
        float step_X = effectDistance.x / circleCount;
        float step_Y = effectDistance.y / circleCount;
        
        for (int i = 1; i <= m_circleCount; i++)
        {
            float curRadius_X = step_X * i;
            float curRadius_Y = step_Y * i;
            
            float deltaAngle = 2 * Mathf.PI / sampleCount;
            
            // Odd rings start half a step further round, so samples on neighbouring rings do not
            // line up.
            float startAngle = ((i % 2) * deltaAngle / 2);
            
            for (int j = 0; j < sampleCount; j++)
            {
                // ApplyShadow writes the offset copy over [start, blockEnd) and appends the untouched
                // vertices after it. Advancing start keeps the original block last, so it is drawn
                // on top.
                int blockEnd = start + end;
                ApplyShadow(verts, this.effectColor, start, blockEnd, curRadius_X * Mathf.Cos(startAngle), curRadius_Y * Mathf.Sin(startAngle));
                start = blockEnd;
                startAngle += deltaAngle;
            }
            
            sampleCount += sampleIncrement;
        }
    }
}

internal static class ListPool<T>
{
    /// <summary>
    /// Lists are cleared on release, so each Get starts with an empty list.
    /// </summary>
    private static readonly ObjectPool<List<T>> s_ListPool = new ObjectPool<List<T>>(null, l => l.Clear());

    public static List<T> Get()
    {
        return s_ListPool.Get();
    }

    public static void Release(List<T> toRelease)
    {
        s_ListPool.Release(toRelease);
    }
}
